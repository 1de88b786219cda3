/*
 * Runs the login screen: once both fields are filled in, it starts an asynchronous call to the
 * login web service and shows a progress overlay until the service answers. The completion handler
 * reads the returned records into the activity's fields and then opens ASPReg or HomePage with the
 * user id, or shows the service's status message. The username and password views are looked up on
 * each click and reused by the completion handler to clear the inputs after a failure. Pressing
 * back asks for confirmation and then ends the whole process.
 */
using System;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;

using AndroidHUD;
using CaltaFen.OracleLiveConnection;

namespace CaltaFen
{
    /// <summary>
    /// NoHistory removes this activity from the back stack once another activity starts, so
    /// pressing back on the next screen does not return here.
    /// </summary>
    [Activity(Label = "Login", Icon = "@drawable/transparent" , NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {
        #region Fields and Constructors
        public AndHUD overlay = new AndHUD();
        /// <summary>
        /// One service instance is kept for the activity's lifetime, so the completion subscription
        /// made on each click stays attached between attempts.
        /// </summary>
        Service1 srv = new Service1();
        /// <summary>
        /// These values are filled in by each login response and persist across attempts.
        /// </summary>
        string id = "";
        string status = "";
        string usrprofile = "";
        string regstat = "";
        EditText username;
        EditText password;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Login);
            ColorDrawable top = new ColorDrawable(Color.ParseColor("#03A9F4"));
            ActionBar.SetBackgroundDrawable(top);
            Button loginBtn = FindViewById<Button>(Resource.Id.login);
            loginBtn.Click += Button_Click;
        }
        
        private void Button_Click(object sender, EventArgs e)
        {
            username = FindViewById<EditText>(Resource.Id.txtusername);
            password = FindViewById<EditText>(Resource.Id.txtpassword);
            // Only exactly empty text is rejected; whitespace-only input is still sent to the
            // service.
            if (username.Text == "" || password.Text =="")
            {
                string mymsg = "UserName/Password Cannot Be Empty";
        
                overlay.ShowToast(this, mymsg, MaskType.Black, TimeSpan.FromSeconds(3));
                username.Text = "";
                password.Text = "";

            }
            else
            {

                try
                {
                    srv.loginAsync(username.Text, password.Text);
                    // The overlay stays up until a Dismiss call in the completion handler or in
                    // the catch block.
                    overlay.Show(this, "Logging In", -1, MaskType.Clear);
                    // Defines where to call up the login service successfully ends
                    srv.loginCompleted -= Srv_loginCompleted;
                    srv.loginCompleted += Srv_loginCompleted;
                }
                catch (Exception)
                {
                    overlay.Dismiss();
                    string mymsg = "Unable to connect to database. Please try again Later. ";
                    overlay.ShowToast(this, mymsg, MaskType.Black, TimeSpan.FromSeconds(6));
                }
              
            }
            
        }

        void Srv_loginCompleted(object sender, loginCompletedEventArgs e)
        {
            // Reading e.Result throws when the service call failed, so this catch also covers
            // connection errors.
            try
            {
                // Reads the result got from the webservice, so that we know whether the user 
                // account is valid or not
                foreach (var item in e.Result)
                {
                    id = item.userid;
                    status = item.status;
                    usrprofile = item.userprofile;
                    regstat = item.regstat;
                }

                // When the result has several records, the last one decides; when it is empty, the
                // values from the previous attempt remain.
                if (status == "Success")
                {
                    // An ASP profile goes to ASPReg; every other profile goes to HomePage.
                    if (usrprofile == "ASP")
                    {
                        overlay.Dismiss();
                        // Defines where to move upon successful login using ASP credentials and the 
                        // user id that returned from the web service
                        var intent = new Intent(this, typeof(ASPReg));
                        intent.PutExtra("userid", id);
                        StartActivity(intent);
                    }
                    else
                    {
                        overlay.Dismiss();
                        // Defines where to move upon successful login and the 
                        // user id that returned from the web service
                        var intent = new Intent(this, typeof(HomePage));
                        intent.PutExtra("userid", id);
                        StartActivity(intent);
                    }

                }
                else
                {
                    overlay.Dismiss();
                    // The service's own status text is shown as the failure message.
                    overlay.ShowToast(this, status, MaskType.Black, TimeSpan.FromSeconds(4));
                    username.Text = "";
                    password.Text = "";
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                string mymsg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mymsg, MaskType.Black, TimeSpan.FromSeconds(6));
            }
        }

        public override void OnBackPressed()
        {
            // The process id is read here so the Yes button can end this app's own process.
            int pid = Android.OS.Process.MyPid();
            
            // Defines where to exit the application once pressed back key
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            AlertDialog alertdialog = alert.Create();
                alertdialog.SetTitle("Exit Application");
                alertdialog.SetIcon(Resource.Drawable.alert);
                alertdialog.SetMessage("Are you sure to exit ? ");
                alertdialog.SetButton("Yes", (sender, e) =>
                    {
                        Android.OS.Process.KillProcess(pid);
                    });
                // No only closes the dialog and leaves the login screen open.
                alertdialog.SetButton2("No", (sender, e) =>
                    {
                        alertdialog.Cancel();
                    });
                alertdialog.Show();
        }

    }
}
