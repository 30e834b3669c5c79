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
                // Direction comes from whether |x| grows or shrinks, not from the sign of the
                // change: x going from -2 to -3 sets input_x to 1.
                if (Mathf.Abs(transform.localPosition.x) > Mathf.Abs(lastTransform.x))
                {
                    anim.SetFloat("input_x", 1.0f);
                }
                else if (Mathf.Abs(transform.localPosition.x) < Mathf.Abs(lastTransform.x))
                {
                    anim.SetFloat("input_x", -1f);
                }
                anim.SetFloat("input_y", 0);
            }
            // y stays
            else
            {
                // Growing |y| gives input_y -1; equal |dx| and |dy| also land in this branch.
                if (Mathf.Abs(transform.localPosition.y) > Mathf.Abs(lastTransform.y))
                {
                    anim.SetFloat("input_y", -1f);
                }
                else if (Mathf.Abs(transform.localPosition.y) < Mathf.Abs(lastTransform.y))
                {
                    anim.SetFloat("input_y", 1f);
                }
                anim.SetFloat("input_x", 0);
            }
            lastTransform = transform.localPosition;
        }
    }
}
