using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android;
using Xunit;

namespace CaltaFen.Tests
{
    /// <summary>
    /// Each job of the app, run in the stand-in host against a service stand-in that each test starts
    /// on a loopback port of its own.
    /// </summary>
    public class JobTests : IDisposable
    {
        readonly Process service;
        /// <summary>
        /// Filled from OutputDataReceived on another thread while tests read it, so every access
        /// locks it.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();

        public JobTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://" + listener.LocalEndpoint;
            listener.Stop();
            // With tests built into bin/<configuration>/net10.0, five levels up is the folder
            // holding stubs, and bin.Parent.Name picks the service build of the same
            // configuration.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            var dll = Path.Combine(bin.FullName, "../../../../../stubs/OracleLiveConnection/bin", bin.Parent.Name, "net10.0/OracleLiveConnection.dll");
            service = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {url}") { UseShellExecute = false, RedirectStandardOutput = true });
            service.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            service.BeginOutputReadLine();
            // Polls for ASP.NET Core's Now listening line, at most 300 times 100 ms apart, about
            // 30 seconds; if it never comes the test goes on regardless.
            for (var i = 0; i < 300 && !Output.Contains("Now listening"); i++)
                Thread.Sleep(100);
            // Set anew by every constructor, so the port 9 address that Login_ShowsWhyItFailed
            // sets does not reach later tests.
            Environment.SetEnvironmentVariable("ORACLELIVECONNECTION_URL", url + "/Service1.asmx");
        }

        public void Dispose() => service.Kill();

        string Output { get { lock (output) return output.ToString(); } }

        /// <summary>
        /// Gives the digits of the last "OTP nnnnnn sent" line, e.g. "042137" from "OTP 042137 sent
        /// to 9876543210"; before any such line, Last throws.
        /// </summary>
        string LastOtp => Regex.Matches(Output, @"OTP (\d{6}) sent").Cast<Match>().Last().Groups[1].Value;

        static Host Start() => new Host(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CaltaFen.dll"));

        /// <summary>
        /// Only the screen after the last command is returned; with no commands the result is an
        /// empty string.
        /// </summary>
        static string Run(Host host, params string[] commands)
        {
            var screen = "";
            foreach (var command in commands)
                screen = host.Do(command);
            return screen;
        }

        static string Login(Host host, string user, string password) =>
            Run(host, "wait", "type txtusername " + user, "type txtpassword " + password, "tap login", "wait");

        [Fact]
        public void Start_ShowsLoginAndBackAsksBeforeExiting()
        {
            var host = Start();
            Assert.StartsWith("== Login", host.Do("wait"));
            Assert.Contains("Dialog: Exit Application", host.Do("back"));
            Assert.DoesNotContain("Dialog", host.Do("press No"));
            Run(host, "back", "press Yes");
            Assert.True(host.Ended);
        }

        [Fact]
        public void Login_OpensVerificationForASPAndHomeForOthers()
        {
            Assert.StartsWith("== Verification userid=1", Login(Start(), "asp", "asp123"));
            Assert.StartsWith("== Home userid=2", Login(Start(), "staff", "staff123"));
        }

        [Fact]
        public void Login_ShowsWhyItFailed()
        {
            var host = Start();
            Assert.Contains("Toast: UserName/Password Cannot Be Empty", Run(host, "wait", "type txtusername staff", "tap login"));
            Assert.Contains("Toast: Invalid UserName or Password", Login(host, "staff", "wrong"));
            Environment.SetEnvironmentVariable("ORACLELIVECONNECTION_URL", "http://127.0.0.1:9/Service1.asmx");
            Assert.Contains("Toast: Unable to connect to database. Please try again Later.", Login(Start(), "staff", "staff123"));
        }

        [Fact]
        public void MobileVerification_RoutesByTheServiceStatus()
        {
            var host = Start();
            Login(host, "asp", "asp123");
            Assert.Contains("Dialog: Error: Please enter a valid 10 digit Mobile Number [OK]", Run(host, "type wmobno 12345", "tap btnregv", "wait"));
            Assert.StartsWith("== Login", host.Do("press OK"));
            Login(host, "asp", "asp123");
            Assert.StartsWith("== VerifyOTP mobno=9876543210 userid=1", Run(host, "type wmobno 9876543210", "tap btnregv", "wait"));
            // The right code makes validation move the number from issued to verified, so after
            // logging in again check answers OTP_NOT_APPLICABLE and Home opens.
            Run(host, "type wotp " + LastOtp, "tap btnconfirmotp", "wait", "tap menubutton", "tap layoutLogout");
            Login(host, "asp", "asp123");
            Assert.StartsWith("== Home mobno=9876543210 userid=1", Run(host, "type wmobno 9876543210", "tap btnregv", "wait"));
        }

        [Fact]
        public void VerifyOTP_AcceptsOnlyTheCodeSent()
        {
            var host = Start();
            Login(host, "asp", "asp123");
            Run(host, "type wmobno 9123456780", "tap btnregv", "wait");
            // Chosen to differ from the code sent: 111111 when that is 000000, otherwise 000000.
            var wrong = LastOtp == "000000" ? "111111" : "000000";
            Assert.Contains("Toast: Invalid OTP", Run(host, "type wotp " + wrong, "tap btnconfirmotp", "wait"));
            // A wrong code leaves the issued OTP in place, so the one sent before still verifies.
            Assert.StartsWith("== Home userid=1 mobno=9123456780", Run(host, "type wotp " + LastOtp, "tap btnconfirmotp", "wait"));
        }

        [Fact]
        public void ChangePassword_ChecksTheFieldsThenShowsTheServiceReply()
        {
            var host = Start();
            Login(host, "staff", "staff123");
            Run(host, "tap menubutton", "tap layoutChangePassword", "type currentpassword staff123", "type newpassword new1");
            Assert.Contains("Toast: All Fields are mandatory", host.Do("tap changepw"));
            Assert.Contains("Toast: New Password does not match the confirm password field", Run(host, "type confirmpassword new2", "tap changepw"));
            Assert.Contains("Toast: Current Password is incorrect", Run(host, "type currentpassword wrong", "type confirmpassword new1", "tap changepw", "wait"));
            var screen = Run(host, "type currentpassword staff123", "type newpassword new1", "type confirmpassword new1", "tap changepw", "wait");
            Assert.Contains("Toast: Password Changed Successfully", screen);
            Assert.Contains("#currentpassword \"\"", screen);
            Assert.StartsWith("== Home userid=2", host.Do("back"));
            Run(host, "tap menubutton", "tap layoutLogout");
            // The service now holds new1 for staff in memory, so the old password is refused.
            Assert.Contains("Invalid UserName or Password", Login(host, "staff", "staff123"));
            Assert.StartsWith("== Home userid=2", Login(host, "staff", "new1"));
        }

        [Fact]
        public void FlyOutMenu_ActsOnlyWhileOpenAndStartsOneScreenATap()
        {
            var host = Start();
            Login(host, "staff", "staff123");
            var started = host.Started;
            // With the menu closed, a tap on its Home item neither shows the menu nor starts a
            // screen.
            Assert.DoesNotContain("#layoutHome", host.Do("tap layoutHome"));
            Assert.Equal(started, host.Started);
            var screen = host.Do("tap menubutton");
            Assert.Contains("#layoutChangePassword", screen);
            Assert.Contains("moved 375px", screen);
            Assert.StartsWith("== ChangePassword", host.Do("tap layoutChangePassword"));
            started = host.Started;
            // Three taps leave the menu open as one does, and the Home tap then starts exactly one
            // screen.
            Assert.StartsWith("== Home", Run(host, "tap menubutton", "tap menubutton", "tap menubutton", "tap layoutHome"));
            Assert.Equal(started + 1, host.Started);
            Assert.StartsWith("== Login", Run(host, "tap menubutton", "tap layoutLogout"));
        }

        [Fact]
        public void DataSent_OpensMain1WithTheUserAndNumber()
        {
            var host = Start();
            Run(host, "wait", "start DataSent userid=5 mobno=9876543210");
            var started = host.Started;
            // The userid and mobno that DataSent received travel on through the menu to
            // ChangePassword.
            Assert.StartsWith("== ChangePassword userid=5 mobno=9876543210", Run(host, "tap menubutton", "tap menubutton", "tap menubutton", "tap layoutChangePassword"));
            Assert.Equal(started + 1, host.Started);
            Assert.StartsWith("== Main1 userid=5 mobno=9876543210", Run(host, "start DataSent userid=5 mobno=9876543210", "tap btnpstatus"));
            Assert.StartsWith("== Main1 mobno=9876543210 userid=5", Run(host, "start DataSent userid=5 mobno=9876543210", "back"));
        }
    }
}
