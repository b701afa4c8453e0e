/*
 * Keeps one FrameworkElement in a static field that any code can set and read back; nothing here
 * captures the mouse.
 */
using System.Windows;

namespace Components.UI.Controls
{
    public class MouseCaptureHandler
    {
        static FrameworkElement m_CapturedElement;

        static MouseCaptureHandler()
        {
        }

        public static void SetCapturedElement(FrameworkElement el)
        {
            m_CapturedElement = el;
        }

        public static FrameworkElement GetCapturedElement()
        {
            return m_CapturedElement;
        }

    }
}
