// Stand-in for the Post Processing package's GraphicsUtils, as the game's MaterialFactory calls it.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        // A material or other asset is marked destroyed at the end of the frame, like any Destroy.
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
