// The web reference OracleLiveConnection: the client of the SOAP web service's Service1, in the form
// of a generated web reference, with the operations that the app calls. The service's address is
// the setting ORACLELIVECONNECTION_URL, by default the service stand-in on this machine.
namespace CaltaFen.OracleLiveConnection
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "BasicHttpBinding_IService1", Namespace = "http://tempuri.org/")]
    public partial class Service1 : SoapHttpClientProtocol
    {
        /// <summary>
        /// Each activity builds its own Service1, so the address is read from the environment when
        /// that activity is created; an unset variable falls back to the local address.
        /// </summary>
        public Service1()
        {
            Url = Environment.GetEnvironmentVariable("ORACLELIVECONNECTION_URL") ?? "http://127.0.0.1:5080/Service1.asmx";
        }

        /// <summary>
        /// Each event is raised for every completed call of its operation on this instance, and no
        /// user state is passed, so a handler cannot tell one call's reply from another's.
        /// </summary>
        public event loginCompletedEventHandler loginCompleted;
        public event checkCompletedEventHandler checkCompleted;
        public event validationCompletedEventHandler validationCompleted;
        public event PasswordResetCompletedEventHandler PasswordResetCompleted;

        /// <summary>
        /// Invoke finds the operation's SOAP settings by the method name given as a string, so that
        /// string must match this method's name. The arguments go in parameter order, and element 0
        /// of the returned array is the reply. The call blocks the calling thread.
        /// </summary>
        [SoapDocumentMethod]
        public LoginDetails[] login(string username, string password) => (LoginDetails[])Invoke("login", new object[] { username, password })[0];

        /// <summary>
        /// Errors are not thrown here: they are kept in the event arguments and thrown when a
        /// handler reads Result; with no subscriber, the reply is dropped.
        /// </summary>
        public void loginAsync(string username, string password) =>
            InvokeAsync("login", new object[] { username, password }, a => loginCompleted?.Invoke(this, new loginCompletedEventArgs((InvokeCompletedEventArgs)a)));

        [SoapDocumentMethod]
        public Reply check(string mobno, string userid) => (Reply)Invoke("check", new object[] { mobno, userid })[0];

        public void checkAsync(string mobno, string userid) =>
            InvokeAsync("check", new object[] { mobno, userid }, a => checkCompleted?.Invoke(this, new checkCompletedEventArgs((InvokeCompletedEventArgs)a)));

        [SoapDocumentMethod]
        public Reply validation(string mobno, string userid, string otp) => (Reply)Invoke("validation", new object[] { mobno, userid, otp })[0];

        public void validationAsync(string mobno, string userid, string otp) =>
            InvokeAsync("validation", new object[] { mobno, userid, otp }, a => validationCompleted?.Invoke(this, new validationCompletedEventArgs((InvokeCompletedEventArgs)a)));

        [SoapDocumentMethod]
        public Reply PasswordReset(string userid, string currentpassword, string newpassword) => (Reply)Invoke("PasswordReset", new object[] { userid, currentpassword, newpassword })[0];

        public void PasswordResetAsync(string userid, string currentpassword, string newpassword) =>
            InvokeAsync("PasswordReset", new object[] { userid, currentpassword, newpassword }, a => PasswordResetCompleted?.Invoke(this, new PasswordResetCompletedEventArgs((InvokeCompletedEventArgs)a)));
    }

    /// <summary>One row of login's reply.</summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LoginDetails
    {
        /// <summary>
        /// With no XmlElement attributes, the serializer matches these properties to the reply's
        /// elements by name; an element absent from the reply leaves its property null.
        /// </summary>
        public string userid { get; set; }
        public string status { get; set; }
        public string userprofile { get; set; }
        public string regstat { get; set; }
    }

    /// <summary>The reply of check, validation and PasswordReset.</summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Reply
    {
        /// <summary>
        /// Callers compare status to fixed strings, such as OTP_APPLICABLE in ASPReg and the
        /// verification text in VerifyOTP.
        /// </summary>
        public string status { get; set; }
    }

    /// <summary>A completed call's reply; reading Result throws the call's error.</summary>
    public class CompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public CompletedEventArgs(InvokeCompletedEventArgs args) : base(args.Error, args.Cancelled, args.UserState)
        {
            results = args.Results;
        }

        public T Result
        {
            get
            {
                // Throws, wrapping the call's error, when the call failed or was cancelled, so a
                // lost connection or a SOAP fault surfaces on every read of Result rather than in
                // the Async call.
                RaiseExceptionIfNecessary();
                // Element 0 holds the operation's return value, cast to the type chosen by the
                // subclass below.
                return (T)results[0];
            }
        }
    }

    public delegate void loginCompletedEventHandler(object sender, loginCompletedEventArgs e);
    public delegate void checkCompletedEventHandler(object sender, checkCompletedEventArgs e);
    public delegate void validationCompletedEventHandler(object sender, validationCompletedEventArgs e);
    public delegate void PasswordResetCompletedEventHandler(object sender, PasswordResetCompletedEventArgs e);

    /// <summary>
    /// Only login's reply is an array of rows; the other three operations share Reply.
    /// </summary>
    public class loginCompletedEventArgs : CompletedEventArgs<LoginDetails[]>
    {
        public loginCompletedEventArgs(InvokeCompletedEventArgs args) : base(args) { }
    }

    public class checkCompletedEventArgs : CompletedEventArgs<Reply>
    {
        public checkCompletedEventArgs(InvokeCompletedEventArgs args) : base(args) { }
    }

    public class validationCompletedEventArgs : CompletedEventArgs<Reply>
    {
        public validationCompletedEventArgs(InvokeCompletedEventArgs args) : base(args) { }
    }

    public class PasswordResetCompletedEventArgs : CompletedEventArgs<Reply>
    {
        public PasswordResetCompletedEventArgs(InvokeCompletedEventArgs args) : base(args) { }
    }
}
