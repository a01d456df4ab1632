// Plays Android's part in starting and driving the app: creates the app's [Application] and MainLauncher activity, runs the UI queue, and takes typed commands.
//
// Usage: mono AndroidHost.exe [--server http://127.0.0.1:PORT/] [--data <folder>] [--resources <ZalroTro.Mobile.Android/Resources folder>]
//   --server sets ZALROTRO_SERVER, ZALROTRO_WEATHER (the weather service) to its origin + "weather/" and ZALROTRO_MAPS (the address lookup) to its origin + "maps/"
// Commands (one per line on standard input; every answer ends with a line "ok" or "error: ..."):
//   screen                       current activity, fragments, toasts, running services, new notifications, open dialogs/popups, then every visible view
//   type <id> <text>             replaces the text of an edit field as typing does; sets a time picker (HH:mm) or date picker (yyyy-MM-dd)
//   tap <id>                     taps a view           check <id>    toggles a check box / switch / radio button
//   item <list id> <row|text>    clicks a list row (1-based number or text in the row); a spinner selects it; an AutoCompleteTextView picks the suggestion; a calendar taps the day (yyyy-MM-dd)
//   swipe <list id> <row|text>   swipes a row to the start, showing its swipe content (screen lists its buttons)
//   dialog <button text>         presses a button of the open dialog or popup, or (text or number) of a swiped row's content
//   back                         the back key          wait          until background work and the UI queue are idle
//   file <path>                  picks the file in the file chooser the app opened, or takes it as the camera's picture
//   hold <id> | hold <list id> <row|text>   a long press on a view, or on a list's row
//   location <latitude> <longitude>         sets the device's position (its GPS gets a fix there)
//   push <key>=<value> ...       delivers a Firebase message with these extras to the app's messaging service (a value runs to the next key=)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Support.V4.Widget;
using Android.Widget;
using Bridge = Android.App.AndroidHost;

namespace ZalroTro.Host
{
    public static class Program
    {
        static TextWriter output;
        static Type idClass, messaging;
        static int toastsShown, intentsShown;
        static List<Android.Service.Notification.StatusBarNotification> notificationsShown = new List<Android.Service.Notification.StatusBarNotification>();

        public static int Main(string[] args)
        {
            string server = null, data = Path.Combine(Environment.CurrentDirectory, "zalrotro-data"), resources = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--server": server = value; i++; break;
                    case "--data": data = value; i++; break;
                    case "--resources": resources = value; i++; break;
                    default: value = null; break;
                }
                if (value == null)
                {
                    Console.Error.WriteLine("usage: mono AndroidHost.exe [--server <url>] [--data <folder>] [--resources <folder>]");
                    return 2;
                }
            }
            if (server != null) Environment.SetEnvironmentVariable("ZALROTRO_SERVER", server.EndsWith("/") ? server : server + "/");
            if (server != null) Environment.SetEnvironmentVariable("ZALROTRO_WEATHER", new Uri(server).GetLeftPart(UriPartial.Authority) + "/weather/");
            if (server != null) Environment.SetEnvironmentVariable("ZALROTRO_MAPS", new Uri(server).GetLeftPart(UriPartial.Authority) + "/maps/");
            resources = resources ?? FindResources();
            if (resources == null || !Directory.Exists(resources))
            {
                Console.Error.WriteLine("error: the app's Resources folder was not found; give it with --resources");
                return 2;
            }
            Directory.CreateDirectory(data);
            // On a device the app's personal folder (where it keeps its database) is its own files folder.
            // Mono reads that folder from HOME when it starts, so the host runs itself again with HOME set.
            if (Environment.GetEnvironmentVariable("HOME") != Path.GetFullPath(data))
            {
                var self = new System.Diagnostics.ProcessStartInfo(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName,
                    "\"" + Assembly.GetEntryAssembly().Location + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false };
                self.EnvironmentVariables["HOME"] = Path.GetFullPath(data);
                using (var child = System.Diagnostics.Process.Start(self)) { child.WaitForExit(); return child.ExitCode; }
            }

            // The app's own console output goes to standard error; standard output carries the answers.
            output = Console.Out;
            Console.SetOut(Console.Error);
            Bridge.UnhandledException += e => Console.Error.WriteLine("app exception: " + e);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.Error.WriteLine("app crashed: " + e.ExceptionObject);

            var app = Assembly.Load("ZalroTro.Mobile.Android");
            var types = TypesOf(app);
            Bridge.AppFolder = data;
            Bridge.ResourceFolder = resources;
            Bridge.ResourceClass = types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            idClass = Bridge.ResourceClass?.GetNestedType("Id");
            messaging = types.FirstOrDefault(t => t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
            var applicationType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false));
            var launcher = types.FirstOrDefault(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            if (launcher == null)
            {
                Console.Error.WriteLine("error: no [Activity(MainLauncher = true)] in " + app.GetName().Name);
                return 2;
            }

            // This thread is the UI thread from here on: it creates the application, starts the launcher and runs the queue.
            Bridge.Pump();
            CreateApplication(applicationType);
            Bridge.Launch(launcher);
            Settle(60000);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            while (!lines.IsCompleted)
            {
                Bridge.Pump();
                if (!lines.TryTake(out var line, 20)) continue;
                if (line.Trim().Length == 0) continue;
                string answer;
                try { answer = Run(line.Trim()); }
                catch (Exception e) { answer = "error: " + e.GetType().Name + ": " + e.Message; Console.Error.WriteLine(e); }
                Bridge.Pump();
                output.WriteLine(answer ?? "ok");
                output.Flush();
            }
            Environment.Exit(0);
            return 0;
        }

        static Type[] TypesOf(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        static string FindResources()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, "ZalroTro.Mobile.Android", "Resources");
                if (Directory.Exists(path)) return path;
            }
            return null;
        }

        /// <summary>Android creates the application through its (IntPtr, JniHandleOwnership) constructor when it has no other.</summary>
        static void CreateApplication(Type type)
        {
            if (type == null || type.GetConstructor(Type.EmptyTypes) != null) { Bridge.CreateApplication(type); return; }
            var app = (Application)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
            app.OnCreate();
        }

        /// <summary>
        /// Waits until the UI queue, the platform's background work and the thread pool (the app's own
        /// ThreadPool/async work) have all been quiet for a second.
        /// </summary>
        static bool Settle(int timeoutMs)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                ThreadPool.GetMaxThreads(out var workers, out _);
                ThreadPool.GetAvailableThreads(out var freeWorkers, out _);
                if (!Bridge.WaitIdle(1) || freeWorkers < workers) quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= 1000) return true;
                Thread.Sleep(10);
            }
            return false;
        }

        // ---- commands ----

        static string Run(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string first = rest.Split(' ')[0];
            string after = rest.Length > first.Length ? rest.Substring(first.Length + 1) : "";
            switch (command)
            {
                case "screen": Screen(); return null;
                case "wait": return Settle(60000) ? null : "error: the app is still busy after 60 s";
                case "back": return Back();
                case "type": return WithView(first, v => TypeText(v, after));
                case "tap": return WithView(first, Tap);
                case "check": return WithView(first, Check);
                case "item": return WithView(first, v => Item(v, after));
                case "swipe": return WithView(first, v => Swipe(v, after));
                case "dialog": return PressDialogButton(rest);
                case "file": return !File.Exists(rest) ? "error: no file '" + rest + "'" : Bridge.Pick(rest) ? null : "error: no file chooser or camera is open";
                case "hold": return WithView(first, v => Hold(v, after));
                case "location": return double.TryParse(first, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat) && double.TryParse(after, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng)
                    ? Location(lat, lng) : "error: location <latitude> <longitude>";
                case "push": return Push(rest);
                default: return "error: unknown command '" + command + "' (screen, type, tap, item, swipe, check, dialog, file, hold, location, push, back, wait)";
            }
        }

        static string WithView(string idName, Func<View, string> action)
        {
            int id = IdOf(idName);
            if (id == 0) return "error: no id '" + idName + "' in Resource.Id";
            foreach (var window in Windows())
            {
                var view = Descendants(window.root).FirstOrDefault(v => v.Id == id && Shown(v));
                if (view != null) return action(view);
            }
            // A view inside a shown list's row (a button in a row, the side menu's header) is tapped in the row as rendered.
            foreach (var window in Windows())
                foreach (var list in Descendants(window.root).Where(v => IsList(v) && Shown(v)).ToList())
                    foreach (var row in Rows(list))
                        if (Descendants(row).FirstOrDefault(v => v.Id == id && v.IsShown) is View inRow) return action(inRow);
            return "error: no visible view '" + idName + "' on screen";
        }

        static string TypeText(View view, string text)
        {
            // A time picker is set as a user turns its dials (HH:mm); a date picker likewise (yyyy-MM-dd).
            if (view is TimePicker clock && DateTime.TryParseExact(text, "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var time)) { clock.Hour = time.Hour; clock.Minute = time.Minute; return null; }
            if (view is DatePicker picker && DateTime.TryParseExact(text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date)) { picker.DateTime = date; return null; }
            if (!(view is EditText field)) return "error: " + NameOf(view.Id) + " is a " + view.GetType().Name + ", not an edit field";
            if (!field.Enabled) return "error: " + NameOf(view.Id) + " is disabled";
            field.RequestFocus();
            if (field.Text.Length > 0) field.Text = "";
            field.Type(text);
            return null;
        }

        static string Tap(View view)
        {
            if (!view.Enabled) return "error: " + NameOf(view.Id) + " is disabled";
            if (view is SignaturePad.SignaturePadView pad) { pad.AddStroke(); return null; }
            view.Tap();
            return null;
        }

        static string Check(View view)
        {
            if (!view.Enabled) return "error: " + NameOf(view.Id) + " is disabled";
            if (view is CompoundButton) view.Tap();
            else if (view is CheckedTextView c) { c.Toggle(); c.PerformClick(); }
            else return "error: " + NameOf(view.Id) + " is a " + view.GetType().Name + ", not a check box";
            return null;
        }

        static string Item(View list, string row)
        {
            // A calendar's "row" is a day: item <calendar id> <date> taps that day.
            if (list is Com.Telerik.Widget.Calendar.RadCalendarView calendar && DateTime.TryParse(row, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day)) { calendar.ShowMonth(day); calendar.TapDate(day); return null; }
            var rows = Rows(list);
            if (rows == null) return "error: " + NameOf(list.Id) + " is a " + list.GetType().Name + ", not a list";
            int index = RowIndex(rows, row);
            if (index < 0 || index >= rows.Count) return "error: " + NameOf(list.Id) + " has no row '" + row + "' (" + rows.Count + " rows)";
            if (list is AbsSpinner spinner) { spinner.SelectItem(index); return null; }
            if (list is AdapterView adapterView)
            {
                if (adapterView.PerformItemClick(rows[index], index, adapterView.GetItemIdAtPosition(index))) return null;
                // As on a device, a touch the list does not take reaches the clickable view in the row.
                var under = Descendants(rows[index]).FirstOrDefault(v => v.HasOnClickListeners && v.IsShown);
                if (under == null) return "nothing listens to " + NameOf(list.Id) + "\nok";
                under.Tap();
                return null;
            }
            var click = list.GetType().GetMethod("PerformItemClick", new[] { typeof(int) });
            if (click != null && (bool)click.Invoke(list, new object[] { index })) return null;
            var target = Descendants(rows[index]).FirstOrDefault(v => v.HasOnClickListeners && v.IsShown) ?? rows[index];
            target.Tap();
            return null;
        }

        /// <summary>A long press on the view, or with a row on that row of the list.</summary>
        static string Hold(View view, string row)
        {
            if (row.Length == 0) return view.PerformLongClick() ? null : "nothing listens to a long press on " + NameOf(view.Id) + "\nok";
            if (!(view is AdapterView list)) return "error: " + NameOf(view.Id) + " is a " + view.GetType().Name + ", not a list";
            var rows = Rows(list);
            int index = RowIndex(rows, row);
            if (index < 0 || index >= rows.Count) return "error: " + NameOf(list.Id) + " has no row '" + row + "' (" + rows.Count + " rows)";
            return list.PerformItemLongClick(index) ? null : "nothing listens to a long press on " + NameOf(list.Id) + "\nok";
        }

        static string Location(double latitude, double longitude) { Bridge.SetLocation(latitude, longitude); return null; }

        /// <summary>As Google services deliver a message: the app's service for com.google.firebase.MESSAGING_EVENT is started with the message's data as extras.</summary>
        static string Push(string extras)
        {
            if (messaging == null) return "error: the app has no service for com.google.firebase.MESSAGING_EVENT";
            var intent = new Android.Content.Intent("com.google.firebase.MESSAGING_EVENT") { Component = messaging };
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(extras, @"(\S+?)=(.*?)(?=\s+\S+?=|$)"))
                intent.PutExtra(m.Groups[1].Value, m.Groups[2].Value);
            Bridge.Context.StartService(intent);
            return null;
        }

        static int RowIndex(List<View> rows, string row) => int.TryParse(row, out var n) ? n - 1 : rows.FindIndex(r => RowText(r).IndexOf(row, StringComparison.OrdinalIgnoreCase) >= 0);

        /// <summary>A swipe of the row to the start, as far as the list lets it: the row's swipe content shows its commands.</summary>
        static string Swipe(View list, string row)
        {
            if (!(list is Com.Telerik.Widget.List.RadListView swipeList)) return "error: " + NameOf(list.Id) + " is a " + list.GetType().Name + ", not a list whose rows swipe";
            var rows = Rows(list);
            int index = RowIndex(rows, row);
            if (index < 0 || index >= rows.Count) return "error: " + NameOf(list.Id) + " has no row '" + row + "' (" + rows.Count + " rows)";
            return swipeList.Swipe(index, -1000) != null ? null : "error: the rows of " + NameOf(list.Id) + " do not swipe";
        }

        static string PressDialogButton(string text)
        {
            var dialog = OpenDialogs().LastOrDefault();
            if (dialog != null)
                return dialog.PressButton(text) ? null : "error: the dialog has no button '" + text + "' (" + string.Join(", ", dialog.ButtonTexts) + ")";
            var popup = OpenPopups().LastOrDefault();
            if (popup?.ContentView == null && SwipedLists().LastOrDefault() is Com.Telerik.Widget.List.RadListView swiped)
            {
                var buttons = SwipeButtons(swiped);
                var command = buttons.FirstOrDefault(b => b is TextView t && string.Equals(t.Text?.Trim(), text, StringComparison.OrdinalIgnoreCase))
                    ?? (int.TryParse(text, out var n) && n >= 1 && n <= buttons.Count ? buttons[n - 1] : null);
                if (command == null) return "error: the swiped row of " + NameOf(swiped.Id) + " has no button '" + text + "' (" + buttons.Count + " buttons)";
                command.Tap();
                return null;
            }
            if (popup?.ContentView == null) return "error: no dialog or popup is open";
            var button = Descendants(popup.ContentView).OfType<TextView>()
                .FirstOrDefault(t => t.IsShown && t.HasOnClickListeners && string.Equals(t.Text?.Trim(), text, StringComparison.OrdinalIgnoreCase));
            if (button == null) return "error: the popup has no button '" + text + "'";
            button.Tap();
            return null;
        }

        static string Back()
        {
            var dialog = OpenDialogs().LastOrDefault();
            var popup = OpenPopups().LastOrDefault();
            if (dialog != null) dialog.OnBackPressed();
            else if (popup != null) popup.Dismiss();
            else if (Bridge.CurrentActivity == null) return "error: no activity is running";
            else Bridge.Back();
            return null;
        }

        // ---- screen ----

        static void Screen()
        {
            List<Activity> stack;
            lock (Bridge.Activities) stack = Bridge.Activities.ToList();
            var current = stack.LastOrDefault();
            output.WriteLine(current == null ? "activity: none (the app has ended)" : "activity " + current.GetType().Name + "   (stack: " + string.Join(" > ", stack.Select(a => a.GetType().Name)) + ")");
            if (current != null)
                foreach (var f in current.FragmentManager.Fragments.Where(f => f.IsAdded && !f.IsHidden))
                    output.WriteLine("fragment " + f.GetType().Name + (f.Tag != null ? " \"" + f.Tag + "\"" : "") + (f.Id > 0 ? " in " + NameOf(f.Id) : ""));
            List<string> toasts;
            lock (Bridge.Toasts) { toasts = Bridge.Toasts.Skip(toastsShown).ToList(); toastsShown = Bridge.Toasts.Count; }
            foreach (var t in toasts) output.WriteLine("toast \"" + t + "\"");
            List<Android.Content.Intent> opened; // what the app hands to other apps (a viewer, the browser, a dialer ...)
            lock (Bridge.ExternalIntents) { opened = Bridge.ExternalIntents.Skip(intentsShown).ToList(); intentsShown = Bridge.ExternalIntents.Count; }
            foreach (var i in opened) output.WriteLine("opens " + i.Action + (i.Data != null ? " " + i.Data : "") + (i.Type != null ? " " + i.Type : ""));
            // The status bar: the app's running services, and the notifications posted since the last screen.
            lock (Bridge.Services) foreach (var s in Bridge.Services) output.WriteLine("service " + s.GetType().Name);
            List<Android.Service.Notification.StatusBarNotification> posted;
            lock (Bridge.Notifications) { posted = Bridge.Notifications.Where(n => !notificationsShown.Contains(n)).ToList(); notificationsShown = Bridge.Notifications.ToList(); }
            foreach (var n in posted) output.WriteLine("notification \"" + n.Notification.Title + "\": " + n.Notification.Text);
            foreach (var window in Windows())
            {
                output.WriteLine(window.title);
                foreach (var v in Visible(window.root)) Describe(v);
            }
        }

        static IEnumerable<(string title, View root)> Windows()
        {
            foreach (var d in OpenDialogs().AsEnumerable().Reverse())
            {
                var alert = d as AlertDialog;
                var title = "dialog " + d.GetType().Name + (d.Title != null ? " \"" + d.Title + "\"" : "") + (alert?.Message != null ? ": " + alert.Message : "");
                var buttons = d.ButtonTexts.Where(b => !string.IsNullOrEmpty(b)).ToList();
                if (buttons.Count > 0) title += "   buttons: " + string.Join(" | ", buttons);
                yield return (title, d.Window.DecorView);
            }
            foreach (var p in OpenPopups().AsEnumerable().Reverse())
                if (p.ContentView != null) yield return ("popup" + (NameOf(p.Anchor?.Id ?? 0) is string at ? " at " + at : ""), p.ContentView);
            foreach (var list in SwipedLists())
                yield return ("swiped row of " + NameOf(list.Id) + "   buttons: " + string.Join(" | ", SwipeButtons(list).Select((b, i) => "[" + (i + 1) + "] " + (b is TextView t && !string.IsNullOrEmpty(t.Text) ? t.Text : NameOf(b.Id) ?? b.GetType().Name))), list.SwipeContent);
            var activity = Bridge.CurrentActivity;
            if (activity != null) yield return ("views of " + activity.GetType().Name + ":", activity.Window.DecorView);
        }

        /// <summary>The shown lists of the activity in front with a row swiped open; its swipe content lies over the row.</summary>
        static List<Com.Telerik.Widget.List.RadListView> SwipedLists() =>
            Bridge.CurrentActivity == null ? new List<Com.Telerik.Widget.List.RadListView>() :
            Descendants(Bridge.CurrentActivity.Window.DecorView).OfType<Com.Telerik.Widget.List.RadListView>().Where(l => l.SwipeContent != null && Shown(l)).ToList();

        static List<View> SwipeButtons(Com.Telerik.Widget.List.RadListView list) => Descendants(list.SwipeContent).Where(v => v.IsShown && v.HasOnClickListeners).ToList();

        // A dialog or popup shows in its activity's window: only those of the activity in front are on screen.
        static List<Dialog> OpenDialogs() { lock (Bridge.Dialogs) return Bridge.Dialogs.Where(d => d.IsShowing && InFront(d.Context)).ToList(); }
        static List<PopupWindow> OpenPopups() { lock (Bridge.Popups) return Bridge.Popups.Where(p => p.IsShowing && InFront((p.Anchor ?? p.ContentView)?.Context)).ToList(); }
        static bool InFront(Android.Content.Context context) => !(context is Activity a) || a == Bridge.CurrentActivity;

        /// <summary>The shown views worth a line: those with an id, with text, or checkable; a list's rows are not walked into.</summary>
        static IEnumerable<View> Visible(View view)
        {
            if (!Shown(view)) yield break;
            if (view.Id > 0 && NameOf(view.Id) != null || view is TextView t && !string.IsNullOrEmpty(t.Text)) yield return view;
            if (IsList(view) || !(view is ViewGroup g)) yield break;
            for (int i = 0; i < g.ChildCount; i++)
                foreach (var v in Visible(g.GetChildAt(i))) yield return v;
        }

        /// <summary>Shown, and not in a closed side drawer (a DrawerLayout's children after the first are its drawers).</summary>
        static bool Shown(View view)
        {
            if (!view.IsShown) return false;
            for (var v = view; v.Parent is View parent; v = parent)
                if (parent is DrawerLayout drawers && drawers.IndexOfChild(v) > 0 && !drawers.IsDrawerOpen(v)) return false;
            return true;
        }

        static void Describe(View view)
        {
            var line = "  " + (NameOf(view.Id) ?? "-") + " " + view.GetType().Name + State(view);
            var rows = Rows(view);
            if (rows != null) line += "  " + rows.Count + " rows";
            output.WriteLine(line);
            if (rows != null)
                for (int i = 0; i < rows.Count; i++) output.WriteLine("    [" + (i + 1) + "] " + RowText(rows[i]));
        }

        static string State(View view)
        {
            var s = "";
            if (view is TextView t)
            {
                var text = t.Text ?? "";
                var variation = (int)t.InputType & 0xff0;
                if (view is EditText && (variation == (int)InputTypes.TextVariationPassword || variation == 0xe0 || variation == (int)InputTypes.NumberVariationPassword))
                    text = new string('*', text.Length);
                s += " \"" + text.Replace("\n", "\\n") + "\"";
                if (view is EditText && text.Length == 0 && !string.IsNullOrEmpty(t.Hint)) s += " hint \"" + t.Hint + "\"";
                if (!string.IsNullOrEmpty(t.Error)) s += " error \"" + t.Error + "\"";
            }
            if (view is ICheckable c) s += c.Checked ? " [on]" : " [off]";
            if (view is Android.Webkit.WebView web && web.Url != null) s += " url \"" + web.Url + "\"";
            if (view is AbsSpinner sp && sp.SelectedItem != null) s += " selected \"" + sp.SelectedItem + "\"";
            if (view is TimePicker clock) s += " " + clock.Hour.ToString("00") + ":" + clock.Minute.ToString("00");
            if (view is DatePicker picker) s += " " + picker.DateTime.ToString("yyyy-MM-dd");
            if (!view.Enabled) s += " (disabled)";
            return s;
        }

        static bool IsList(View view) => view is AdapterView || view.GetType().GetMethod("GetRowViews", Type.EmptyTypes) != null;

        static List<View> Rows(View view)
        {
            if (view is AdapterView a) return a.GetRowViews().ToList();
            var rows = view.GetType().GetMethod("GetRowViews", Type.EmptyTypes);
            return rows == null ? null : ((IEnumerable<View>)rows.Invoke(view, null)).ToList();
        }

        static string RowText(View row)
        {
            var parts = new List<string>();
            foreach (var v in Descendants(row).Where(v => v.IsShown))
            {
                if (v is TextView t && !string.IsNullOrWhiteSpace(t.Text)) parts.Add(t.Text.Trim().Replace("\n", " "));
                if (v is ICheckable c) parts.Add(c.Checked ? "[on]" : "[off]");
            }
            return string.Join(" | ", parts);
        }

        static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var v in Descendants(g.GetChildAt(i))) yield return v;
        }

        // ---- ids ----

        static Dictionary<string, int> ids;
        static Dictionary<int, string> names;

        static void LoadIds()
        {
            if (ids != null) return;
            var fields = idClass == null ? new FieldInfo[0] : idClass.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)).ToArray();
            ids = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            names = new Dictionary<int, string>();
            foreach (var f in fields)
            {
                int id = (int)f.GetValue(null);
                if (!ids.ContainsKey(f.Name)) ids[f.Name] = id;
                if (!names.ContainsKey(id)) names[id] = f.Name;
            }
        }

        static string NameOf(int id) { LoadIds(); return names.TryGetValue(id, out var name) ? name : null; }

        static int IdOf(string name) { LoadIds(); return idClass?.GetField(name) is FieldInfo f && f.FieldType == typeof(int) ? (int)f.GetValue(null) : ids.TryGetValue(name, out var id) ? id : 0; }
    }
}
