// Stand-in for the smaller Android and Mono.Android binding types that the app calls.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject { }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WindowService = "window";

        /// <summary>
        /// Names other than the window service give null here, where Android returns the other
        /// system services.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == WindowService ? new WindowManager() : null;

        class WindowManager : Java.Lang.Object, Views.IWindowManager
        {
            public Views.Display DefaultDisplay { get; } = new Views.Display();
        }
    }

    public class Intent
    {
        internal readonly Type Component;
        internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var value) ? value : null;
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        // Ends the app: the host stops; the command-line host then exits.
        public static void KillProcess(int pid) => Host.Current.End();
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public class DisplayMetrics
    {
        public float Density;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public int Argb;
        /// <summary>
        /// Android gives #RRGGBB full alpha and accepts color names; this stub leaves alpha zero
        /// for six digits and throws on names.
        /// </summary>
        public static Color ParseColor(string colorString) => new Color { Argb = Convert.ToInt32(colorString.TrimStart('#'), 16) };
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { }
    }
}
