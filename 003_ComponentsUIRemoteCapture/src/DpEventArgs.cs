/*
 * Event arguments that carry a single WPF DependencyProperty, set through the constructor.
 */
using System.Windows;

namespace Components.UI.RemoteCapture
{
    public class DpEventArgs : System.EventArgs
    {
        public DependencyProperty Property;
        public DpEventArgs(DependencyProperty dp)
        {
            Property = dp;
        }
    }
}
