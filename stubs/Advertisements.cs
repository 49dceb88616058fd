// Stand-in for the Unity ad service (a service, not rebuilt here): it shows nothing.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// This stub shows nothing; Unity's Show plays an ad.
        /// </summary>
        public static void Show() { }
    }
}
