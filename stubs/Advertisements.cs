// Stand-in for the Unity Ads package: only the result of showing an ad.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
