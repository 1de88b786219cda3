// Stand-in for Android's Android.App types that the app calls; what they show is printed by Host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        internal View Content;
        internal AlertDialog Dialog;

        public Intent Intent { get; internal set; }
        /// <summary>
        /// Every activity gets an action bar here, whatever its theme; in Android, a theme without
        /// one, such as a NoActionBar theme, gives null.
        /// </summary>
        public ActionBar ActionBar { get; } = new ActionBar();

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>
        /// Always passes null as the saved state, where Android passes the saved bundle when an
        /// activity is recreated.
        /// </summary>
        internal void Create() => OnCreate(null);

        public void SetContentView(int layoutResID) => Content = Host.Current.Inflate(this, layoutResID);

        public View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent) => Host.Current.Post(_ => Host.Current.Launch(intent), null);

        public void Finish() => Host.Current.Post(_ => Host.Current.Remove(this), null);

        public virtual void OnBackPressed() => Finish();
    }

    public class ActionBar
    {
        public void SetBackgroundDrawable(Drawable d) { }
    }

    public class DialogClickEventArgs : EventArgs { }

    public class AlertDialog
    {
        readonly Activity owner;
        internal string Title, Message;
        internal readonly Dictionary<string, EventHandler<DialogClickEventArgs>> Buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();

        AlertDialog(Context context) { owner = (Activity)context; }

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetIcon(int iconId) { }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[text] = handler;
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[text] = handler;
        public void Show() => owner.Dialog = this;
        public void Cancel() { if (owner.Dialog == this) owner.Dialog = null; }

        public class Builder
        {
            readonly Context context;
            public Builder(Context context) { this.context = context; }
            public AlertDialog Create() => new AlertDialog(context);
        }
    }
}
