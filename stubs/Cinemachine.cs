// Stand-in for the Cinemachine package: a virtual camera holds a lens and a follow target; the brain
// on the main camera moves that camera to the live virtual camera's target each LateUpdate.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        // 5, the stand-in Camera's own default size.
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5f };
        public Transform Follow;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        // Called by the host only while the brain is enabled; the live virtual camera is the first
        // active one.
        void LateUpdate()
        {
            CinemachineVirtualCamera live = FindObjectOfType<CinemachineVirtualCamera>();
            if (live == null) return;
            if (live.Follow != null)
            {
                Vector3 target = live.Follow.position;
                transform.position = new Vector3(target.x, target.y, transform.position.z);
            }
            Camera cam = GetComponent<Camera>();
            if (cam != null) cam.orthographicSize = live.m_Lens.OrthographicSize;
        }
    }
}
