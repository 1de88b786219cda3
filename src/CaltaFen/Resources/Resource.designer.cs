// Android resource ids for the files in Resources/, in the form that Xamarin.Android generates.
namespace CaltaFen
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int alert = 0x7f020000;
            public const int errorlg = 0x7f020001;
        }

        public partial class Id
        {
            public const int btnconfirmotp = 0x7f050000;
            public const int btnpstatus = 0x7f050001;
            public const int btnregv = 0x7f050002;
            public const int changepw = 0x7f050003;
            public const int confirmpassword = 0x7f050004;
            public const int currentpassword = 0x7f050005;
            public const int flyOutContainer = 0x7f050006;
            public const int layoutChangePassword = 0x7f050007;
            public const int layoutHome = 0x7f050008;
            public const int layoutLogout = 0x7f050009;
            public const int login = 0x7f05000a;
            public const int menubutton = 0x7f05000b;
            public const int newpassword = 0x7f05000c;
            public const int txtpassword = 0x7f05000d;
            public const int txtusername = 0x7f05000e;
            public const int wmobno = 0x7f05000f;
            public const int wotp = 0x7f050010;
        }

        public partial class Layout
        {
            public const int activity_changepassword = 0x7f030000;
            public const int DataSent = 0x7f030001;
            public const int HomePage = 0x7f030002;
            public const int Login = 0x7f030003;
            public const int Register = 0x7f030004;
            public const int VerifyOTP = 0x7f030005;
        }
    }
}
