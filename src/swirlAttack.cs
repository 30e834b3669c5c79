using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a child of enemyMage. When fireOrbs is set it fires a ring of orbs that spiral out
/// from where the ring was fired; the orb prefab damages and removes itself.
/// </summary>
public class swirlAttack : MonoBehaviour
{
    public bool fireOrbs;
    public GameObject orb;
    public int orbCount = 8;
    public float orbSpeed = 3f;
    public float spinSpeed = 90f;
    private List<liveOrb> orbs = new List<liveOrb>();

    private class liveOrb
    {
        public GameObject orb;
        public Vector3 centre;
        public float angle;
        public float radius;
    }

    void Update()
    {
        if (gameEventManager.geMan.pauseToggle)
        {
            return;
        }
        if (fireOrbs)
        {
            fireOrbs = false;
            for (int i = 0; i < orbCount; i++)
            {
                liveOrb o = new liveOrb();
                o.orb = Instantiate(orb, transform.position, Quaternion.Euler(Vector3.zero));
                o.centre = transform.position;
                o.angle = 360f / orbCount * i;
                orbs.Add(o);
            }
        }

        // Orbs that hit something or timed out are gone.
        orbs.RemoveAll(o => o.orb == null);
        for (int i = 0; i < orbs.Count; i++)
        {
            liveOrb o = orbs[i];
            o.radius += orbSpeed * Time.deltaTime;
            o.angle += spinSpeed * Time.deltaTime;
            float rad = o.angle * Mathf.Deg2Rad;
            o.orb.transform.position = o.centre + new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0) * o.radius;
        }
    }
}
