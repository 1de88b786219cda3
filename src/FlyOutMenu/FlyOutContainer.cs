using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FlyOutMenu
{
    /// <summary>
    /// Holds the menu (first child) and the content (second child). Opening shows the menu and slides
    /// the content over by the menu's width; closing hides the menu and puts the content back.
    /// </summary>
    public class FlyOutContainer : FrameLayout
    {
        const int MenuWidth = 250;   // dp
        bool opened;

        public FlyOutContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool AnimatedOpened
        {
            get { return opened; }
            set
            {
                opened = value;
                GetChildAt(0).Visibility = opened ? ViewStates.Visible : ViewStates.Invisible;
                GetChildAt(1).TranslationX = opened ? Context.ToPixels(MenuWidth) : 0;
            }
        }
    }
}
