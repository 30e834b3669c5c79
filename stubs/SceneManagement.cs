// Stand-in for Unity's scene manager: a load is handed to the host, which switches scenes at the
// end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
    }
}
