// Stand-in for Unity's scene manager: a load is handed to the host, which switches scenes at the
// end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
    }
}
