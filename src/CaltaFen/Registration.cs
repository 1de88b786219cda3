/*
 * Shows no layout of its own: OnCreate only calls the base, and nothing here starts another
 * screen.
 */
using Android.App;
using Android.OS;

namespace CaltaFen
{
    [Activity(Label = "Registration", Icon = "@drawable/Icon")]
    public class Registration : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
