/*
 * Static helpers for a WPF UI: they search the logical and visual trees up or down for the first
 * element of a type that passes an optional predicate, hit-test a point to find an enclosing
 * visual, center a window, fit a size to an aspect ratio, pair a popup with a toggle button, and
 * add or remove a Windows network share by running net.exe and Icacls.exe. CloseParentPopup builds
 * on GetLogicalParent, and GetVisualParentFromPoint builds on GetVisualParent with the reference
 * as a stop root. SharePath does its work on a thread pool task and returns before the share
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Framework.UI.Converters;
using FrameWork.Win32Utilities;
using Framework.UI.Graphics;
using System.IO;
using Components.UI.Config;

namespace Components.UI.RemoteCapture
{
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public static class UiUtils
    {
        public static T GetLogicalParent<T>(DependencyObject current) where T : DependencyObject
        {
            return GetLogicalParent<T>(current, null);
        }
        /// <summary>
        /// Tests current itself before climbing, so an element of type T can return itself. It
        /// follows LogicalTreeHelper.GetParent until a match is found or the chain ends, which
        /// returns null.
        /// </summary>
        public static T GetLogicalParent<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            while (current != null)
            {
                if (current is T)
                {
                    if (cond == null || cond(current as T))
                        return current as T;
                }
                current = LogicalTreeHelper.GetParent(current);
            }
            return default(T);
        }

        public static T GetLogicalChild<T>(DependencyObject current) where T : DependencyObject
        {
            return GetLogicalChild<T>(current, null);
        }
        /// <summary>
        /// current itself is never tested. All direct children are checked before any grandchild,
        /// and each child's subtree is then searched in order, with the same rule at every level.
        /// GetChildren can yield non-DependencyObject items such as strings; the cast turns them
        /// into null, and the recursive call returns null at its first check.
        /// </summary>
        public static T GetLogicalChild<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            if (current == null)
            {
                return null;
            }
            foreach (var child in LogicalTreeHelper.GetChildren(current))
            {
                if (child is T)
                {
                    if (cond == null || cond(child as T))
                        return (child as T);
                }
            }
            foreach (var child in LogicalTreeHelper.GetChildren(current))
            {
                T childResult = GetLogicalChild<T>(child as DependencyObject, cond);
                if (childResult != null)
                    return childResult;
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
        /// When the walk reaches root it stops without testing it, so root and its ancestors are
        /// never returned. A null root matches no node, so the walk runs to the top of the tree.
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject current, DependencyObject root, Predicate<T> cond) where T : DependencyObject
        {
            while (current != null)
            {
                if (current == root)
                    break;
                if (current is T)
                {
                    if (cond == null || cond(current as T))
                        return current as T;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            return default(T);
        }
        public static T GetVisualChild<T>(DependencyObject current) where T : DependencyObject
        {
            return GetVisualChild<T>(current, null);
        }
        public static T GetVisualChild<T>(DependencyObject current, Predicate<T> cond) where T : DependencyObject
        {
            if (current == null)
            {
                return null;
            }
            int childrenCount = VisualTreeHelper.GetChildrenCount(current);
            // A leaf returns null here, the same result the loops would give.
            if (childrenCount == 0)
            {
                return default(T);
            }
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(current, i);
                if (child is T)
                {
                    if (cond == null || cond(child as T))
                        return (child as T);
                }
            }
            for (int i = 0; i < childrenCount; i++)
            {
                T childResult = GetVisualChild<T>(VisualTreeHelper.GetChild(current, i), cond);
                if (childResult != null)
                    return childResult;
            }
            return null;
        }

        /// <summary>
        /// HitTest returns the topmost visual under point, in the coordinate space of reference.
        /// </summary>
        public static T GetVisualParentFromPoint<T>(Visual reference, Point point) where T : Visual
        {
            HitTestResult hit = VisualTreeHelper.HitTest(reference, point);
            if (hit == null || hit.VisualHit == null)
            {
                // this happens *constantly* in design mode due to weirdness with the adorner layer...
                return null;
            }
            // If reference itself was hit, it is returned only when it is a T; otherwise the
            // result is null.
            if (reference == hit.VisualHit)
                return reference as T;
            // Passing reference as root keeps the result inside the reference's subtree.
            return GetVisualParent<T>(hit.VisualHit, reference);
        }

        /// <summary>
        /// Unlike GetVisualChild, this lazily yields every match rather than the first. Order is
        /// depth-first pre-order: each child comes before its own descendants. The child count is
        /// read again on each loop pass.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        } 
        
        
        public static void CenterWindowOnPrimary(System.Windows.Window window)
        {
            // Leaves the window's placement unchanged when the primary display is not attached.
            if (!DisplayManager.PrimaryDisplay.IsAttached) return;

            if (window.Owner != null && window.Owner.WindowStyle != WindowStyle.None)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // Centers within the primary display bounds using the window's Width and Height,
                // which need set values. Example: bounds 0,0 1920x1080 and a window of 800x600
                // give Top = 540 - 300 = 240 and Left = 960 - 400 = 560. The bounds halves use
                // integer division.
                System.Drawing.Rectangle dispBounds = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Bounds;
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                window.Top = (double)dispBounds.Top + (dispBounds.Height / 2) - (window.Height / 2);
                window.Left = (double)dispBounds.Left + (dispBounds.Width / 2) - (window.Width / 2); 
            }
        }

        /// <summary>
        /// Returns the largest size with the target aspect ratio that fits inside size. A ratio
        /// that is not positive falls back to 16:9, and constraintToSquare forces 1. Example at
        /// 16:9: 1000x1000 is too tall, so the height becomes 1000 / 1.777 = 562.5; 2000x900 is too
        /// wide, so the width becomes 900 * 1.777 = 1600. A size that already matches is returned
        /// unchanged.
        /// </summary>
        public static Size ConstraintSize(Size size, bool constraintToSquare)
        {
            double aspectRatio = SwitcherProperties.AspectRatioDouble;
            if (aspectRatio <= 0) aspectRatio = ((double)16)/9;
            if (constraintToSquare) aspectRatio = 1;
            Size constrainedSize = size;
            if (constrainedSize.Height > (constrainedSize.Width / aspectRatio))
            {
                constrainedSize.Width = constrainedSize.Width;
                constrainedSize.Height = (constrainedSize.Width / aspectRatio);
            }
            // width is bigger than available space
            else if (constrainedSize.Width > (constrainedSize.Height * aspectRatio))
            {
                constrainedSize.Height = (constrainedSize.Height);
                constrainedSize.Width = (constrainedSize.Height) * aspectRatio;
            }
            return constrainedSize;
        }

        public static void CloseParentPopup<T>(T element) where T : DependencyObject
        {
            if (element == null)
                return;
            // Searches the logical tree, so an element that is itself a Popup closes itself.
            Popup existingPopup = UiUtils.GetLogicalParent<Popup>(element);
            if (existingPopup == null)
                return;
            existingPopup.IsOpen = false;
        }

        public static void BindPopupToToggleButton(ToggleButton button, Popup popup)
        {
            if (button == null || popup == null) return;
            // Sets PlacementTarget only when it is empty, which keeps a target assigned elsewhere.
            if (popup.PlacementTarget == null)
                popup.PlacementTarget = button;
            Binding binding = BindingOperations.GetBinding(popup, Popup.IsOpenProperty);
            // Each binding is replaced only when it is missing or has another source, so repeated
            // calls for the same pair change nothing. The two-way binding opens the popup when the
            // button is checked, and unchecks the button when the popup closes by other means.
            if (binding == null || binding.Source != button)
            {
                binding = new Binding("IsChecked");
                binding.Source = button;
                binding.Mode = BindingMode.TwoWay;
                popup.SetBinding(Popup.IsOpenProperty, binding);
            }
            binding = BindingOperations.GetBinding(button, ToggleButton.IsHitTestVisibleProperty);
            if (binding == null || binding.Source != popup)
            {
                binding = new Binding("IsOpen");
                binding.Source = popup;
                binding.Mode = BindingMode.OneWay;
                // The button's hit testing follows the popup's IsOpen through NegationConverter.
                binding.Converter = new NegationConverter();
                button.SetBinding(ToggleButton.IsHitTestVisibleProperty, binding);
            }
        }

        public static void UnbindPopupToToggleButton(ToggleButton button, Popup popup)
        {
            if (button == null || popup == null) return;
            // Clears only bindings whose source is this button or popup, so bindings made by other
            // code stay in place.
            Binding binding = BindingOperations.GetBinding(button, ToggleButton.IsHitTestVisibleProperty);
            if (binding != null && binding.Source == popup)
            {
                BindingOperations.ClearBinding(button, ToggleButton.IsHitTestVisibleProperty);
            }
            binding = BindingOperations.GetBinding(popup, Popup.IsOpenProperty);
            if (binding != null && binding.Source == button)
            {
                BindingOperations.ClearBinding(popup, Popup.IsOpenProperty);
            }
            // Cleared whether or not Bind set it, including a target that was there before Bind
            // ran.
            popup.PlacementTarget = null;
        }

        public static void SharePath(string Path, string shareName)
        {
            if (String.IsNullOrEmpty(Path) || String.IsNullOrEmpty(shareName)) return;
            // Both values are placed inside double-quoted command-line arguments, so a double
            // quote in either one stops the call.
            if (Path.IndexOf('"') >= 0 || shareName.IndexOf('"') >= 0) return;

            System.Threading.Tasks.Task.Run(() =>
                {
                    // GetFullPath resolves a relative path against the process's current
                    // directory.
                    string QualifiedPath = System.IO.Path.GetFullPath(Path);
                    //Create directory
                    try
                    {
                        if (!Directory.Exists(QualifiedPath))
                        {
                            Directory.CreateDirectory(QualifiedPath);

                        }
                    }
                    catch (Exception ex)
                    {
                        // The task logs the failure and ends here, and no share is attempted.
                        Utilities.FrameworkDebugOutput(String.Format("Failed to share {0} at {1} due to exception: {2}", shareName, Path, ex.Message), "SHARE");
                        return;
                    }

                    //Create share cmdLine
                    System.Diagnostics.Process shareProc = new System.Diagnostics.Process();
                    shareProc.StartInfo.FileName = "net.exe";
                    // The share covers GetDirectoryName of the full path, not the path itself.
                    // Example: "C:\Captures\Clip" shares "C:\Captures", while "C:\Captures\Clip\"
                    // with a trailing separator shares "C:\Captures\Clip".
                    String arguments = String.Format("share \"{0}\"=\"{1}\" /Grant:Everyone,Change /unlimited",
                        shareName,
                        System.IO.Path.GetDirectoryName(QualifiedPath));
                    shareProc.StartInfo.Arguments = arguments;
                    shareProc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    shareProc.Start();
                    // Waits up to one second so the share normally exists before the permissions
                    // are changed. The next step runs whatever the exit code, and also after a
                    // timeout.
                    shareProc.WaitForExit(1000);
                    // Everyone = everyone can acces share
                    // CI = container INHERIT - directories below share should inherit permissions
                    // OI = object INHERIT - files within the share should inherit permissions
                    // C = Continue = skip if file in use
                    // M = modify
                    // (OI)(CI) Folder and all subfiles can be changed, deleted, modified. (read write)

                    //Set perms on base directory and all subfolders
                    System.Diagnostics.Process permProc = new System.Diagnostics.Process();
                    permProc.StartInfo.FileName = "Icacls.exe";
                    arguments = String.Format("\"{0}\" /grant Everyone:(OI)(CI)M /inheritance:e /C", System.IO.Path.GetDirectoryName(QualifiedPath));
                    permProc.StartInfo.Arguments = arguments;
                    permProc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    // Not waited on; the task ends as soon as Icacls starts.
                    permProc.Start();
                });
        }

        public static void UnshareSharePath(string shareName)
        {
            // Only a double quote stops the call. A null name passes, and String.Format writes it
            // as an empty string.
            if (shareName != null && shareName.IndexOf('"') >= 0) return;
            System.Diagnostics.Process shareProc = new System.Diagnostics.Process();
            shareProc.StartInfo.FileName = "net.exe";
            String arguments = String.Format("share \"{0}\" /d /y",
                shareName);
            shareProc.StartInfo.Arguments = arguments;
            shareProc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            // Runs on the caller's thread but does not wait; /d removes the share and /y answers
            // yes to any prompt.
            shareProc.Start();
        }

    }
}
