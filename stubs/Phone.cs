// A plain stand-in for the Windows Phone (Silverlight) runtime, not the real one: just enough of
// its page, elements, navigation and input for TouchPage to load its XAML and run. It draws nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxResult { None, OK }
    public record struct Point(Double X, Double Y);
    public class RoutedEventArgs { }

    public class UIElement
    {
        internal readonly Dictionary<String, Action<RoutedEventArgs>> handlers = new();
        internal readonly Dictionary<String, UIElement> names = new();
        public Visibility Visibility { get; set; }

        public Object FindName(String name) => names.GetValueOrDefault(name);

        // Delivers an input, such as "MouseMove" or "Click", to its handler.
        public void Raise(String name, RoutedEventArgs e) => handlers.GetValueOrDefault(name)?.Invoke(e);
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and reads one line from standard input, giving OK only for the line "OK"
        /// and None for anything else, whereas the phone shows a dialog with an OK button.
        /// </summary>
        public static MessageBoxResult Show(String text)
        {
            Console.WriteLine(text);
            return Console.ReadLine() == "OK" ? MessageBoxResult.OK : MessageBoxResult.None;
        }
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public Dictionary<Object, Object> Resources { get; } = new();

        public Application()
        {
            Current = this;
        }

        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            var parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            return new StreamResourceInfo(Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]));
        }

        public static void LoadComponent(Object component, Uri resourceLocator)
        {
            var page = (UIElement)component;
            Load(page, XElement.Load(GetResourceStream(resourceLocator).Stream), page);
        }

        // Makes the element's children, and joins its names and handlers to the page.
        static void Load(UIElement page, XElement xaml, UIElement element)
        {
            foreach (var attribute in xaml.Attributes())
            {
                var handler = page.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic);
                if (attribute.Name.LocalName == "Name")
                    page.names[attribute.Value] = element;
                else if (attribute.Name.LocalName == "Visibility")
                    element.Visibility = Enum.Parse<Visibility>(attribute.Value);
                else if (handler != null)
                    element.handlers[attribute.Name.LocalName] = e => handler.Invoke(page, new Object[] { element, e });
            }
            // Property elements, whose names hold a dot, are skipped, and attributes other than a
            // name, a visibility or a handler are dropped, whereas the phone's XAML loader applies
            // them all.
            foreach (var child in xaml.Elements().Where(x => !x.Name.LocalName.Contains('.')))
            {
                var made = (UIElement)Activator.CreateInstance(typeof(Grid).Assembly.GetType("System.Windows.Controls." + child.Name.LocalName));
                (element as Panel)?.Children.Add(made);
                Load(page, child, made);
            }
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo(Stream stream)
    {
        public Stream Stream => stream;
    }
}

namespace System.Windows.Controls
{
    public class Panel : UIElement
    {
        public List<UIElement> Children { get; } = new();
    }

    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class Button : Primitives.ButtonBase { }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : UIElement { }
}

namespace System.Windows.Input
{
    public class MouseEventArgs(Point position) : RoutedEventArgs
    {
        /// <summary>
        /// The point is returned as given and relativeTo is ignored, whereas the phone gives the
        /// position relative to that element.
        /// </summary>
        public Point GetPosition(UIElement relativeTo) => position;
    }

    public class MouseButtonEventArgs(Point position) : MouseEventArgs(position);
}

namespace System.Windows.Media
{
    public record struct Color(Byte A, Byte R, Byte G, Byte B);

    public static class Colors
    {
        public static Color Black => new(255, 0, 0, 0);
    }

    public class SolidColorBrush(Color color)
    {
        public Color Color => color;
    }
}

namespace System.Windows.Shapes
{
    public class Line : UIElement
    {
        public Double X1, Y1, X2, Y2, StrokeThickness;
        public Media.SolidColorBrush Stroke;
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs { }

    public class NavigationContext(IDictionary<String, String> queryString)
    {
        public IDictionary<String, String> QueryString => queryString;
    }

    // The phone's journal: it writes each address down and goes back through them.
    public class NavigationService
    {
        readonly Stack<Uri> journal = new();
        Uri current;

        public Boolean CanGoBack => journal.Count > 0;

        /// <summary>
        /// Navigation happens at once and is printed, whereas the phone's service navigates
        /// asynchronously and returns a Boolean.
        /// </summary>
        public void Navigate(Uri source)
        {
            Console.WriteLine("Navigate " + source);
            if (current != null)
                journal.Push(current);
            current = source;
        }

        public void GoBack()
        {
            current = journal.Pop();
            Console.WriteLine("GoBack " + current);
        }

        // Opens the page at the address, hands it this service and the address's query, then loads it.
        public void Open(Microsoft.Phone.Controls.PhoneApplicationPage page, Uri source)
        {
            Navigate(source);
            var query = source.OriginalString.Split('?').Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('='));
            page.NavigationService = this;
            page.NavigationContext = new NavigationContext(query.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1])));
            page.OnNavigatedTo(new NavigationEventArgs());
            page.Raise("Loaded", new RoutedEventArgs());
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UIElement
    {
        public NavigationService NavigationService { get; set; }
        public NavigationContext NavigationContext { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }

        public void PressBackKey()
        {
            var e = new CancelEventArgs();
            OnBackKeyPress(e);
            if (!e.Cancel && NavigationService.CanGoBack)
                NavigationService.GoBack();
        }
    }
}
