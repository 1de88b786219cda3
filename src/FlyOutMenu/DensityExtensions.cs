using Android.Util;
using Android.Content;
using Android.Runtime;

namespace FlyOutMenu
{
    internal static class DensityExtensions
    {
        static readonly DisplayMetrics displayMetrics = new DisplayMetrics();

        public static int ToPixels(this Context ctx, int dp)
        {
            // We get the current WindowManager from the Android context and ask for its associated Display.
            // We then need to call GetMetrics to fill our DisplayMetrics instance with data
            // related to that particular display (screen).
            ctx.GetSystemService(Context.WindowService).JavaCast<Android.Views.IWindowManager>().DefaultDisplay.GetMetrics(displayMetrics);
            float pixelsPerDp = displayMetrics.Density;

            // Adding 0.5 before the cast rounds to the nearest pixel instead of truncating, so 5
            // dp at density 1.5 gives 7.5 and becomes 8, not 7.
            return (int)(dp * pixelsPerDp + 0.5f);
        }
    }
}
