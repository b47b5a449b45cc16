// Stand-in for the ads service (not its code): no ad is fetched or shown; each one the game asks
// for is reported on the console.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Debug.Log("Advertisement shown");
    }
}
