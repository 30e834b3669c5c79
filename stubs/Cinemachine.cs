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
        public int m_Priority = 10;
        // 5, the stand-in Camera's own default size.
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5f };
        public Transform Follow;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        // Called by the host only while the brain is enabled. The live virtual camera is the active,
        // enabled one with the highest priority (the first made, on a tie).
        void LateUpdate()
        {
            CinemachineVirtualCamera live = null;
            foreach (CinemachineVirtualCamera vCam in FindObjectsOfType<CinemachineVirtualCamera>())
                if (vCam.enabled && (live == null || vCam.m_Priority > live.m_Priority)) live = vCam;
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
