/*
 * Takes a mobile number for the user id passed in this activity's intent and asks the web
 * service's check operation whether that user needs an OTP. btn_Click shows a loading overlay,
 * stores the number field and user id in fields, starts the asynchronous call and hooks
 * Srv_checkCompleted. The handler reads those same fields to pass mobno and userid on. An
 * OTP_APPLICABLE reply opens VerifyOTP, OTP_NOT_APPLICABLE opens HomePage, and any other status is
 * shown in an error dialog.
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
            ColorDrawable colorDrawable = new ColorDrawable(Color.ParseColor("#03A9F4"));
            ActionBar.SetBackgroundDrawable(colorDrawable);


            Button btnregv = FindViewById<Button>(Resource.Id.btnregv);
            btnregv.Click += btn_Click;
        }

        public void btn_Click(object sender, EventArgs e)
        {
          try
          {
                overlay.Show(this, "Loading", -1, MaskType.Black);
                mobno = FindViewById<EditText>(Resource.Id.wmobno);
                // Read on each tap; without the extra, this message text is sent to the service as
                // the user id.
                userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                srv.checkAsync(mobno.Text, userid);
                // Removing before adding keeps one subscription however often the button is
                // tapped, so each reply runs the handler once. The reply comes back through the UI
                // thread's context after this method has returned, so the handler is attached in
                // time.
                srv.checkCompleted -= Srv_checkCompleted;
                srv.checkCompleted += Srv_checkCompleted;
          }
          catch (Exception)
          {
                // Only failures in starting the call land here; a failed call shows up when the
                // handler reads e.Result.
                overlay.Dismiss();
                string message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, message, MaskType.Clear, TimeSpan.FromSeconds(6), true);
          }
       }

        private void Srv_checkCompleted(object sender, OracleLiveConnection.checkCompletedEventArgs e)
        {
          try
          {
              // Reading Result throws if the call failed or was cancelled, which the catch below
              // turns into the toast.
              var status = e.Result.status;
              if (status == "OTP_APPLICABLE")
              {
                  overlay.Dismiss();
                  Intent i = new Intent(this, typeof(VerifyOTP));
                  i.PutExtra("mobno", mobno.Text);
                  i.PutExtra("userid", userid);
                  StartActivity(i);
              }
              else if (status == "OTP_NOT_APPLICABLE")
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
                  var errorDialog = new AlertDialog.Builder(this).Create();
                  errorDialog.SetTitle("Error");
                  errorDialog.SetIcon(Resource.Drawable.errorlg);
                  errorDialog.SetMessage(status);
                  // Acknowledging the error goes back to the login screen instead of returning
                  // to this one.
                  errorDialog.SetButton("OK", (sender1, e1) => { StartActivity(typeof(MainActivity)); });
                  errorDialog.Show();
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
}
