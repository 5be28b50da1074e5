/*
 * A Windows Phone page where the user draws freehand black lines on a canvas by dragging. When it
 * is opened with a "context" query value of "CareTestSequence", it also shows a Done button that
 * navigates to a pass/fail page for the touch test. The three mouse handlers share a pressed flag
 * and the last point: button-down records the start, each move adds a segment, and button-up or
 * leaving the canvas ends the stroke. On load a message box prompts the user, and the back key
 * stores a "TestSequenceBack" flag in the application resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Windows.Input;

namespace Touch
{
    public partial class TouchPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set on button-down and cleared on button-up or leave; moves are ignored while it is
        /// false, so separate strokes are never joined.
        /// </summary>
        Boolean bLeftMouseBtnDown = false;
        Point curPoint;
        /// <summary>
        /// End of the previous segment. Each new Line runs from curPoint back to this point, then
        /// this point catches up, so a drag through A, B, C yields segments A–B and B–C.
        /// </summary>
        Point oldPoint;

        public TouchPage()
        {
            InitializeComponent();
        }

        #region MouseCode
        private void mainCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bLeftMouseBtnDown = true;
            curPoint = e.GetPosition(mainCanvas);
            oldPoint = curPoint;
        }

        private void mainCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bLeftMouseBtnDown = false;

            // In the sequence, the Done button is revealed after the first finished stroke if it
            // is still hidden.
            if (GetRunContext() == "CareTestSequence")
            {
                if (doneButton.Visibility == Visibility.Collapsed)
                {
                    doneButton.Visibility = Visibility.Visible;
                }
            }
        }

        private void mainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (bLeftMouseBtnDown == true)
            {
                curPoint = e.GetPosition(mainCanvas);

                Line aLine = new Line() {  
                    X1 = curPoint.X, Y1 = curPoint.Y,  
                    X2 = oldPoint.X, Y2 = oldPoint.Y  
                };  
  
                aLine.Stroke = new SolidColorBrush(Colors.Black);  
                aLine.StrokeThickness = 3; 
  
                mainCanvas.Children.Add(aLine);
                oldPoint = curPoint;
            }
        }

        /// <summary>
        /// Leaving the canvas ends the stroke like a button release, so coming back with the button
        /// still held draws no line across the gap.
        /// </summary>
        private void mainCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            bLeftMouseBtnDown = false;
            if (GetRunContext() == "CareTestSequence")
            {
                if (doneButton.Visibility == Visibility.Collapsed)
                {
                    doneButton.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            // Empty unless the run context is the test sequence, in which case it navigates to the
            // pass/fail page; otherwise it goes back to the previous page when there is one.
            String qs = GetExitNavString();
            if (qs.Length > 0)
            {
                NavigationService.Navigate(new Uri(qs, UriKind.Relative));
            }
            else if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            // Remove comes before Add because Add throws on an existing key; this leaves exactly
            // one entry, set to true.
            Application.Current.Resources.Remove("TestSequenceBack");
            Application.Current.Resources.Add("TestSequenceBack", true);
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }
        
        private string GetExitNavString()
        {
            String returnString = "";
            String exitKey = GetRunContext();
            if (exitKey == "CareTestSequence")
            {
                returnString = "/CareTestSequence;component/PassFailPage.xaml?id=Touch Test";
            }
            return returnString;
        }

        private String GetRunContext()
        {
            // Returns "" when the query has no "context" key, so every context check is false
            // outside the sequence.
            String context = "";
            if (NavigationContext.QueryString.ContainsKey("context"))
                context = NavigationContext.QueryString["context"];
            return context;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Draw something to white screen.Please press back button, when you are ready.");

            // When the message box is dismissed without OK and there is a page to go back to, the
            // page leaves at once. Otherwise, or when GoBack throws, the layout appears, and in the
            // sequence the Done button too.
            if (result != MessageBoxResult.OK && NavigationService.CanGoBack == true)
            {
                try
                {
                    NavigationService.GoBack();
                    return;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }

            // Reached when OK was pressed, when there was no back history, or when GoBack threw.
            LayoutRoot.Visibility = Visibility.Visible;
            if (GetRunContext() == "CareTestSequence")
            {
                doneButton.Visibility = Visibility.Visible;
            }
        }
    }
}
