/*
 * Wires the flyout menu: the menu button toggles AnimatedOpened, and the Home, Change Password and
 * Logout items act only while it is open. Home and Change Password start their screen with the
 * userid and mobno extras this activity was started with, so those values travel on from screen to
 * screen. Logout starts MainActivity and finishes this one. Main1 inherits all of this unchanged.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using FlyOutMenu;

namespace CaltaFen
{
    /// <summary>
    /// The screen reached after login or verification: the flyout menu with Home, Change Password
    /// and Logout, acted on only while the menu is open.
    /// </summary>
    [Activity(Label = "Home", Icon = "@drawable/Icon", Theme = "@android:style/Theme.Holo.Light.NoActionBar", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HomePage : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HomePage);
            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer);
            FindViewById(Resource.Id.menubutton).Click += (sender, e) => menu.AnimatedOpened = !menu.AnimatedOpened;
            // Home starts a new HomePage even from HomePage, carrying the same extras.
            OpenOnClick(menu, Resource.Id.layoutHome, typeof(HomePage));
            OpenOnClick(menu, Resource.Id.layoutChangePassword, typeof(ChangePassword));
            FindViewById(Resource.Id.layoutLogout).Click += (sender, e) =>
            {
                if (menu.AnimatedOpened)
                {
                    StartActivity(typeof(MainActivity));
                    Finish();
                }
            };
        }

        void OpenOnClick(FlyOutContainer menu, int item, Type screen)
        {
            // The extras are read when the item is clicked; a missing one is passed on as null.
            FindViewById(item).Click += (sender, e) =>
            {
                if (menu.AnimatedOpened)
                {
                    Intent i = new Intent(this, screen);
                    i.PutExtra("userid", Intent.GetStringExtra("userid"));
                    i.PutExtra("mobno", Intent.GetStringExtra("mobno"));
                    StartActivity(i);
                }
            };
        }
    }

    /// <summary>The screen that DataSent opens with userid and mobno; it offers HomePage's menu.</summary>
    [Activity(Label = "Main1", Icon = "@drawable/Icon", Theme = "@android:style/Theme.Holo.Light.NoActionBar", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Main1 : HomePage
    {
    }
}
