/*
 * Checks the OTP the user typed against the web service's validation operation for the mobile
 * number and user id passed in the intent. mobno is read once in OnCreate and userid on each tap.
 * Both stay in fields so Srv_validationCompleted can hand them to HomePage when the status reads
 * exactly "Verfied Successfully", spelling included. Any other status is shown as a three-second
 * toast, and the user stays here to try again.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidHUD;

namespace CaltaFen
{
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
            ColorDrawable colorDrawable = new ColorDrawable(Color.ParseColor("#03A9F4"));
            ActionBar.SetBackgroundDrawable(colorDrawable);
            // Without the extra, this message text is sent as the mobile number.
            mobno = Intent.GetStringExtra("mobno") ?? "Error occured while retrieving mob no";
            
            Button btnconfirmotp = FindViewById<Button>(Resource.Id.btnconfirmotp);
            btnconfirmotp.Click += Confirmotp_Click;

        }
        public void Confirmotp_Click(object sender, EventArgs e)
        {
            try
            {
                overlay.Show(this, "Verifying", -1, MaskType.Black);
                otptxt = FindViewById<EditText>(Resource.Id.wotp);
                userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                
                
                srv.validationAsync(mobno, userid, otptxt.Text);
                // Removing before adding leaves one subscription after repeated taps, so each
                // reply reaches the handler once.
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
              // Reading Result throws if the call failed or was cancelled; the catch below turns
              // that into the six-second toast.
              var status = e.Result.status;
              if (status == "Verfied Successfully")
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
                // The service's own status text is the toast's message.
                overlay.ShowToast(this,status,MaskType.Clear,TimeSpan.FromSeconds(3),true);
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
}
