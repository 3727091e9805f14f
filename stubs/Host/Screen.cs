// Part of the stand-in head (stubs/Host): the screen as text, and the commands a person types.
// The tests drive the app through the same class, the way a person would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using BradeRen.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BradeRen.Host
{
    public class Screen
    {
        readonly HostNotification notifications;
        int printedRequests;

        public Screen(HostNotification notifications) => this.notifications = notifications;

        public App App { get; private set; }

        public Page Page => MenuOpen ? ((MasterDetailPage)Application.Current.MainPage).Master : Application.Current.VisiblePage;

        bool MenuOpen => Application.Current.MainPage is MasterDetailPage md && md.IsPresented && Dialogs.Current == null;

        // The head's start; started by tapping a push message, it hands on that message's card and id first.
        public void Start(params string[] pushMessage)
        {
            if (pushMessage.Length == 2)
            {
                GlobalVar.GlobalMessageCardID = pushMessage[0];
                GlobalVar.GlobalMessageID = pushMessage[1];
            }
            App = UiThread.Run(() => new App());
            Pump();
        }

        public static void Pump()
        {
            if (!UiThread.PumpUntilIdle(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("the app did not settle");
        }

        public void Execute(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tap": Tap(arg); break;
                case "type": var t = arg.Split(' ', 2); Type(t[0], t.Length > 1 ? t[1] : ""); break;
                case "pick": var p = arg.Split(' ', 2); Pick(p[0], p.Length > 1 ? p[1] : "1"); break;
                case "answer": Answer(arg); break;
                case "back": Back(); break;
                case "menu": UiThread.Run(() => ((MasterDetailPage)Application.Current.MainPage).IsPresented = !MenuOpen); break;
                case "push": var n = arg.Split(' ', 3); UiThread.Run(() => notifications.Receive(n[0], n.Length > 1 ? n[1] : "", n.Length > 2 ? n[2] : "")); break;
                default: throw new ArgumentException("unknown command: " + parts[0]);
            }
            Pump();
        }

        public void Tap(string nameOrText)
        {
            var target = Find(nameOrText) ?? throw new ArgumentException("nothing to tap: " + nameOrText);
            switch (target)
            {
                case Button b: b.SendClicked(); break;
                case TapGestureRecognizer g: g.SendTapped(Visible().OfType<View>().First(v => v.GestureRecognizers.Contains(g))); break;
                case Element e:
                    var owner = e;
                    while (owner != null && !(owner is View v && v.GestureRecognizers.Count > 0))
                        owner = owner.Parent;
                    if (owner == null)
                        throw new ArgumentException(nameOrText + " does not react to a tap");
                    ((View)owner).SendTap();
                    break;
            }
        }

        public void Type(string name, string text)
        {
            if (!(Find(name) is InputView input))
                throw new ArgumentException("no entry named " + name);
            input.SendTextInput(text);
        }

        public void Pick(string name, string row)
        {
            var target = Find(name) ?? throw new ArgumentException("no list named " + name);
            UiThread.Run(() =>
            {
                switch (target)
                {
                    case IItemsHost list: list.SendItemTapped(int.Parse(row) - 1); break;
                    case Picker picker: picker.SelectedIndex = int.Parse(row) - 1; break;
                    case DatePicker date: date.Date = DateTime.ParseExact(row, "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
                    case CheckBox c: c.IsChecked = !c.IsChecked; break;
                    default: throw new ArgumentException(name + " has no rows");
                }
            });
        }

        public void Answer(string buttonOrText)
        {
            var dialog = Dialogs.Current ?? throw new InvalidOperationException("no dialog is open");
            dialog.Answer(buttonOrText);
        }

        public void Back()
        {
            if (Dialogs.Current != null)
                Dialogs.Current.Dismiss();
            else
                Application.Current.SendBackButtonPressed();
        }

        // A field of the page (x:Name or code-built), else a visible view showing that text;
        // <list>/<row>/<k> is the k-th tappable view of a row (e.g. a star of a rating bar).
        public object Find(string nameOrText)
        {
            var path = nameOrText.Split('/');
            if (path.Length == 3 && Find(path[0]) is IItemsHost rows)
                return Walk(rows.ItemElements[int.Parse(path[1]) - 1])
                    .Where(e => e is Button || e is View v && v.GestureRecognizers.Count > 0)
                    .ElementAt(int.Parse(path[2]) - 1);
            var named = Names(Page).FirstOrDefault(kv => kv.Value == nameOrText).Key;
            if (named != null)
                return named;
            return Visible().FirstOrDefault(e => string.Equals(TextOf(e), nameOrText, StringComparison.OrdinalIgnoreCase));
        }

        // Every visible element of the page on screen, the page first.
        public IEnumerable<Element> Visible() => Walk(Page);

        static IEnumerable<Element> Walk(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                yield break;
            yield return e;
            foreach (var c in e.LogicalChildren)
                foreach (var d in Walk(c))
                    yield return d;
        }

        // The fields of the page and of the pages around it (MasterPage holds its menu's fields).
        static Dictionary<object, string> Names(Page page)
        {
            var names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
            for (Element owner = page; owner != null; owner = owner.Parent)
                for (var t = owner.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (f.GetValue(owner) is BindableObject value && !names.ContainsKey(value))
                            names[value] = f.Name;
            return names;
        }

        // Icon-font glyphs (private use area) show nothing as text.
        public static string TextOf(object e) => e switch
        {
            Label l => Regex.Replace(l.FormattedText?.ToString() ?? l.Text ?? "", "[\uE000-\uF8FF]", "").Trim(),
            Button b => b.Text,
            InputView i => i.Text,
            _ => null
        };

        public string Render()
        {
            var sb = new StringBuilder();
            var page = Page;
            var names = Names(page);
            sb.AppendLine($"==== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")}");
            RenderTree(page, names, sb, "");
            var requests = DeviceRequests.Snapshot();
            for (; printedRequests < requests.Count; printedRequests++)
                sb.AppendLine("device> " + requests[printedRequests]);
            var dialog = Dialogs.Current;
            if (dialog != null)
                sb.AppendLine($"[{dialog.Kind}] {dialog.Title}: {dialog.Message} ({string.Join(" / ", dialog.Buttons)})");
            return sb.ToString();
        }

        static void RenderTree(Element e, Dictionary<object, string> names, StringBuilder sb, string indent)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            var name = names.TryGetValue(e, out var n) ? n + " " : "";
            var taps = e is View v ? string.Join(",", v.GestureRecognizers.Select(g => names.TryGetValue(g, out var gn) ? gn : "tap")) : "";
            var tag = taps.Length > 0 ? $" (tap {taps})" : "";
            switch (e)
            {
                case Label l when !string.IsNullOrWhiteSpace(TextOf(l)) || name.Length > 0 || tag.Length > 0:
                    sb.AppendLine($"{indent}{name}{TextOf(l)}{tag}"); break;
                case Button b:
                    sb.AppendLine($"{indent}{name}[{b.Text}]{tag}"); break;
                case InputView i:
                    sb.AppendLine($"{indent}{name}<{i.Text}> {(i is Entry en && en.IsPassword ? "(password)" : "")}{i.Placeholder}"); break;
                case Picker p:
                    sb.AppendLine($"{indent}{name}{{{(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : p.Title)}}} of {string.Join(" | ", p.Items.Select((s, k) => $"{k + 1}:{s}"))}"); break;
                case DatePicker d:
                    sb.AppendLine($"{indent}{name}{{{d.Date:yyyy-MM-dd}}}"); break;
                case WebView w:
                    sb.AppendLine($"{indent}{name}web: {(w.Source is HtmlWebViewSource h ? h.Html : (w.Source as UrlWebViewSource)?.Url)}"); break;
                case CheckBox c:
                    sb.AppendLine($"{indent}{name}[{(c.IsChecked ? "x" : " ")}]"); break;
                default:
                    if (tag.Length > 0)
                        sb.AppendLine($"{indent}{name}({e.GetType().Name}{(e is Image { Source: FileImageSource f } ? " " + f.File : "")}){tag}");
                    break;
            }
            if (e is IItemsHost list)
            {
                sb.AppendLine($"{indent}{name}list of {list.ItemElements.Count}:");
                for (int k = 0; k < list.ItemElements.Count; k++)
                {
                    var row = new StringBuilder();
                    RenderTree(list.ItemElements[k], names, row, "");
                    sb.AppendLine($"{indent}  {k + 1}) {row.ToString().Trim().Replace(Environment.NewLine, " | ")}");
                }
                return;
            }
            foreach (var c in e.LogicalChildren)
                RenderTree(c, names, sb, indent);
        }
    }
}
