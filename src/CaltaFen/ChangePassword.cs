using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using FlyOutMenu;

namespace CaltaFen
{

    [Activity(Label = "SydeRio",MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true,Icon = "@mipmap/icon",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class Splash : Android.App.Activity
    {
        protected override void OnCreate([Android.Runtime.GeneratedEnum] Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Blocks the UI thread for two seconds to hold the splash theme on screen; nothing
            // renders during this wait.
            System.Threading.Thread.Sleep(2000);
            // Splash is NoHistory, so it drops off the back stack once MainActivity starts and is
            // not finished explicitly.
            StartActivity(typeof(MainActivity));
        }
    }

    [Activity(Label = "Registration", Icon = "@drawable/Icon")]
    public class Registration : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
    [Activity(Label = "Verification", Icon = "@drawable/Icon", NoHistory = true,ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
    public class ASPReg : Activity
    {
        private EditText mobno;
        private String userid;
        OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        public AndHUD overlay = new AndHUD();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Register);
            Android.Graphics.Drawables.ColorDrawable colorDrawable = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor("#03A9F4"));
            ActionBar.SetBackgroundDrawable(colorDrawable);


            Button btnregv = FindViewById<Button>(Resource.Id.btnregv);
            btnregv.Click += btn_Click;
        }

        /// <summary>
        /// Starts the asynchronous mobile number check. The catch only covers failures raised while
        /// the request is queued; network errors arrive later in the completed handler.
        /// </summary>
        public void btn_Click(object sender, EventArgs e)
        {
          try
          {
                overlay.Show(this, "Loading", -1, MaskType.Black);
                mobno = FindViewById<EditText>(Resource.Id.wmobno);
                userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                // The request is issued before the handler is attached. The -= then += pair keeps
                // exactly one subscription however many times the button is pressed.
                srv.checkAsync(mobno.Text, userid);
                srv.checkCompleted -= Srv_checkCompleted;
                srv.checkCompleted += Srv_checkCompleted;
          }
          catch (Exception)
          {
                overlay.Dismiss();
                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(6), true);
          }
       }

        /// <summary>
        /// The status string decides the route: "OTP_APPLICABLE" goes to code entry,
        /// "OTP_NOT_APPLICABLE" goes straight to HomePage, and any other value is shown as the
        /// error text.
        /// </summary>
        private void Srv_checkCompleted(object sender, OracleLiveConnection.checkCompletedEventArgs e)
        {
          try
          {
              // Reading Result rethrows any service or network error, which the catch below turns
              // into the connection toast.
              var result = e.Result;
              var v = result.status;
              if (v == "OTP_APPLICABLE")
              {
                  overlay.Dismiss();
                  Intent i = new Intent(this, typeof(VerifyOTP));
                  i.PutExtra("mobno", mobno.Text);
                  i.PutExtra("userid", userid);
                  StartActivity(i);
              }
              else if (v == "OTP_NOT_APPLICABLE")
              {
                  overlay.Dismiss();
                  Intent i = new Intent(this, typeof(HomePage));
                  i.PutExtra("mobno", mobno.Text);
                  i.PutExtra("userid", userid);
                  StartActivity(i);
              }
              else
              {
                  overlay.Dismiss();
                  var ad1 = new AlertDialog.Builder(this).Create();
                  ad1.SetTitle("Error");
                  ad1.SetIcon(Resource.Drawable.errorlg);
                  ad1.SetMessage(v);
                  // Acknowledging the error restarts the number entry screen instead of returning
                  // to this one.
                  ad1.SetButton("OK", (sender1, e1) => { StartActivity(typeof(MainActivity)); });
                  ad1.Show();
              }
          }
          catch (Exception)
          {
                overlay.Dismiss();
                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(5), true);
          }
       }
    }
    [Activity(Label = "VerifyOTP", Icon = "@drawable/Icon", NoHistory = true,ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class VerifyOTP : Activity
    {
        private EditText otptxt;
        private String userid;
        private string mobno;
        OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        public AndHUD overlay = new AndHUD();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.VerifyOTP);
            Android.Graphics.Drawables.ColorDrawable colorDrawable = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor("#03A9F4"));
            ActionBar.SetBackgroundDrawable(colorDrawable);
            // Unlike other screens, a missing number becomes a readable message string, and that
            // string is sent to the service as the number.
            mobno = Intent.GetStringExtra("mobno") ?? "Error occured while retrieving mob no";
            
            Button btnconfirmotp = FindViewById<Button>(Resource.Id.btnconfirmotp);
            btnconfirmotp.Click += Confirmotp_Click;

        }
        /// <summary>
        /// Sends number, user id and the typed code for validation; an empty code is passed through
        /// unchecked.
        /// </summary>
        public void Confirmotp_Click(object sender, EventArgs e)
        {
            try
            {
                overlay.Show(this, "Verifying", -1, MaskType.Black);
                otptxt = FindViewById<EditText>(Resource.Id.wotp);
                userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                
                
                srv.validationAsync(mobno, userid, otptxt.Text);
                srv.validationCompleted -= Srv_validationCompleted;
                srv.validationCompleted += Srv_validationCompleted;
        }
        catch (Exception)
        {
                overlay.Dismiss();
                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }

        private void Srv_validationCompleted(object sender, OracleLiveConnection.validationCompletedEventArgs e)
        {
          try
          {
              var result = e.Result;
              var v = result.status;
              // Success is matched on the exact status text, spelling included, so it must equal
              // the service's reply character for character.
              if (v == "Verfied Successfully")
              {
                  overlay.Dismiss();
                  Intent i = new Intent(this, typeof(HomePage));
                  i.PutExtra("userid", userid);
                  i.PutExtra("mobno", mobno);
                  StartActivity(i);
              }
              else
              {
                overlay.Dismiss();
                // Any other status is shown as-is as the failure reason, and the user stays on
                // this screen to retry.
                string message= v;
                overlay.ShowToast(this,message,MaskType.Clear,TimeSpan.FromSeconds(3),true);
              }
          }
          catch (Exception)
          {
                overlay.Dismiss();
                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }

       }
    }

    [Activity(Label = "ChangePassword", Icon = "@drawable/Icon", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ChangePassword : Activity
    {
        private EditText crntpass,newpass,cnfmpass;
        private string mobno;
        OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();

        public AndHUD overlay = new AndHUD();
        protected override void OnCreate(Bundle savedInstanceState)
        {
           
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_changepassword);
            Button changepass = FindViewById<Button>(Resource.Id.changepw);
            changepass.Click += Changepass_Click;
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            LinearLayout layouthome = FindViewById<LinearLayout>(Resource.Id.layoutHome);
            LinearLayout layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutLogout);
            LinearLayout layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutChangePassword);


            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer);
            // The menu here has no change-password item because this screen already is that item.
            FindViewById(Resource.Id.menubutton).Click += (sender, e) =>
            {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

                layouthome.Click += (ap, e1) =>
                {
                    if (menu.AnimatedOpened == true)
                    {
                       
                        string id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                        
                        overlay.Dismiss();
                        Intent i = new Intent(this, typeof(HomePage));
                        i.PutExtra("userid", id);
                        i.PutExtra("mobno", mobno);
                        StartActivity(i);
                    }
                };
                layoutlogout.Click += (ca, e2) =>
                {
                    if (menu.AnimatedOpened == true)
                    {
                        StartActivity(typeof(MainActivity));
                        Finish();
                    }
                };
        }

        /// <summary>
        /// Checks locally that all three fields are non-empty and that the new and confirm fields
        /// match before calling the service.
        /// </summary>
        private void Changepass_Click(object sender, EventArgs e)
        {
            string id = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            crntpass = FindViewById<EditText>(Resource.Id.currentpassword);
            newpass = FindViewById<EditText>(Resource.Id.newpassword);
            cnfmpass = FindViewById<EditText>(Resource.Id.confirmpassword);
            if (crntpass.Text == "" || newpass.Text == "" || cnfmpass.Text == "")
            {
                string message = "  All Fields are mandatory  ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(3), true);
                return;
            }
            if (newpass.Text == cnfmpass.Text)
            {
                try
                {
                    // The call is issued before the overlay is shown and the handler attached; -=
                    // then += keeps one subscription across repeated submits.
                    srv.PasswordResetAsync(id, crntpass.Text, newpass.Text);
                    overlay.Show(this, "Submitting Your Request", -1, MaskType.Black);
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

        /// <summary>
        /// Every reply, success or refusal, clears all three fields and shows the service's status
        /// text; the user stays on this screen.
        /// </summary>
        private void Srv_PasswordResetCompleted(object sender, OracleLiveConnection.PasswordResetCompletedEventArgs e)
        {
            try
            {
                var result = e.Result;
                var v = result.status;
                {
                    overlay.Dismiss();
                    crntpass.Text="";
                    newpass.Text = "";
                    cnfmpass.Text = "";

                    overlay.ShowToast(this, v, MaskType.Clear, TimeSpan.FromSeconds(4), true);

                }
            }
            catch (Exception)
            {
                overlay.Dismiss();

                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(5), true);
            }
        }
        /// <summary>
        /// Back goes to HomePage with the same extras, since NoHistory leaves no earlier screen to
        /// return to.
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
