/*
 * The launcher screen: OnCreate blocks for two seconds, then asks for MainActivity; being
 * NoHistory, Splash drops off the back stack once that starts.
 */
using Android.App;
using Android.OS;

namespace CaltaFen
{
    [Activity(Label = "SydeRio",MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true,Icon = "@mipmap/icon",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class Splash : Activity
    {
        protected override void OnCreate([Android.Runtime.GeneratedEnum] Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            System.Threading.Thread.Sleep(2000);
            StartActivity(typeof(MainActivity));
        }
    }
}
