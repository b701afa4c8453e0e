/*
 * Gathers static UI helpers for logical and visual tree searches, confining the cursor and
 * centring windows on the primary display, fitting a size to an aspect ratio, wiring a Popup to a
 * ToggleButton, template part lookup and synthetic keyboard input. The tree searches return the
 * first match and accept an optional predicate. Upward searches include the start element, while
 * downward ones test all direct children before recursing into each in order. SendText and
 * SendKeys first call EnsureKeyboardFocus, build key-down and key-up INPUT records through the two
 * GetKeyStateMessage overloads, and pass the whole list to one SendInput call.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using Components.UI.Config;
using Components.UI.FileBrowsers;
using Framework.UI;
using Framework.UI.Converters;
using Framework.UI.Graphics;
using FrameWork.Versions.CLR;

using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Modules2.Replay.WPF
{
    public static class UiUtils
    {
        //
        // Tree Functions
        //
        #region Tree Functions
        public static T GetLogicalParent<T>(DependencyObject current) where T : DependencyObject
        {
            return GetLogicalParent<T>(current, null);
        }
        /// <summary>
        /// Tests the start element itself first, then each logical ancestor. An element of type T
        /// that fails the predicate is passed over and the climb continues; the method returns null
        /// at the top of the tree.
        /// </summary>
        public static T GetLogicalParent<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            while (current != null)
            {
                if (current is T)
                {
                    if ((cond == null) || cond(current as T))
                        return current as T;
                }

                current = LogicalTreeHelper.GetParent(current);
            }

            return null;
        }

        public static T GetLogicalChild<T>(DependencyObject current) where T : DependencyObject
        {
            return GetLogicalChild<T>(current, null);
        }
        /// <summary>
        /// Tests all direct children before descending into any, then searches each child's subtree
        /// in order, and the first hit wins. Logical children that are not DependencyObjects, such
        /// as plain strings, become null in the recursive call and yield nothing.
        /// </summary>
        public static T GetLogicalChild<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            if (current == null)
                return null;

            foreach (var obj in LogicalTreeHelper.GetChildren(current))
            {
                if (obj is T)
                {
                    if ((cond == null) || cond(obj as T))
                        return (obj as T);
                }
            }

            foreach (var obj in LogicalTreeHelper.GetChildren(current))
            {
                T child = GetLogicalChild<T>(obj as DependencyObject, cond);

                if (child != null)
                    return child;
            }

            return null;
        }  

        public static T GetVisualParent<T>(DependencyObject current) where T : DependencyObject
        {
            return GetVisualParent<T>(current, null, null);
        }
        public static T GetVisualParent<T>(DependencyObject current, DependencyObject root) where T : DependencyObject
        {
            return GetVisualParent<T>(current, root, null);
        }
        /// <summary>
        /// Climbs from current, which is tested itself, toward root. Reaching root ends the search
        /// before root is tested, so it is never returned, and a null root climbs to the top. Any
        /// exception from VisualTreeHelper.GetParent, as for an element that is not a Visual, ends
        /// the search with null.
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject current, DependencyObject root, Predicate<T> cond) where T : DependencyObject
        {
            while (current != null)
            {
                if (current == root)
                    break;

                if (current is T)
                {
                    if ((cond == null) || cond(current as T))
                        return current as T;
                }

                try
                {
                    current = VisualTreeHelper.GetParent(current);
                }
                catch
                {
                    break;
                }
            }

            return null;
        }

        public static T GetVisualChild<T>(DependencyObject current) where T : DependencyObject
        {
            return GetVisualChild<T>(current, null);
        }
        /// <summary>
        /// Uses the same order as GetLogicalChild over the visual tree: direct children by index
        /// first, then a depth search into each child in index order.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            T child;

            if (current == null)
                return null;

            int childCount = VisualTreeHelper.GetChildrenCount(current);

            if (childCount == 0)
                return null;

            for (int index = 0; index < childCount; index++)
            {
                DependencyObject dobj = VisualTreeHelper.GetChild(current, index);

                if (dobj is T)
                {
                    if ((cond == null) || cond(dobj as T))
                        return dobj as T;
                }
            }

            for (int index = 0; index < childCount; index++)
            {
                DependencyObject dobj = VisualTreeHelper.GetChild(current, index);

                child = GetVisualChild<T>(dobj, cond);
                
                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Hit-tests point in the coordinates of reference. A hit on reference itself returns it
        /// when it is a T. Otherwise the climb from the hit element stops at reference, so
        /// reference is not returned on that path.
        /// </summary>
        public static T GetVisualParentFromPoint<T>(UIElement reference, Point point) where T : Visual
        {
            DependencyObject obj = reference.InputHitTest(point) as DependencyObject;

            if (obj == null)
                return null;
            if (reference == obj)
                return reference as T;

            return GetVisualParent<T>(obj, reference);
        }
        #endregion

        #region Single Monitor Clip
        /// <summary>
        /// When enabled, confines the Windows Forms cursor to the primary display's bounds; when
        /// disabled, lifts the clip with an empty rectangle. Nothing changes while the primary
        /// display is not attached.
        /// </summary>
        public static void ClipToPrimary(bool enabled)
        {
            if (!DisplayManager.PrimaryDisplay.IsAttached)
                return;

            bool devOnly = Access.Setting("dev_only") == "true";
            bool devMode = SessionHandler.GetSessionHandler().GetAttribute("dev_mode") == "on";
            Rectangle clip = Rectangle.Empty;

            // A dev_only setting of true or a session dev_mode attribute of on keeps the clip
            // empty even when enabled.
            if (enabled && !devOnly && !devMode)
                clip = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;

            System.Windows.Forms.Cursor.Clip = clip;
        }

        public static void CenterWindowOnPrimary(Window window)
        {
            if (!DisplayManager.PrimaryDisplay.IsAttached)
                return;

            if ((window.Owner == null) || (window.Owner.WindowStyle == WindowStyle.None))
            {
                var primaryBounds = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Uses the window's Width and Height, so they must hold numbers here. With primary
                // bounds at 0,0 of 1920 by 1080 and an 800 by 600 window, Top is 540 - 300 = 240
                // and Left is 960 - 400 = 560.
                window.Top = primaryBounds.Top + primaryBounds.Height / 2 - window.Height / 2;
                window.Left = primaryBounds.Left + primaryBounds.Width / 2 - window.Width / 2;
            }
            else
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Shrinks one side of size so that width over height equals the aspect ratio; neither side
        /// ever grows. The ratio comes from SwitcherProperties when set and positive, otherwise
        /// 16:9, and is 1 when constraintToSquare is true. At 16:9, 1000 by 1000 becomes 1000 by
        /// 562.5, and 1920 by 500 becomes about 888.9 by 500.
        /// </summary>
        public static Size ConstraintSize(System.Windows.Size size, bool constraintToSquare)
        {
            double aspect = SwitcherProperties.PropertiesSet ? SwitcherProperties.AspectRatioDouble : 0;
            if (aspect <= 0) aspect = 16.0 / 9.0;
            if (constraintToSquare) aspect = 1.0;

            var newSize = new Size(size.Width, size.Height);
            if (newSize.Height > newSize.Width / aspect)
            {
                newSize.Width = newSize.Width;
                newSize.Height = newSize.Width / aspect;
            }
            else if (newSize.Width > newSize.Height * aspect)
            {
                newSize.Height = newSize.Height;
                newSize.Width = newSize.Height * aspect;
            }
            return newSize;
        }
        #endregion

        #region Popup Helpers

        /// <summary>
        /// Helper to close the popup that contains an element.
        /// </summary>
        public static void CloseParentPopup<T>(T element) where T : DependencyObject
        {
            if (element == null) return;

            // The search starts at element itself, so passing a Popup closes that Popup.
            Popup popup = GetLogicalParent<Popup>(element);

            if (popup == null)
                return;

            popup.IsOpen = false;
        }

        /// <summary>
        /// Helper to bind a popup to a popup toggle.
        /// </summary>
        public static void BindPopupToToggleButton(ToggleButton button, Popup popup)
        {
            if (button == null || popup == null) return;

            // Bind the popup is with a toggle button, and if not specified, by placement target.
            if (popup.PlacementTarget == null)
                popup.PlacementTarget = button;

            Binding binding = BindingOperations.GetBinding(popup, Popup.IsOpenProperty);

            if (binding == null || binding.Source != button)
            {
                binding = new Binding("IsChecked")
                {
                    Source = button,
                    Mode = BindingMode.TwoWay
                };
                popup.SetBinding(Popup.IsOpenProperty, binding);
            }

            // Bind the toggle, so it isn't toggleable when the popup is open.
            binding = BindingOperations.GetBinding(button, UIElement.IsHitTestVisibleProperty);

            if (binding == null || binding.Source != popup)
            {
                binding = new Binding("IsOpen")
                {
                    Source = popup,
                    Mode = BindingMode.OneWay,
                    Converter = new InvertedBoolConverter()
                };
                button.SetBinding(UIElement.IsHitTestVisibleProperty, binding);
            }
        }

        /// <summary>
        /// Clears only bindings whose source is this pair and leaves bindings to other sources in
        /// place. PlacementTarget, however, is reset to null whatever it held, including a target
        /// not set by BindPopupToToggleButton.
        /// </summary>
        public static void UnbindPopupToToggleButton(ToggleButton button, Popup popup)
        {
            if (button == null || popup == null) return;

            Binding binding = BindingOperations.GetBinding(button, UIElement.IsHitTestVisibleProperty);

            if (binding != null && binding.Source == popup)
                BindingOperations.ClearBinding(button, UIElement.IsHitTestVisibleProperty);

            binding = BindingOperations.GetBinding(popup, Popup.IsOpenProperty);

            if (binding != null && binding.Source == button)
                BindingOperations.ClearBinding(popup, Popup.IsOpenProperty);

            popup.PlacementTarget = null;
        }

        /// <summary>
        /// Helper to prevent a button from un-toggling when bound to an open popup.
        /// </summary>
        public static void CancelBoundUntoggle(ToggleButton button)
        {
            if (button == null) return;

            BindingExpression expression = button.GetBindingExpression(ToggleButton.IsCheckedProperty);

            if (expression == null)
                return;

            // Pushes the bound source value back into IsChecked, undoing a click that changed the
            // button's own state; a button without an IsChecked binding is left alone.
            expression.UpdateTarget();
        }
        #endregion

        #region Template Helpers
        /// <summary>
        /// Looks up name in the control's applied template; returns null when there is no template,
        /// no element of that name, or an element that is not a T.
        /// </summary>
        public static T GetTemplateChild<T>(Control control, string name) where T : class
        {
            if (control.Template == null)
                return null;

            return control.Template.FindName(name, control) as T;
        }
        #endregion

        #region Input Helpers
        /// <summary>
        /// When no window reports IsActive, activates the last visible window in
        /// Application.Current.Windows, scanning from the end; a window that throws is skipped and
        /// the next one is tried. The result only says whether some element holds keyboard focus
        /// afterwards, not that activation worked.
        /// </summary>
        public static bool EnsureKeyboardFocus()
        {
            if (Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive) == null)
            {
                for (int i = Application.Current.Windows.Count; i > 0; i--)
                {
                    try
                    {
                        if (Application.Current.Windows[i - 1].IsVisible)
                        {
                            Application.Current.Windows[i - 1].Activate();
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return Keyboard.FocusedElement != null;
        }

        #region [ Low-Level Raw Input Methods ]
        /// <summary>
        /// Virtual keys that are sent with the extended-key flag.
        /// </summary>
        private static readonly NativeMethods.VK[] ExtendedKeys = { NativeMethods.VK.RMENU, NativeMethods.VK.RCONTROL, NativeMethods.VK.INSERT, NativeMethods.VK.DELETE, NativeMethods.VK.HOME, NativeMethods.VK.END, NativeMethods.VK.PRIOR, NativeMethods.VK.NEXT, NativeMethods.VK.LEFT, NativeMethods.VK.UP, NativeMethods.VK.RIGHT, NativeMethods.VK.DOWN, NativeMethods.VK.NUMLOCK, NativeMethods.VK.CANCEL, NativeMethods.VK.PRINT, NativeMethods.VK.DIVIDE };

        /// <summary>
        /// Each character becomes a Unicode key-down then key-up pair, so "ab" sends four records
        /// in order; an empty string sends nothing. Characters are sent as single UTF-16 units.
        /// </summary>
        public static void SendText(string text)
        {
            if (text.Length == 0)
                return;

            EnsureKeyboardFocus();

            var inputs = new System.Collections.Generic.List<NativeMethods.INPUT>();
            foreach (char ch in text)
            {
                inputs.Add(GetKeyStateMessage(ch, true));
                inputs.Add(GetKeyStateMessage(ch, false));
            }

            NativeMethods.SendInput(inputs);
        }

        public static void SendKeys(params Key[] keys)
        {
            SendKeys(ModifierKeys.None, keys);
        }

        /// <summary>
        /// Presses only the requested modifiers that Keyboard.Modifiers does not already report as
        /// held, and releases just those afterwards, so a modifier the user holds stays down. For
        /// Ctrl+S with nothing held, the batch is Control down, S down, S up, Control up. With
        /// Control already held, it is S down, S up.
        /// </summary>
        public static void SendKeys(ModifierKeys modifiers, params Key[] keys)
        {
            if (keys.Length == 0)
                return;

            EnsureKeyboardFocus();

            bool shifted = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            bool alted = (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
            bool controlled = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;

            var inputs = new System.Collections.Generic.List<NativeMethods.INPUT>();

            if (modifiers != ModifierKeys.None)
            {
                if (!shifted && (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) inputs.Add(GetKeyStateMessage(NativeMethods.VK.SHIFT, true));
                if (!alted && (modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) inputs.Add(GetKeyStateMessage(NativeMethods.VK.MENU, true));
                if (!controlled && (modifiers & ModifierKeys.Control) == ModifierKeys.Control) inputs.Add(GetKeyStateMessage(NativeMethods.VK.CONTROL, true));
            }

            // Each WPF Key is turned into its Win32 virtual-key code and sent as a down and up
            // pair, in the order given.
            foreach (NativeMethods.VK key in keys.Select(k => (NativeMethods.VK)KeyInterop.VirtualKeyFromKey(k)))
            {
                inputs.Add(GetKeyStateMessage(key, true));
                inputs.Add(GetKeyStateMessage(key, false));
            }

            if (modifiers != ModifierKeys.None)
            {
                if (!shifted && (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) inputs.Add(GetKeyStateMessage(NativeMethods.VK.SHIFT, false));
                if (!alted && (modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) inputs.Add(GetKeyStateMessage(NativeMethods.VK.MENU, false));
                if (!controlled && (modifiers & ModifierKeys.Control) == ModifierKeys.Control) inputs.Add(GetKeyStateMessage(NativeMethods.VK.CONTROL, false));
            }

            NativeMethods.SendInput(inputs);
        }

        /// <summary>
        /// Builds a virtual-key record and adds the key-up flag for releases. wScan is zero here,
        /// so only membership in ExtendedKeys sets the extended flag.
        /// </summary>
        private static NativeMethods.INPUT GetKeyStateMessage(NativeMethods.VK vk, bool isDown)
        {
            NativeMethods.INPUT input = new NativeMethods.INPUT();
            input.type = (UInt32)NativeMethods.IType.INPUT_KEYBOARD;
            input.data.ki = new NativeMethods.KEYBDINPUT();
            input.data.ki.wVk = (UInt16)vk;
            input.data.ki.wScan = 0;
            input.data.ki.dwFlags = 0;
            input.data.ki.time = 0;
            input.data.ki.dwExtraInfo = IntPtr.Zero;

            if (!isDown)
                input.data.ki.dwFlags |= (UInt32)NativeMethods.KEYEVENTF.KEYUP;

            if ((input.data.ki.wScan & 0xFF00) == 0xE000 || ExtendedKeys.Contains(vk))
                input.data.ki.dwFlags |= (UInt32)NativeMethods.KEYEVENTF.EXTENDEDKEY;

            return input;
        }

        /// <summary>
        /// Builds a Unicode record: wVk is zero and the character goes in wScan. Characters from
        /// U+E000 to U+E0FF also match the scan-code test and get the extended flag.
        /// </summary>
        private static NativeMethods.INPUT GetKeyStateMessage(Char ch, bool isDown)
        {
            NativeMethods.INPUT input = new NativeMethods.INPUT();
            input.type = (UInt32)NativeMethods.IType.INPUT_KEYBOARD;
            input.data.ki = new NativeMethods.KEYBDINPUT();
            input.data.ki.wVk = 0;
            input.data.ki.wScan = ch;
            input.data.ki.dwFlags = (UInt32)NativeMethods.KEYEVENTF.UNICODE;
            input.data.ki.time = 0;
            input.data.ki.dwExtraInfo = IntPtr.Zero;

            if (!isDown)
                input.data.ki.dwFlags |= (UInt32)NativeMethods.KEYEVENTF.KEYUP;

            if ((input.data.ki.wScan & 0xFF00) == 0xE000)
                input.data.ki.dwFlags |= (UInt32)NativeMethods.KEYEVENTF.EXTENDEDKEY;

            return input;
        }
        #endregion
        #endregion
    }
}
