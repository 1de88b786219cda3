// Stand-in for Android's views and widgets that the app calls: a tree of views with ids, texts,
// visibility, a horizontal offset and clicks; Host inflates it from layouts and prints it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4 }

    public class View : Java.Lang.Object
    {
        public View(Context context, IAttributeSet attrs) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public float TranslationX { get; set; }
        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void AddView(View child) => Children.Add(child);

        /// <summary>
        /// An index out of range throws here, where Android's getChildAt returns null.
        /// </summary>
        public View GetChildAt(int index) => Children[index];

        public override View FindViewById(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in Children)
                if (child.FindViewById(id) is View found)
                    return found;
            return null;
        }
    }

    public interface IWindowManager : Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display
    {
        /// <summary>
        /// Only Density is set here; Android also fills the display's pixel sizes and its other
        /// metrics.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.Density = Host.Density;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Text { get; set; } = "";
        internal string Hint;
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
