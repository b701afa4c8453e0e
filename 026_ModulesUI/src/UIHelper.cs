using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Modules.UI
{
    public static class UIHelper
    {
        /**************************************************************************/
        /*! 
        @fn        void FindAllCntrlsOfTypeTAndDoAction<T>(object obj, Action<T> action)
        @brief     helper function to find child windows and execute some actions
        @internal
          @history     2016-10-20  Created
        */
        /**************************************************************************/
        static public void FindAllCntrlsOfTypeTAndDoAction<T>(object obj, Action<T> action) where T : DependencyObject
        {
            // Non-DependencyObject children such as plain strings in content end the recursion
            // here.
            if (!(obj is DependencyObject))
                return;
            foreach (object currentControl in LogicalTreeHelper.GetChildren(obj as DependencyObject))
            {
                T o = currentControl is T ? currentControl as T : null;
                if (o != null)
                    action(o);
                // Recurses into every child, so matches at all depths of the logical tree get the
                // action, parents before their children.
                FindAllCntrlsOfTypeTAndDoAction(currentControl, action);
            }
        }

        /**************************************************************************/
        /*! 
        @fn        void FindSpecificParentAndDoAction<T>(FrameworkElement obj, Action<T> action)
        @brief     helper function to find specific parent windows and execute some actions
        @internal
          @history     2020-03-16  Created
        */
        /**************************************************************************/
        static public void FindSpecificParentAndDoAction<T>(FrameworkElement obj, Action<T> action) where T : DependencyObject
        {
            // The walk starts from the direct parent, which is tested against T first.
            DependencyObject parent = obj.Parent;
            if (parent == null) return;
            while (parent != null && (parent as T) == null)
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            
            // Action runs only when an ancestor of type T was found; a null parent does not match.
            if ((parent as T) is T)
                action(parent as T);
        }
        /**************************************************************************/
        /*! 
        @fn        Window GetTopParent(FrameworkElement obj)
        @brief     helper function to find Top window to get access message 
        */
        /**************************************************************************/
        static public Window GetTopParent(FrameworkElement obj)
        {

            // Climbs from the direct parent until an element that is a Window, including types
            // deriving Window through another class.
            DependencyObject parent = obj.Parent;

            while (!(parent is Window))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }


            return parent as Window;
        }


        /**************************************************************************/
        /*! 
        @fn        void UnTglRemainingInList(this List<string> lst, string strDefaultTglBtn, bool bUseTglBtnName)
        @brief     helper function to untoggle buttons that are in the ignore list
        @internal
          @history     2016-10-20  Created
        */
        /**************************************************************************/
        static public void UnTglRemainingInList<T>(this List<string> lst, T frameEle, string strDefaultTglBtn, bool bUseTglBtnName) where T : FrameworkElement
        {
            lst.ForEach(tbName =>
            {
                ToggleButton tglBtn = frameEle.FindName(tbName) as ToggleButton;
                if (tglBtn != null)
                {
                    // In name mode the list entry is compared; in tag mode the button's Tag, cast
                    // to string, is compared; the match is checked and all others unchecked.
                    if((bUseTglBtnName && string.CompareOrdinal(tbName, strDefaultTglBtn) != 0) ||
                        (!bUseTglBtnName && string.CompareOrdinal((string)tglBtn.Tag, strDefaultTglBtn) != 0))
                        tglBtn.IsChecked = false;
                    else
                        tglBtn.IsChecked = true;
                }
            });
        }

        /**************************************************************************/
        /*! 
        @fn        void SetTglBtnInGroup(this List<string> lst, string strDefaultTglBtn, bool bUseTglBtnName)
        @brief     helper function to toggle buttons that are in the same group
        @internal
          @history     2016-10-20  Created
        */
        /**************************************************************************/
        static public void SetTglBtnInGroup<T>(this List<string> lst, T frameEle, string strDefaultTglBtn, bool bUseTglBtnName) where T : FrameworkElement
        {
            lst.ForEach(tbName =>
            {
                ToggleButton tglBtn = frameEle.FindName(tbName) as ToggleButton;
                if (tglBtn != null)
                {
                    if((bUseTglBtnName && string.CompareOrdinal(tglBtn.Name, strDefaultTglBtn) == 0) ||
                        (!bUseTglBtnName && string.CompareOrdinal((string)tglBtn.Tag, strDefaultTglBtn) == 0))
                        tglBtn.IsChecked = true;
                }
            });

            // Runs the same comparison again and also unchecks the rest, so the whole group ends
            // with only the match checked.
            UnTglRemainingInList(lst, frameEle, strDefaultTglBtn, bUseTglBtnName);
        }
    }
}
