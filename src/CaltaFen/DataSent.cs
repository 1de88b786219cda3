/*
 * Shows a confirmation screen after data has been sent, with a fly-out menu for home, change
 * password and logout. The user id and mobile number from the starting intent are forwarded to
 * whichever screen comes next. Both the status button and the back key open the Main1 screen with
 * those values. The id is read again from the intent on every navigation rather than kept from
 * start-up.
 */
using System;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using AndroidHUD;
using FlyOutMenu;

namespace CaltaFen
{
    /// <summary>
    /// NoHistory drops this confirmation from the back stack once the next screen opens, so it
    /// cannot be returned to.
    /// </summary>
    [Activity(Label = "Data Sent", Icon = "@drawable/Icon", Theme = "@android:style/Theme.Holo.Light.NoActionBar", NoHistory = true,ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DataSent : Activity
    {
        private string mobno;
        /// <summary>
        /// Refilled from the intent before each navigation; if the extra is missing, the fallback
        /// message text is sent on as the id.
        /// </summary>
        private string id;
        public AndHUD overlay = new AndHUD();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DataSent);
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            Button ptask = FindViewById<Button>(Resource.Id.btnpstatus);
            ptask.Click += Ptask_Click;
            LinearLayout layouthome = FindViewById<LinearLayout>(Resource.Id.layoutHome);
            LinearLayout layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutLogout);
            LinearLayout layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutChangePassword);


            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer);
            FindViewById(Resource.Id.menubutton).Click += (sender, e) =>
            {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

            // Each menu entry acts only while the menu is open.
            layouthome.Click += (sender, e) =>
            {
                if (menu.AnimatedOpened)
                {
                    id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                    overlay.Dismiss();
                    Intent i = new Intent(this, typeof(HomePage));
                    i.PutExtra("userid", id);
                    i.PutExtra("mobno", mobno);
                    StartActivity(i);
                }
            };
            layoutlogout.Click += (sender, e) =>
            {
                if (menu.AnimatedOpened)
                {
                    // Logout returns to the login screen and finishes this one; no
                    // session state is cleared here.
                    StartActivity(typeof(MainActivity));
                    Finish();
                }
            };
            // Both extras are passed because the change-password screen needs them to send the
            // user back to the home page.
            layoutchangepassword.Click += (sender, e) =>
            {
                if (menu.AnimatedOpened)
                {
                    id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                    overlay.Dismiss();
                    Intent i = new Intent(this, typeof(ChangePassword));
                    i.PutExtra("userid", id);
                    i.PutExtra("mobno", mobno);
                    StartActivity(i);
                }
            };
        }

          /// <summary>
          /// The same extras go to Main1 here as on the back key, so both ways out reach the same
          /// screen.
          /// </summary>
          public void Ptask_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(Main1));
            id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
           
            i.PutExtra("userid", id);
            i.PutExtra("mobno", mobno);
            StartActivity(i);
        }

    
          /// <summary>
          /// Base is not called, so back never returns to the previous activity and always starts
          /// Main1 with the current id and mobile number.
          /// </summary>
          public override void OnBackPressed()
          {
             
              Intent i = new Intent(this, typeof(Main1));
              id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
             
              i.PutExtra("mobno", mobno);
              i.PutExtra("userid", id);
              StartActivity(i);
          }
      }
}
