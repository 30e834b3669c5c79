using UnityEngine;

public class boyController : MonoBehaviour
{
    Animator anim;
    private Vector3 lastTransform;
     
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        lastTransform = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Change since the last recorded position; lastTransform only updates while moving.
        Vector3 tempSpeed = lastTransform - transform.localPosition;
        if (Mathf.Abs(tempSpeed.x) == 0.0f && Mathf.Abs(tempSpeed.y) == 0.0f)
        {
            anim.SetBool("isWalking", false);
        }
        else
        {
            anim.SetBool("isWalking", true);
            // x stays
            if (Mathf.Abs(tempSpeed.x) > Mathf.Abs(tempSpeed.y))
            {
                // Direction comes from the sign of the change.
                if (transform.localPosition.x > lastTransform.x)
                {
                    anim.SetFloat("input_x", 1.0f);
                }
                else if (transform.localPosition.x < lastTransform.x)
                {
                    anim.SetFloat("input_x", -1f);
                }
                anim.SetFloat("input_y", 0);
            }
            // y stays
            else
            {
                // Falling y gives input_y -1; equal |dx| and |dy| also land in this branch.
                if (transform.localPosition.y < lastTransform.y)
                {
                    anim.SetFloat("input_y", -1f);
                }
                else if (transform.localPosition.y > lastTransform.y)
                {
                    anim.SetFloat("input_y", 1f);
                }
                anim.SetFloat("input_x", 0);
            }
            lastTransform = transform.localPosition;
        }
    }
}
