// The host's part of the Android stand-in, in place of the device and its activity manager: loads
// the app, starts its MainLauncher activity, keeps the back stack, inflates layouts from the app's
// Resources/layout files by the ids in its Resource class, runs everything on one UI thread (a
// SynchronizationContext, so service replies arrive on it) and shows the screen as text.
// Commands, one a line: type ID TEXT, tap ID, back, press BUTTON, wait, start ACTIVITY key=value ...
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android
{
    public sealed class Host : SynchronizationContext
    {
        /// <summary>
        /// One fixed density for every run, where a real device reports its own.
        /// </summary>
        internal const float Density = 1.5f;
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static new Host Current { get; private set; }

        readonly Assembly app;
        readonly string resources;
        readonly Dictionary<string, int> ids, layouts;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<Activity> stack = new List<Activity>();
        readonly object gate = new object();
        long posted, ran, settled;
        int pending;
        bool commanding;
        string screen = "", notice;

        public Host(string appPath)
        {
            Current = this;
            app = Assembly.LoadFrom(appPath);
            resources = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(appPath)), "Resources");
            var resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            ids = Constants(resource, "Id");
            layouts = Constants(resource, "Layout");
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            new Thread(Loop) { IsBackground = true }.Start();
            Post(_ => Launch(new Intent(null, launcher)), null);
        }

        /// <summary>The screen, each time it settles after a service reply rather than a command.</summary>
        public event Action<string> Shown;
        public bool Ended { get; private set; }
        /// <summary>How many activities have been started.</summary>
        public int Started { get; private set; }
        public string Hud { get; set; }
        /// <summary>A toast shows until the next command.</summary>
        public string Toast { get; set; }

        static void Main(string[] args)
        {
            var host = new Host(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CaltaFen.dll"));
            Console.WriteLine(host.Do("wait"));
            host.Shown += Console.WriteLine;
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
                if (line.Trim() != "")
                    Console.WriteLine(host.Do(line));
        }

        static Dictionary<string, int> Constants(Type resource, string kind) =>
            resource.GetNestedType(kind).GetFields().ToDictionary(f => f.Name, f => (int)f.GetValue(null));

        /// <summary>Runs one command and returns the screen once the app has settled after it.</summary>
        public string Do(string line)
        {
            lock (gate)
            {
                if (line.Trim() == "wait")
                {
                    var until = DateTime.UtcNow.AddSeconds(30);
                    while ((pending > 0 || settled < posted) && DateTime.UtcNow < until)
                        Monitor.Wait(gate, 100);
                    return screen;
                }
                commanding = true;
                Post(_ => Command(line), null);
                var sent = posted;
                while (settled < sent)
                    Monitor.Wait(gate);
                commanding = false;
                return screen;
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                posted++;
                queue.Add(() => d(state));
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted()
        {
            lock (gate)
                pending++;
        }

        public override void OperationCompleted()
        {
            lock (gate)
            {
                pending--;
                Monitor.PulseAll(gate);
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                if (!Ended)
                    try { item(); }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("The app crashed: " + e);
                        End();
                    }
                bool show;
                lock (gate)
                {
                    ran++;
                    if (queue.Count > 0)
                        continue;
                    if (stack.Count == 0)
                        Ended = true;
                    settled = ran;
                    screen = Screen();
                    show = !commanding;
                    Monitor.PulseAll(gate);
                }
                if (show)
                    Shown?.Invoke(screen);
            }
        }

        internal void End() => Ended = true;

        void Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3).Concat(new[] { "", "" }).ToArray();
            var rest = line.Trim().Substring(words[0].Length).Trim();
            var top = stack.Last();
            var view = ids.TryGetValue(words[1], out var id) ? top.FindViewById(id) : null;
            EventHandler<DialogClickEventArgs> button = null;
            top.Dialog?.Buttons.TryGetValue(rest, out button);
            Toast = null;
            notice = null;
            switch (words[0])
            {
                case "type" when view is TextView field:
                    field.Text = words[2];
                    break;
                case "tap" when view != null:
                    view.PerformClick();
                    break;
                case "back" when top.Dialog != null:
                    top.Dialog.Cancel();
                    break;
                case "back":
                    top.OnBackPressed();
                    break;
                case "press" when button != null:
                    var dialog = top.Dialog;
                    dialog.Cancel();
                    button(dialog, new DialogClickEventArgs());
                    break;
                case "start" when app.GetTypes().FirstOrDefault(t => t.Name == words[1] && typeof(Activity).IsAssignableFrom(t)) is Type type:
                    var intent = new Intent(top, type);
                    foreach (var pair in rest.Split(' ').Skip(1).Select(p => p.Split(new[] { '=' }, 2)))
                        intent.PutExtra(pair[0], pair.Length > 1 ? pair[1] : "");
                    Launch(intent);
                    break;
                default:
                    notice = "Nothing here for: " + line.Trim();
                    break;
            }
        }

        internal void Launch(Intent intent)
        {
            var below = stack.LastOrDefault();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            stack.Add(activity);
            Started++;
            // Only OnCreate runs; this stub makes none of Android's later lifecycle calls such as
            // onStart and onResume.
            activity.Create();
            if (below != null && below.GetType().GetCustomAttribute<ActivityAttribute>().NoHistory)
                stack.Remove(below);
        }

        /// <summary>
        /// Drops the activity without the onPause, onStop and onDestroy calls Android would make.
        /// </summary>
        internal void Remove(Activity activity) => stack.Remove(activity);

        internal View Inflate(Activity activity, int layout)
        {
            var name = layouts.First(l => l.Value == layout).Key;
            return Build(activity, XElement.Load(Path.Combine(resources, "layout", name + ".xml")));
        }

        /// <summary>
        /// Reads only the id, visibility, text and hint attributes; others, such as sizes and
        /// layout weights, are ignored, unlike Android's inflater, which applies them.
        /// </summary>
        View Build(Context context, XElement element)
        {
            var tag = element.Name.LocalName;
            // A plain tag is looked up in Android.Widget only, where Android's inflater also tries
            // android.view and android.webkit.
            var type = tag.Contains(".") ? app.GetType(tag) : typeof(View).Assembly.GetType("Android.Widget." + tag);
            var view = (View)Activator.CreateInstance(type, context, null);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = ids[id.Substring(id.IndexOf('/') + 1)];
            if ((string)element.Attribute(android + "visibility") is string visibility)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            if (view is TextView text)
            {
                text.Text = (string)element.Attribute(android + "text") ?? "";
                text.Hint = (string)element.Attribute(android + "hint");
            }
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(context, child));
            return view;
        }

        string Screen()
        {
            if (Ended)
                return "The app has ended.";
            var top = stack.Last();
            var text = new StringBuilder("== " + (top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? top.GetType().Name));
            foreach (var extra in top.Intent.Extras)
                text.Append($" {extra.Key}={extra.Value}");
            text.AppendLine();
            Print(top.Content, "", text);
            if (top.Dialog is AlertDialog dialog)
                text.AppendLine($"Dialog: {dialog.Title}: {dialog.Message.Trim()} " + string.Concat(dialog.Buttons.Select(b => $"[{b.Key}]")));
            if (Hud != null)
                text.AppendLine("HUD: " + Hud);
            if (Toast != null)
                text.AppendLine("Toast: " + Toast.Trim());
            if (notice != null)
                text.AppendLine(notice);
            return text.ToString().TrimEnd();
        }

        void Print(View view, string indent, StringBuilder text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var id = ids.FirstOrDefault(i => i.Value == view.Id).Key;
            var line = view.GetType().Name + (id != null ? " #" + id : "");
            if (view is TextView field)
                line += $" \"{field.Text}\"" + (field.Text == "" && field.Hint != null ? $" ({field.Hint})" : "");
            if (view.TranslationX != 0)
                line += $" moved {view.TranslationX}px";
            if (id != null || view is TextView || view.TranslationX != 0)
                text.AppendLine(indent + line);
            if (view is ViewGroup group)
                foreach (var child in group.Children)
                    Print(child, indent + "  ", text);
        }
    }
}
