// Plays the phone: goes to the addresses given, opens TouchPage at the last one, and hands it the
// user's input from standard input, one line each (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;

// Creating the application sets Application.Current, whose Resources the last output line reads,
// so it has to come before anything else.
new Application();
var navigation = new NavigationService();
// Every address but the last is navigated to first, so that it stands in the journal behind the
// page for the back key to return to.
foreach (var address in args.SkipLast(1))
{
    navigation.Navigate(new Uri(address, UriKind.Relative));
}
var page = new Touch.TouchPage();
navigation.Open(page, new Uri(args.Last(), UriKind.Relative));
var canvas = (Canvas)page.FindName("mainCanvas");
String line;
while ((line = Console.ReadLine()) != null)
{
    var word = line.Split(' ');
    // Only a line of three words carries a point; a line such as "up" or "done" gets (0,0).
    var at = word.Length == 3 ? new Point(Double.Parse(word[1]), Double.Parse(word[2])) : new Point();
    switch (word[0])
    {
        case "down": canvas.Raise("MouseLeftButtonDown", new MouseButtonEventArgs(at)); break;
        case "move": canvas.Raise("MouseMove", new MouseEventArgs(at)); break;
        case "up": canvas.Raise("MouseLeftButtonUp", new MouseButtonEventArgs(at)); break;
        case "leave": canvas.Raise("MouseLeave", new MouseEventArgs(at)); break;
        case "done": ((UIElement)page.FindName("doneButton")).Raise("Click", new RoutedEventArgs()); break;
        case "back": page.PressBackKey(); break;
    }
}
// Once input ends, each child of the canvas is printed as a segment with its thickness and stroke
// colour.
foreach (Line l in canvas.Children)
{
    Console.WriteLine($"Line ({l.X1},{l.Y1})-({l.X2},{l.Y2}) thickness {l.StrokeThickness} {l.Stroke.Color}");
}
foreach (var name in new[] { "LayoutRoot", "doneButton" })
{
    Console.WriteLine($"{name} {((UIElement)page.FindName(name)).Visibility}");
}
Console.WriteLine("TestSequenceBack " + Application.Current.Resources.GetValueOrDefault("TestSequenceBack", false));
