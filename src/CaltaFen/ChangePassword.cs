/*
 * Shows a change-password form inside a fly-out menu screen and submits it to a remote service
 * asynchronously. The user id and mobile number arrive as intent extras and are passed on whenever
 * this screen hands control back to the home page. A submit click checks the three fields and then
 * starts the service call. The completion handler then clears the same fields and shows the
 * service's reply in a toast. A shared overlay covers the wait and shows the messages.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using AndroidHUD;
using FlyOutMenu;

namespace CaltaFen
{
    /// <summary>
    /// NoHistory keeps this screen out of the back stack once another activity covers it, so
    /// leaving always lands on a freshly started home page.
    /// </summary>
    [Activity(Label = "ChangePassword", Icon = "@drawable/Icon", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ChangePassword : Activity
    {
        /// <summary>
        /// These are only assigned when the submit button is clicked; the completion handler relies
        /// on that having happened before it clears them.
        /// </summary>
        private EditText crntpass,newpass,cnfmpass;
        private string mobno;
        /// <summary>
        /// One service client per screen, so its completion event subscription persists across
        /// repeated submits.
        /// </summary>
        OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();

        public AndHUD overlay = new AndHUD();
        protected override void OnCreate(Bundle savedInstanceState)
        {
           
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_changepassword);
            Button changepass = FindViewById<Button>(Resource.Id.changepw);
            changepass.Click += Changepass_Click;
            // A missing extra becomes a single space, which is then forwarded to the home page
            // unchanged.
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            LinearLayout layouthome = FindViewById<LinearLayout>(Resource.Id.layoutHome);
            LinearLayout layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutLogout);
            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer);
            FindViewById(Resource.Id.menubutton).Click += (sender, e) =>
            {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

            layouthome.Click += (sender, e) =>
            {
                // Menu entries react only while the menu is open, so taps on a hidden menu do
                // nothing.
                if (menu.AnimatedOpened)
                {
                    string id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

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
                    StartActivity(typeof(MainActivity));
                    Finish();
                }
            };
        }

        private void Changepass_Click(object sender, EventArgs e)
        {
            string id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            crntpass = FindViewById<EditText>(Resource.Id.currentpassword);
            newpass = FindViewById<EditText>(Resource.Id.newpassword);
            cnfmpass = FindViewById<EditText>(Resource.Id.confirmpassword);
            // Only truly empty fields are rejected; a field holding just spaces passes this check.
            if (crntpass.Text == "" || newpass.Text == "" || cnfmpass.Text == "")
            {
                string message = "  All Fields are mandatory  ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(3), true);
                return;
            }
            // The current password is not compared locally; checking it is left to the service.
            if (newpass.Text == cnfmpass.Text)
            {
                try
                {
                    srv.PasswordResetAsync(id, crntpass.Text, newpass.Text);
                    overlay.Show(this, "Submitting Your Request", -1, MaskType.Black);
                    // Removing before adding keeps exactly one handler attached, so repeated
                    // submits do not raise several toasts per reply.
                    srv.PasswordResetCompleted -= Srv_PasswordResetCompleted;
                    srv.PasswordResetCompleted += Srv_PasswordResetCompleted;
                }
                catch (Exception)
                {
                    overlay.Dismiss();
                    string message = "Unable to connect to database. Please try again Later. ";
                    overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(5), true);
                }
            }
            else
            {
                string message = "New Password does not match the confirm password field";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }

        private void Srv_PasswordResetCompleted(object sender, OracleLiveConnection.PasswordResetCompletedEventArgs e)
        {
            try
            {
                // Reading Result rethrows any error from the asynchronous call, so a failed
                // request lands in the catch below instead of showing a status.
                var status = e.Result.status;
                overlay.Dismiss();
                crntpass.Text="";
                newpass.Text = "";
                cnfmpass.Text = "";

                // The service's status text is shown verbatim, so success and failure wording both
                // come from the server.
                overlay.ShowToast(this, status, MaskType.Clear, TimeSpan.FromSeconds(4), true);
            }
            catch (Exception)
            {
                overlay.Dismiss();

                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(5), true);
            }
        }
        /// <summary>
        /// Base is not called, so back navigation always opens the home page with the same id and
        /// mobile number rather than popping the stack.
        /// </summary>
        public override void OnBackPressed()
        {
            string id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            overlay.Dismiss();
            Intent i = new Intent(this, typeof(HomePage));
            i.PutExtra("userid", id);
            i.PutExtra("mobno", mobno);
            StartActivity(i);
        }
    }
}
