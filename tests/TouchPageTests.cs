/*
 * Runs the Example program's entry point with scripted standard input and a list of addresses,
 * then checks the text it prints for the page's message, navigation, drawn lines and visibilities.
 * Run points Console at string buffers before the call, so every input line comes from the test,
 * including the first one, which answers the message box.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Touch.Tests
{
    // Each test runs the example, as a user would, with its input and addresses.
    public class TouchPageTests
    {
        const String Page = "/Touch;component/TouchPage.xaml";
        const String Sequence = Page + "?context=CareTestSequence";

        static String Run(String input, params String[] addresses)
        {
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Assembly.Load("Example").EntryPoint.Invoke(null, new Object[] { addresses });
            return output.ToString();
        }

        [Fact]
        public void OpenShowsTheMessageThenTheCanvasAndDoneInTheSequenceOnly()
        {
            var output = Run("OK\n", Sequence);
            Assert.Contains("Draw something to white screen.Please press back button, when you are ready.", output);
            Assert.Contains("LayoutRoot Visible\ndoneButton Visible", output);
            // Only the exact context CareTestSequence shows the done button; the lower-case one
            // leaves it collapsed.
            Assert.Contains("LayoutRoot Visible\ndoneButton Collapsed", Run("no\n", Page + "?context=caretestsequence"));
        }

        [Fact]
        public void OpenBehindAPageLeavesOnlyWhenDismissedWithoutOK()
        {
            Assert.Contains("LayoutRoot Visible\ndoneButton Visible", Run("OK\n", "/Main.xaml", Sequence));
            Assert.Contains("ready.\nGoBack /Main.xaml\nLayoutRoot Collapsed", Run("no\n", "/Main.xaml", Sequence));
        }

        [Fact]
        public void DrawLeavesJoinedSegmentsWhileTheFingerIsDownOnTheCanvas()
        {
            // Traced: move 1 1 comes before any down and draws nothing; from down 5 5, each move
            // joins the last point to the new one; after up, and after leave, moves draw nothing.
            var output = Run("OK\nmove 1 1\ndown 5 5\nmove 10 10\nmove 20 15\nup\nmove 30 30\ndown 40 40\nleave\nmove 50 50\n", Page);
            var black = " thickness 3 Color { A = 255, R = 0, G = 0, B = 0 }\n";
            Assert.Contains("Draw something to white screen.Please press back button, when you are ready.\n"
                + "Line (10,10)-(5,5)" + black + "Line (20,15)-(10,10)" + black + "LayoutRoot", output);
        }

        [Fact]
        public void DoneGoesToPassFailInTheSequenceAndStaysHiddenElsewhere()
        {
            var output = Run("OK\ndown 5 5\nup\ndone\n", Sequence);
            Assert.Contains("Navigate /CareTestSequence;component/PassFailPage.xaml?id=Touch Test\nLayoutRoot", output);
            Assert.Contains("doneButton Collapsed", Run("OK\ndown 5 5\nup\n", Page));
        }

        [Fact]
        public void EveryBackKeySetsTestSequenceBackAndGoesBack()
        {
            // The first back returns to /Main.xaml; the second finds the journal empty and goes
            // nowhere.
            var output = Run("OK\nback\nback\n", "/Main.xaml", Sequence);
            Assert.Contains("GoBack /Main.xaml", output);
            Assert.Contains("TestSequenceBack True", output);
        }
    }
}
