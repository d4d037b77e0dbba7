/*
 * Drives the whole app through the text screen as a user would: it finds a numbered line in the
 * shown text and sends tap, type or pick with its number. A fresh TextScreen builds a new App, so
 * creating a second screen within one test shows what the app saved to the settings file and loads
 * again on start.
 */
using System;
using System.IO;
using System.Linq;
using FormsHost;
using Xunit;

namespace CalmeRo.Tests
{
    /// <summary>
    /// The app as the text screen starts it, each test with a settings file of its own.
    /// </summary>
    public class AppTests
    {
        public AppTests()
        {
            // xUnit builds a new instance of this class for each test, so each test points the
            // settings plugin at a new temporary file and starts with nothing saved.
            var file = Path.Combine(Path.GetTempPath(), "calmero-" + Guid.NewGuid() + ".txt");
            Environment.SetEnvironmentVariable("PLUGIN_SETTINGS_FILE", file);
        }

        /// <summary>
        /// Takes the number of the first numbered line that contains the text: for "[4] (Analyze)"
        /// the part before ']' is "[4]", and Substring(1) leaves 4. Calling Show first rebuilds the
        /// screen's action list, so the number belongs to the page now shown. A text that also
        /// appears in an earlier numbered line picks that earlier line.
        /// </summary>
        static int Number(TextScreen screen, string text) =>
            int.Parse(screen.Show().Split('\n').First(line => line.StartsWith("[") && line.Contains(text)).Split(']')[0].Substring(1));

        static void Tap(TextScreen screen, string text) => screen.Execute("tap " + Number(screen, text));
        /// <summary>
        /// The trailing colon matches the "Placeholder: Text" form of an entry line, and not a
        /// label or button that merely mentions the field.
        /// </summary>
        static void Type(TextScreen screen, string field, string text) => screen.Execute("type " + Number(screen, field + ":") + " " + text);
        static void Pick(TextScreen screen, string picker, int index) => screen.Execute("pick " + Number(screen, picker + ":") + " " + index);

        static TextScreen Agreed()
        {
            var screen = new TextScreen();
            Tap(screen, "(Agree)");
            return screen;
        }

        [Fact]
        public void AgreementShowsUntilAgreed()
        {
            var screen = new TextScreen();
            Assert.StartsWith("== Agreement ==", screen.Show());
            Tap(screen, "(Agree)");
            Assert.StartsWith("== Convert ==", screen.Show());
            // A second screen opens on Convert, so the agreement was kept in the settings file.
            Assert.StartsWith("== Convert ==", new TextScreen().Show());
        }

        [Fact]
        public void ConvertsAndNamesEveryBadField()
        {
            var screen = Agreed();
            Type(screen, "Concentration", "1");
            // With the default units no molecular weight field is shown; it appears only after the
            // output unit picked below.
            Assert.DoesNotContain("Molecular weight", screen.Show());
            Pick(screen, "Output unit", 3);
            Type(screen, "Molecular weight of the solute (g/mol)", "58.44");
            Tap(screen, "(Analyze)");
            // AppendLine may end lines with "\r\n", so carriage returns are dropped before looking
            // for the result on a line of its own.
            Assert.Contains("\n58.44\n", screen.Show().Replace("\r", ""));

            Type(screen, "Concentration", "abc");
            Type(screen, "Molecular weight of the solute (g/mol)", "");
            Tap(screen, "(Analyze)");
            // Both bad fields, the unparsable concentration and the empty molecular weight, are
            // named in one message.
            Assert.Contains("Please fill in the concentration, the molecular weight of the solute with the correct numeric form.", screen.Show());
        }

        [Fact]
        public void UnitsAndFormatChosenAtAnalyzeComeBack()
        {
            var screen = Agreed();
            Pick(screen, "Input unit", 1);
            Pick(screen, "Output unit", 6);
            Pick(screen, "Output format", 2);
            Tap(screen, "(Analyze)");
            var shown = new TextScreen().Show();
            Assert.Contains("Input unit: m (Molal)", shown);
            Assert.Contains("Output unit: %V/V", shown);
            Assert.Contains("Output format: Mixed number", shown);
        }

        [Fact]
        public void SwapUseAsInputCopyAndExample()
        {
            var screen = Agreed();
            Tap(screen, "<Fill in an example>");
            Assert.Contains("Concentration: 22/7", screen.Show());
            Tap(screen, "(Swap units)");
            Assert.Contains("Input unit: %V/V", screen.Show());
            Tap(screen, "(Swap units)");
            Tap(screen, "(Analyze)");
            // The result is the line right after the Swap units button, and it must parse as a
            // number.
            var output = screen.Show().Split('\n').SkipWhile(line => !line.Contains("(Swap units)")).ElementAt(1).Trim();
            Assert.True(CYNERO.Math.BigFraction.BigReal.TryParse(output, out _), output);

            Tap(screen, "(Copy)");
            Assert.Equal(output, Clipboard.Text);
            Tap(screen, "(Use as input)");
            Assert.Contains("Concentration: " + output, screen.Show());

            Type(screen, "Concentration", "abc");
            Tap(screen, "(Analyze)");
            Tap(screen, "(Use as input)");
            // After an analysis that failed, Use as input puts 0 in the concentration.
            Assert.Contains("Concentration: 0", screen.Show());
        }

        [Fact]
        public void MenuOpensEachPageOnTheDetail()
        {
            var screen = Agreed();
            // Starting the text with "] " matches only a numbered line whose text begins with
            // About, here an item of the menu list. A button or label that merely contains the
            // word does not match.
            Tap(screen, "] About");
            Assert.StartsWith("== About the CalmeRo: the concentration converter ==", screen.Show());
            Assert.Contains("Acceptable input format", screen.Show());
            screen.Execute("back");
            Tap(screen, "] Agreement");
            Assert.StartsWith("== Agreement ==", screen.Show());
            Tap(screen, "(Agree)");
            Assert.StartsWith("== Convert ==", screen.Show());
            Tap(screen, "] Convert");
            Assert.StartsWith("== Convert ==", screen.Show());
            screen.Execute("back");
            // Back with no page left to pop leaves Convert shown.
            Assert.StartsWith("== Convert ==", screen.Show());
        }
    }
}
