// Stand-in for the AndHUD package (not served by NuGet): one overlay at a time, a progress HUD until
// dismissed or a toast, shown in the stand-in host's screen text.
using System;
using Android;
using Android.Content;

namespace AndroidHUD
{
    public enum MaskType { Clear, Black }

    public class AndHUD
    {
        public void Show(Context context, string status, int progress, MaskType maskType)
        {
            Host.Current.Toast = null;
            Host.Current.Hud = status;
        }

        public void ShowToast(Context context, string status, MaskType maskType, TimeSpan timeout, bool centered = true)
        {
            Host.Current.Hud = null;
            Host.Current.Toast = status;
        }

        public void Dismiss()
        {
            Host.Current.Hud = null;
        }
    }
}
