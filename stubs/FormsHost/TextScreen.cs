// The start of the app here, doing what the Android head does: it sets up the stand-in platform,
// registers the clipboard and creates the App, then shows the current page as text and takes
// commands from standard input: type N TEXT, pick N INDEX, tap N, back, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using CYNERO.Programming;
using Xamarin.Forms;

namespace FormsHost
{
    public class TextScreen
    {
        public Application App { get; }

        /// <summary>
        /// What each numbered element does with the command's argument, as last shown.
        /// </summary>
        readonly List<Action<string>> actions = new List<Action<string>>();

        public TextScreen()
        {
            PlatformServices.Init();
            DependencyService.Register<IClipboard, Clipboard>();
            App = new CalmeRo.Pro.App();
        }

        public static void Main()
        {
            var screen = new TextScreen();
            Console.WriteLine(screen.Show());
            for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            {
                try
                {
                    screen.Execute(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine(screen.Show());
            }
        }

        /// <summary>
        /// The pages from the app's main page down to the one shown.
        /// </summary>
        IEnumerable<Page> Path()
        {
            for (Page page = App.MainPage; page != null;)
            {
                yield return page;
                page = page is NavigationPage navigation ? navigation.CurrentPage
                    : page is MasterDetailPage masterDetail ? masterDetail.Detail : null;
            }
        }

        public string Show()
        {
            actions.Clear();
            var text = new StringBuilder();
            Page current = Path().Last();
            text.AppendLine("== " + current.Title + " ==");
            Write(current, text);
            foreach (var masterDetail in Path().OfType<MasterDetailPage>())
            {
                text.AppendLine("-- " + masterDetail.Master.Title + " --");
                Write(masterDetail.Master, text);
            }
            foreach (var item in Path().SelectMany(page => page.ToolbarItems))
                Number(text, "{" + item.Text + "}", _ => ((IMenuItemController)item).Activate());
            return text.ToString();
        }

        void Number(StringBuilder text, string line, Action<string> action)
        {
            actions.Add(action);
            text.AppendLine("[" + actions.Count + "] " + line);
        }

        /// <summary>
        /// The visible elements from this one down, in the order shown.
        /// </summary>
        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<Element>();
            IEnumerable<Element> children = element is ContentPage page ? new[] { page.Content }
                : element is ScrollView scroll ? new[] { scroll.Content }
                : element is Layout<View> layout ? layout.Children : Enumerable.Empty<Element>();
            return new[] { element }.Concat(children.SelectMany(Visible));
        }

        void Write(Page page, StringBuilder text)
        {
            foreach (var element in Visible(page))
                switch (element)
                {
                    case Label label when label.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        Number(text, "<" + label.Text + ">", _ => label.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label));
                        break;
                    case Label label:
                        if (!string.IsNullOrEmpty(label.Text))
                            text.AppendLine(label.Text);
                        break;
                    case Entry entry:
                        // Setting Text raises TextChanged once for the whole argument, while
                        // typing on a device raises it per keystroke; Completed is never raised
                        // here.
                        Number(text, entry.Placeholder + ": " + entry.Text, argument => entry.Text = argument);
                        break;
                    case Picker picker:
                        Number(text, picker.Title + ": " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") +
                            " (pick 0-" + (picker.Items.Count - 1) + ")", argument => picker.SelectedIndex = int.Parse(argument));
                        break;
                    case Button button:
                        Number(text, "(" + button.Text + ")", _ => ((IButtonController)button).SendClicked());
                        break;
                    case ActivityIndicator indicator:
                        if (indicator.IsRunning)
                            text.AppendLine("(busy)");
                        break;
                    case ListView list:
                        foreach (var item in list.ItemsSource ?? new object[0])
                        {
                            var cell = (ViewCell)list.ItemTemplate.CreateContent();
                            cell.BindingContext = item;
                            // Setting SelectedItem raises ItemSelected only, whereas a tapped row
                            // in Xamarin.Forms also raises ItemTapped.
                            Number(text, string.Join(" ", Visible(cell.View).OfType<Label>().Select(label => label.Text)), _ => list.SelectedItem = item);
                        }
                        break;
                }
        }

        /// <summary>
        /// Runs one command, then waits, five seconds at most, while a busy indicator runs.
        /// </summary>
        public void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3);
            switch (words[0])
            {
                case "type":
                    actions[int.Parse(words[1]) - 1](words.Length > 2 ? words[2] : "");
                    break;
                case "pick":
                case "tap":
                    actions[int.Parse(words[1]) - 1](words.Length > 2 ? words[2] : null);
                    break;
                case "back":
                    // The Android back button goes through Page.SendBackButtonPressed, so pages
                    // can handle it in OnBackButtonPressed; here the deepest NavigationPage with
                    // more than one page is popped directly, and OnBackButtonPressed is never
                    // called.
                    Path().OfType<NavigationPage>().LastOrDefault(navigation => navigation.StackDepth > 1)?.PopAsync();
                    break;
                case "":
                    break;
                default:
                    throw new ArgumentException("Commands: type N TEXT, pick N INDEX, tap N, back, quit");
            }
            for (int wait = 0; wait < 100 && Visible(Path().Last()).OfType<ActivityIndicator>().Any(indicator => indicator.IsRunning); wait++)
                Thread.Sleep(50);
        }
    }
}
