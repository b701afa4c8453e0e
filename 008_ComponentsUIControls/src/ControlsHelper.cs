using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.Text.RegularExpressions;
using System.Collections.Concurrent;

using Screen = System.Windows.Forms.Screen;
using Rectangle = System.Drawing.Rectangle;
using Display = Framework.UI.Graphics.Display;
using FixedConvert = Framework.UI.FixedConvert;

namespace Components.UI.Controls
{
public static class ControlsHelper
{
	public interface IHasSwitcherHwnd
	{
		IntPtr GetSwitcherHandle();
	}

    public enum eCloneXElementsAttributes : int
    {
        MatchingAttributes = 0,
        MatchingAttributesAndNullMissing = 1,
        CopyMissingAttribute = 2,
    }

    [Flags]
    public enum eCompareXML : int
    {
        None = 0,
        IgnoreIfMissingElementFromTarget = 1,
        IgnoreIfMissingElementFromSource = 2,
        IgnoreIfMissingAttributeFromTarget = 4,
        IgnoreIfMissingAttributeFromSource = 8,
    }

    private static class Xsi
    {
        private static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        public static XName schemaLocation = xsi + "schemaLocation";
        public static XName noNamespaceSchemaLocation = xsi + "noNamespaceSchemaLocation";
    }

	#region Serializer
        // An individual serializer is an expensive object to create, so cache 
    // and reuse the object

    private static ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();
    private static StringBuilder sbXmlString = new StringBuilder();
    private static readonly object objToXElement = new object();
    private static Rect ZEROs = new Rect(0, 0, 0, 0);


    #endregion

    #region Find Entries

    /// <summary>
    /// Find the specify entry in new BeltaraStyles.
    /// </summary>
    /// <param name="EntryName">Name of the entry.</param>
    /// <returns>If ResourceDictionary Entry name is present, it Returns the Entry as a Type T </returns>
    /// <remarks></remarks>
    [DebuggerStepThrough]
    public static T FindEntryOfTypeInZennoNiaStyles<T>(object EntryName) where T : DispatcherObject
    {
        // FindResource throws ResourceReferenceKeyNotFoundException for an unknown key instead of
        // returning null. A value that is not a T returns null.
        var entry = Application.Current.FindResource(EntryName);
        if (entry != null)
        {
            return entry as T;
        }
        return null;
    }

    /// <summary>
    /// Finds the first Entry object in given RD having name as EntryName argument and CAN
    /// return the Entry as an INSTANCE OF TYPE.
    /// </summary>
    /// <param name="EntryName">Name of the entry.</param>
    /// <param name="resourceDict">The resource dict.</param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DebuggerStepThrough]
    public static T FindEntryOfTypeInCurrentXamlResources<T>(object EntryName, ResourceDictionary resourceDict) where T : DispatcherObject
    {
        if (EntryName is Type || (EntryName is string && !string.IsNullOrEmpty((string)EntryName)))
        {
            // A string name matches keys equal to it. A Type name matches keys that are that same
            // Type object. Either way the value must also be a T.
            var res = resourceDict.Cast<DictionaryEntry>()
                                  .FirstOrDefault(entry => (entry.Value is T && (entry.Key is string && ((string)entry.Key).Equals(EntryName))) || (entry.Value is T && (EntryName is Type && entry.Key == EntryName)));
            // FirstOrDefault returns a default entry with a null key when nothing matches, and
            // that is the sign here that nothing was found.
            if (res.Key != null)
                return res.Value as T;
        }
        return null;
    }

    #endregion Find Entries


    /// <summary>
    /// Finds all the instance of type T in Logical Tree
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">The obj.</param>
    /// <returns></returns>
    public static IEnumerable<T> FindAllChildren<T>(this object obj) where T : DependencyObject
    {
        if (!(obj is DependencyObject))
        {
            yield break;
        }
        // LogicalTreeHelper.GetChildren also returns strings and other objects that are not
        // DependencyObject. The recursive call ends at once for those.
        foreach (var child in LogicalTreeHelper.GetChildren(obj as DependencyObject))
        {
            T c;
            // Matches are yielded parent before child, depth first. A match's own descendants are
            // searched as well.
            if ((c = child as T) != null)
            {
                yield return c;
            }
            foreach (T child1 in FindAllChildren<T>(child))
            {
                yield return child1;
            }
        }
    }


    //----------------------------------------------------------------------------------------------------
    #region Helper methods and Extensions

    /// <summary>
    /// Search the Logical Tree/Graph, 
    /// Find all the instance of type T and do the specified action on that instance
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">specify the root of the Logical Tree</param>
    /// <param name="action">Callback that gets invoked after/when the control of type T is found</param>
    [DebuggerStepThrough]
    public static void FindAllCntrlsOfTypeTAndDoAction<T>(this object obj, Action<T> action) where T : DependencyObject
    {
        if (!(obj is DependencyObject))
        {
            return;
        }
        foreach (var child in LogicalTreeHelper.GetChildren(obj as DependencyObject))
        {
            T c;
            if ((c = child as T) != null)
            {
                action(c);
            }
            // Every match runs the action, and the search keeps going into the subtree of a match.
            FindAllCntrlsOfTypeTAndDoAction<T>(child, action);
        }
    }

    /// <summary>
    /// Search the Logical Tree/Graph, 
    /// Find the first instance of type T and do the specified action on that instance
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">specify the root of the Logical Tree</param>
    /// <param name="action">Callback that gets invoked after/when the control of type T is found</param>
    [DebuggerStepThrough]
    public static void FindFirstCntrlsOfTypeTAndDoAction<T>(object obj, Action<T> action) where T : DependencyObject
    {
        if (!(obj is DependencyObject))
        {
            return;
        }
        foreach (var child in LogicalTreeHelper.GetChildren(obj as DependencyObject))
        {
            T c;
            if ((c = child as T) != null)
            {
                action(c);
                // The action runs on the first match only, and the search then stops.
                return;
            }
            T first = FindAllChildren<T>(child).FirstOrDefault();
            if (first != null)
            {
                action(first);
                return;
            }
        }
    }

    /// <summary>
    /// Finds the child.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="depObj">The dep obj.</param>
    /// <param name="childName">Name of the child.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static T FindChild<T>(this DependencyObject depObj, string childName) where T : DependencyObject
    {
        // Confirm obj is valid. 
        if (depObj == null)
            return null;

        // success case
        T obj0;
        // The cast to FrameworkElement throws if T matches an object that is not a
        // FrameworkElement.
        if ((obj0 = depObj as T) != null && ((FrameworkElement)depObj).Name == childName)
            return obj0;

        // This is a depth-first search of the visual tree, with the element itself checked first,
        // and the first match by type and name is returned.
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
            T obj;

            if ((obj = FindChild<T>(VisualTreeHelper.GetChild(depObj, i), childName)) != null)
                return obj;
        }
        return null;
    }

    /// <summary>
    /// Finds the specific parent AND do an Action on it.
    /// </summary>
    /// <typeparam name="T">Type of Parent to be found</typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="action">Specify the action to taken on the resultant parent object</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentAndDoAction<T>(this DependencyObject obj, Action<T> action) where T : DependencyObject
    {
        if (obj != null)
        {
            do
            {
                T parent;
                if ((parent = obj as T) != null)
                {
                    action(parent);
                    break;
                }
                obj = LogicalTreeHelper.GetParent(obj);
            } while (obj != null);
        }
    }

    /// <summary>
    /// Finds the specific parent, subject to the specified predicate.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="where">specify the function/predicate for filtering</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static T FindSpecificParent<T>(DependencyObject obj, Func<T, bool> where) where T : DependencyObject
    {
        if (obj != null)
        {
            do
            {
                T parent;
                if ((parent = obj as T) != null)
                {
                    if (where == null || where(parent))
                    {
                        return parent;
                    }
                }
                obj = LogicalTreeHelper.GetParent(obj);
            } while (obj != null);
        }
        return null;
    }

    /// <summary>
    /// Finds the specific parent of type T
    /// </summary>
    /// <typeparam name="T">Type of Parent to be found</typeparam>
    /// <param name="obj">The obj.</param>
    [DebuggerStepThrough]
    public static T FindSpecificParent<T>(this DependencyObject obj) where T : DependencyObject
    {
        if (obj != null)
        {
            do
            {
                T parent;
                if ((parent = obj as T) != null)
                {
                    return parent;
                }
                obj = LogicalTreeHelper.GetParent(obj);
            } while (obj != null);
        }
        return null;
    }

    /// <summary>
    /// Finds the ancestor of type <typeparamref name="T"/>
    /// here is an important distinction between child-parent relationships and ancestor-descendant relationships, namely that a child is always an immediate descendant and a parent is always an immediate ancestor.
    /// </summary>
    /// <typeparam name="T">Type of Ancestor to be found</typeparam>
    /// <param name="obj">The source element.</param>
    [DebuggerStepThrough]
    public static T FindSpecificAncestorOfType<T>(DependencyObject obj) where T : class
    {
        if (obj != null)
        {
            do
            {
                T parent = obj as T;
                if (parent != null)
                {
                    return parent;
                }
                obj = LogicalTreeHelper.GetParent(obj);
            } while (obj != null);
        }
        return null;
    }

    /// <summary>
    /// Finds the specific parent and do action from popup.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="action">The action.</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentAndDoActionFromPopup<T>(DependencyObject obj, Action<T> action) where T : DependencyObject
    {
        if (obj != null)
        {
            do
            {
                T parent;
                if ((parent = obj as T) != null)
                {
                    action(parent);
                    break;
                }
                // A Popup's logical parent is often null, so the walk crosses to the element the
                // popup is placed on.
                obj = obj is Popup ? ((Popup)obj).PlacementTarget : LogicalTreeHelper.GetParent(obj);
            } while (obj != null);
        }
    }

    /// <summary>
    /// Finds the specific parent by name and do action.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="Name">The name.</param>
    /// <param name="action">The action.</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentByNameAndDoAction<T>(this DependencyObject obj, string Name, Action<T> action) where T : DependencyObject
    {
        // This walk starts at obj itself, so obj may be the match.
        do
        {
            T parent;
            // The cast throws when a T is not a FrameworkElement. A null Name on a matching
            // element throws as well.
            if ((parent = obj as T) != null && ((FrameworkElement)obj).Name.Equals(Name))
            {
                action(parent);
                break;
            }
            obj = LogicalTreeHelper.GetParent(obj);
        } while (obj != null);
    }

    /// <summary>
    /// Converts to a nullable int.
    /// </summary>
    /// <param name="input">String variable to convert to a nullable int.</param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DebuggerStepThrough]
    public static int? DefaultIntParse(this string input)
    {
        int converted;
        return int.TryParse(input, out converted) ? converted : 0;
    }

    /// <summary>
    /// Converts to an int using a user defined default value, or zero if none specified.
    /// </summary>
    /// <param name="input">String variable to convert to an integer</param>
    /// <param name="iDefault"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DebuggerStepThrough]
    public static int DefaultIntParse(this string input, int iDefault)
    {
        int converted;
        // Null, empty or text that cannot be parsed all give iDefault.
        return int.TryParse(input, out converted) ? converted : iDefault;
    }

    //IEnumerableExtension Class
    /// <summary>
    /// Enumerables the add.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="e">The e.</param>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static IEnumerable<T> Add<T>(this IEnumerable<T> e, T value)
    {
        foreach (T t in e)
            yield return t;

        yield return value;
    }


    //DictionaryExtensions

    [DebuggerStepThrough]
    public static void AddRange(this IDictionary<string, List<string>> destination, IDictionary<string, List<string>> values)
    {
        if (destination == null)
        {
            throw new ArgumentNullException("destination");
        }

        if (values == null)
        {
            throw new ArgumentNullException("values");
        }

        foreach (var pair in values)
        {
            // Add throws ArgumentException on a key already in destination. Keys added before the
            // duplicate remain.
            destination.Add(pair);
        }
    }

    [DebuggerStepThrough]
    public static void Merge(this IDictionary<string, List<string>> destination, IDictionary<string, List<string>> values)
    {
        if (destination == null)
        {
            throw new ArgumentNullException("destination");
        }

        if (values == null)
        {
            throw new ArgumentNullException("values");
        }

        foreach (var pair in values)
        {
            // Existing keys are replaced, and the list instance is shared, not copied.
            destination[pair.Key] = pair.Value;
        }
    }
    //------------------------------------------------------------------
    //Extension to see if two dicionarues has Key Values Pair Equals?
    [DebuggerStepThrough]
    public static bool AreDictionariesKeyValuePairsEqual<TKey, TValue>(this Dictionary<TKey, TValue> dict1, Dictionary<TKey, TValue> dict2)
    {
        // Both dictionaries are sorted by key and compared pair by pair with the default equality.
        // For list values this is reference equality, and keys must be comparable.
        return dict1.OrderBy(kvp => kvp.Key).SequenceEqual(dict2.OrderBy(kvp => kvp.Key));
    }



    //-------------------------------------------------------------------

    /// <summary>
    /// Checks the toggle button of the group that matches the default (by name or by tag)
    /// and unchecks the others.
    /// </summary>
    /// <typeparam name="T">The type of the frameworkelement.</typeparam>
    /// <param name="lst">A list of Name of toggle buttons.</param>
    /// <param name="frameEle">The framework element where the toggle buttons are searched.</param>
    /// <param name="strDefaultTglBtn">The default toggle button name or tag.</param>
    /// <param name="bUseTglBtnName">if set to <c>true</c> the name is compared, otherwise the tag.</param>
    /// <param name="action">Optional action on the checked toggle button.</param>
    /// <returns><c>true</c> if a toggle button was checked.</returns>
    [DebuggerStepThrough]
    public static bool SetTglBtnInGroup<T>(this List<string> lst, T frameEle, string strDefaultTglBtn
                                          , bool bUseTglBtnName
                                          , Action<ToggleButton> action) where T : FrameworkElement
    {
        bool bSuccess = false;

        // Every named button in the list is visited. Buttons matching the default are checked, and
        // all the others are unchecked, so several matches can all end up checked.
        lst.Where(tgbName => !string.IsNullOrEmpty(tgbName)).ForEach((tbName) =>
        {
            // The name is looked up in the element's name scope first and then in its resources.
            ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                            ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
            if (tb != null)
            {
                // The comparison is ordinal and case-sensitive. In tag mode the Tag must be a
                // string, or the cast throws.
                if ((bUseTglBtnName && string.CompareOrdinal(tb.Name, strDefaultTglBtn) == 0)
                   || (!bUseTglBtnName && string.CompareOrdinal((string)tb.Tag, strDefaultTglBtn) == 0))
                {
                    tb.IsChecked = true;
                    bSuccess = true;
                    if (action != null)
                        action(tb);
                }
                else
                    tb.IsChecked = false;
            }
        });
        return bSuccess;
    }

    /// <summary>
    /// Returns the tag of the checked toggle button in the list.
    /// If not found, return an empty string.
    /// </summary>
    /// <typeparam name="T">The type of to search in the lstStr. T has to take FrameworkElement</typeparam>
    /// <param name="lst">A list of Name of toggle buttons.</param>
    /// <param name="frameEle">The framework element where you can search for the strings to toggle buttons pairing.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string GetCheckedTglBtnsInputNumber<T>(this List<string> lst
                                        , T frameEle) where T : FrameworkElement
    {
        string strInputNumber = string.Empty;
        // List.Find stops at the first checked button, so only the earliest one in list order is
        // reported.
        lst.Find(tbName =>
        {
            if (!string.IsNullOrEmpty(tbName))
            {
                ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                                  ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
                if (tb != null)
                {
                    if (tb.IsChecked == true)
                    {

                        strInputNumber = tb.Tag as string;
                        return true;
                    }
                }
            }
            return false;
        });
        return strInputNumber;
    }

    /// <summary>
    /// Returns a toggle button based on checking which button is the checked.
    /// If not found, return null.
    /// </summary>
    /// <typeparam name="T">The type of to search in the lstStr. T has to take FrameworkElement</typeparam>
    /// <param name="lst">A list of Name of toggle buttons where its tags is to compare with strInputNumber.</param>
    /// <param name="frameEle">The framework element where you can search for the strings to toggle buttons pairing.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static ToggleButton GetCheckedTglBtn<T>(this List<string> lst
                                        , T frameEle) where T : FrameworkElement
    {
        ToggleButton tbChecked = null;
        lst.Find(tbName =>
        {
            if (!string.IsNullOrEmpty(tbName))
            {
                ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                                  ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
                if (tb != null)
                {
                    if (tb.IsChecked == true)
                    {
                        tbChecked = tb;
                        return true;
                    }
                }
            }
            return false;
        });
        return tbChecked;
    }


    /// <summary>
    /// Returns a toggle button based on matching the input inspected value
    /// with the toggle button's control tag value.
    /// If not found, return null.
    /// </summary>
    /// <typeparam name="T">The type of to search in the lstStr. T has to take FrameworkElement</typeparam>
    /// <param name="lst">A list of Name of toggle buttons where its tags is to compare with strInputNumber.</param>
    /// <param name="frameEle">The framework element where you can search for the strings to toggle buttons pairing.</param>
    /// <param name="strInputNumber">Coming from the inspected value on InputNumber attribute.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static ToggleButton GetTglBtnFromInputNumber<T>(this List<string> lst
                                        , T frameEle
                                        , string strInputNumber)
        where T : FrameworkElement
    {
        ToggleButton tglbtn = null;
        lst.Find(tbName =>
        {
            if (!string.IsNullOrEmpty(tbName))
            {
                ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                                  ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
                // Tags that are not strings read as null, and the search matches them only when
                // strInputNumber is also null.
                if (tb != null && string.CompareOrdinal(strInputNumber, tb.Tag as string) == 0)
                {
                    tglbtn = tb;
                    return true;
                }
            }
            return false;
        });
        return tglbtn;
    }



    /// <summary>
    /// Leave 'Norm/Null' or 'Default' button highlighted,
    /// but 'untoggle' the rest of the buttons in the list.
    /// </summary>
    /// <typeparam name="T">The type of the frameworkelement.</typeparam>
    /// <param name="lst">The list.</param>
    /// <param name="frameEle">The frame ele.</param>
    /// <param name="strDefaultTglBtn">The string default TGL button.</param>
    /// <param name="bUseTglBtnName">if set to <c>true</c> [b use TGL button name].</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string UnTglRemainingInList<T>(this List<string> lst, T frameEle, string strDefaultTglBtn
                                          , bool bUseTglBtnName) where T : FrameworkElement
    {

        string strUnTgledBtn = string.Empty;
        lst.Where(tgbName => !string.IsNullOrEmpty(tgbName)).ForEach((tbName) =>
        {
            ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                              ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
            if (tb != null)
            {
                // Name mode compares the list entry, not the button's own Name. The default button
                // is checked and made insensitive to clicks so it cannot be toggled off, and the
                // others are unchecked and clickable again.
                if ((bUseTglBtnName && string.CompareOrdinal(tbName, strDefaultTglBtn) != 0)
                   || (!bUseTglBtnName && string.CompareOrdinal((string)tb.Tag, strDefaultTglBtn) != 0))
                {
                    if (tb.IsChecked.HasValue)
                    {
                        if (tb.IsChecked.Value == true)
                        {
                            // When several non-default buttons were checked, the tag of the last
                            // one in list order is returned.
                            strUnTgledBtn = tb.Tag as string;
                        }
                    }
                    tb.IsHitTestVisible = true;
                    tb.IsChecked = false;
                }
                else
                {
                    tb.IsHitTestVisible = false;
                    tb.IsChecked = true;
                }
            }
        });
        return strUnTgledBtn;
    }


    /// <summary>
    /// Gets the previous highlighted button in a list.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lst">The LST.</param>
    /// <param name="frameEle">The frame ele.</param>
    /// <param name="strCurrentTglBtn">The string current TGL button.</param>
    /// <param name="bUseTglBtnName">if set to <c>true</c> [b use TGL button name].</param>
    /// <returns></returns>
    public static string GetPreviousTgledBtn<T>(this List<string> lst, T frameEle, string strCurrentTglBtn
                                               , bool bUseTglBtnName) where T : FrameworkElement
    {
        string strUnTgledBtn = string.Empty;
        bool bFound = false;
        lst.Where(tgbName => !string.IsNullOrEmpty(tgbName)).ForEach((tbName) =>
        {
            // After the first checked button other than the current one is found, the remaining
            // entries are skipped.
            if (bFound)
                return;
            ToggleButton tb = frameEle.FindName(tbName) as ToggleButton
                              ?? frameEle.TryFindResource(tbName) as ToggleButton; //find by name  OR  find in resources
            if (tb != null)
            {
                if ((bUseTglBtnName && string.CompareOrdinal(tbName, strCurrentTglBtn) != 0)
                || (!bUseTglBtnName && string.CompareOrdinal((string)tb.Tag, strCurrentTglBtn) != 0))
                {
                    // A null IsChecked, the third state, throws here.
                    if (tb.IsChecked.Value == true)
                    {
                        strUnTgledBtn = tb.Tag as string;
                        bFound = true;
                    }
                }
            }
            return;
        });
        return strUnTgledBtn;
    }

    /// <summary>
    /// Finds the specific parent or templated parent.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="action">The action.</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentOrTemplatedParentAndDoAction<T>(this FrameworkElement obj, Action<T> action) where T : DependencyObject
    {
        if (obj == null)
            return;

        DependencyObject LogicalParent = null;
        DependencyObject BackTrack = null;

        // The walk starts from the logical parent, then the templated parent, then a popup's
        // placement target. obj itself is never tested.
        BackTrack = obj.Parent;
        BackTrack = BackTrack ?? obj.TemplatedParent;
        if (BackTrack == null && obj is Popup)
            BackTrack = (obj as Popup).PlacementTarget;

        if (BackTrack == null)
            return;

        while (BackTrack != null && !(BackTrack is T))
        {
            // Each step climbs the logical tree first. If the node reached is not a T, the walk
            // jumps to a popup target or a templated parent, and it ends only when none of these
            // exist.
            LogicalParent = LogicalTreeHelper.GetParent(BackTrack);
            if (LogicalParent != null)
            {
                BackTrack = LogicalParent;
            }
            if (!(BackTrack is T))
            {
                if (BackTrack is Popup && ((Popup)BackTrack).PlacementTarget != null)
                    BackTrack = ((Popup)BackTrack).PlacementTarget;
                else if (BackTrack is FrameworkElement && ((FrameworkElement)BackTrack).TemplatedParent != null)
                    BackTrack = ((FrameworkElement)BackTrack).TemplatedParent;
                else if (LogicalParent == null)
                    BackTrack = null;
            }
        }

        if (BackTrack != null)
            action(BackTrack as T);
    }

    /// <summary>
    /// Finds the specific parent or templated parent by name and do action.
    /// </summary>
    /// <typeparam name="T">Type of control to find</typeparam>
    /// <param name="obj">source control</param>
    /// <param name="strName">Name of control to find</param>
    /// <param name="action">The specific action on control found</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentOrTemplatedParentByNameAndDoAction<T>(FrameworkElement obj
                                                        , string strName, Action<T> action) where T : DependencyObject
    {
        if (obj == null)
            return;

        DependencyObject LogicalParent = null;
        DependencyObject BackTrack = null;

        BackTrack = obj.Parent;
        BackTrack = BackTrack ?? obj.TemplatedParent;

        if (BackTrack == null)
            return;

        while (BackTrack != null && !(BackTrack is T && ((FrameworkElement)BackTrack).Name.Equals(strName)))
        {
            LogicalParent = LogicalTreeHelper.GetParent(BackTrack);
            if (LogicalParent != null)
            {
                BackTrack = LogicalParent;
            }
            else if (BackTrack is FrameworkElement)
            {
                BackTrack = ((FrameworkElement)BackTrack).TemplatedParent;
            }

        }

        if (BackTrack != null)
            action(BackTrack as T);
    }


    /// <summary>
    /// Trace up the visual tree of an object to locate the given DependencyObject Type. 
    /// Step 1) using the createvisual-parent, if the Parent if NULL
    /// Step 2) Then using the Templated Parent
    /// </summary>
    /// <typeparam name="T">Specify TYPE of parent you are trying to find</typeparam>
    /// <param name="obj">Source object from where the retrieal of the parent begins</param>
    /// <param name="action">Action to take by specifying a Action DELEGATE</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentOrTemplatedParentUsingVisualTreeAndDoAction<T>(this FrameworkElement obj
                                        , Action<T> action) where T : DependencyObject
    {

        if (obj == null)
            return;

        DependencyObject LogicalParent = null;
        DependencyObject BackTrack = null;

        if (obj.Parent != null)
        {
            BackTrack = obj.Parent;
        }
        else
        {
            if (obj.TemplatedParent != null)
                BackTrack = obj.TemplatedParent;
        }
        // With neither a logical nor a templated parent, the visual walk starts from obj itself,
        // so obj can be the match.
        if (BackTrack == null)
            BackTrack = obj;

        while (BackTrack != null && !(BackTrack is T))
        {
            // This walk uses visual parents and falls back to the templated parent only where the
            // visual parent is null.
            LogicalParent = VisualTreeHelper.GetParent(BackTrack);
            if (LogicalParent != null)
            {
                BackTrack = LogicalParent;
            }
            else if (BackTrack is FrameworkElement)
            {
                BackTrack = ((FrameworkElement)BackTrack).TemplatedParent;
            }

        }

        if (BackTrack != null)
            action(BackTrack as T);
    }



    /// <summary>
    /// Finds the specific parent and include self.
    /// </summary>
    /// <typeparam name="T">Type of Parent to be found</typeparam>
    /// <param name="obj">The obj.</param>
    /// <param name="action">Specify the action to taken on the resultant parent object</param>
    [DebuggerStepThrough]
    public static void FindSpecificParentIncludingSelfAndDoAction<T>(FrameworkElement obj, Action<T> action) where T : DependencyObject
    {
        // obj must not be null, because Parent is read before any check.
        DependencyObject parent = obj.Parent;
        // An element with no logical parent never runs the action, even when it is itself a T.
        if (parent == null)
            return;

        if (obj is T)
            parent = obj;
        else
        {
            while (parent != null && !(parent is T))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
        }

        if (parent != null)
            action(parent as T);
    }

    /// <summary>
    /// Gets the public static dependency properties of a type, including inherited ones.
    /// </summary>
    /// <param name="t">The type.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static List<DependencyProperty> GetDPs(Type t)
    {
        // FlattenHierarchy adds public static fields inherited from base classes. Each is read
        // with a null target, which static fields allow.
        FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty);
        List<DependencyProperty> lstDPs = new List<DependencyProperty>();
        foreach (FieldInfo field in fields)
        {
            if (field.FieldType == typeof(DependencyProperty))
                lstDPs.Add((DependencyProperty)field.GetValue(null));
        }
        return lstDPs;
    }

    [DebuggerStepThrough]
    public static bool IsXAttributeExistAndNotNull(this XElement xe, string AttrName)
    {
        return xe.Attribute(AttrName) != null && !string.IsNullOrWhiteSpace(xe.Attribute(AttrName).Value);
    }

    [DebuggerStepThrough]
    public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> self, TKey key)
    {
        // The cast selects the explicit interface Remove, which ConcurrentDictionary has no public
        // overload for.
        return ((IDictionary<TKey, TValue>)self).Remove(key);
    }

    [DebuggerStepThrough]
    public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        if (dictionary.ContainsKey(key))
        {
            dictionary[key] = value;
            return;
        }
        dictionary.Add(key, value);
    }

    [DebuggerStepThrough]
    public static void Init<TKey, TValue>(this ConcurrentDictionary<TKey, HashSet<TValue>> dictionary, TKey key)
    {
        // The check and the add are separate steps. TryAdd does nothing if another thread added
        // the key in between.
        if (!dictionary.ContainsKey(key))
            dictionary.TryAdd(key, new HashSet<TValue>());
    }

    [DebuggerStepThrough]
    public static void AddOrUpdate<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        // The check and the write are separate steps, but the indexer adds or replaces, so the key
        // ends up present either way.
        if (dictionary.ContainsKey(key))
        {
            dictionary[key] = value;
            return;
        }
        dictionary.TryAdd(key, value);
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key, TValue value)
    {
        HashSet<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            // The inner HashSet is not thread-safe, so concurrent adds to one key need outside
            // locking.
            sublist.Add(value);
            return;
        }
        dictionary.Add(key, new HashSet<TValue>() { value });
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this ConcurrentDictionary<TKey, HashSet<TValue>> dictionary, TKey key, TValue value)
    {
        HashSet<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            sublist.Add(value);
            return;
        }
        dictionary.TryAdd(key, new HashSet<TValue>() { value });
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this ConcurrentDictionary<TKey, HashSet<TValue>> dictionary, TKey key, HashSet<TValue> value)
    {
        HashSet<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            // The incoming set is stored as is when the key is new, so later changes to that set
            // show up in the dictionary.
            value.ForEach(hs => sublist.Add(hs));
            return;
        }
        dictionary.TryAdd(key, value);
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this ConcurrentDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value, bool NoDuplicates = true)
    {
        List<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            // With NoDuplicates set, a value already in the list is not added again. Contains uses
            // default equality.
            if (!NoDuplicates || (NoDuplicates && !sublist.Contains(value)))
                sublist.Add(value);
        }
        else
        {
            dictionary.TryAdd(key, new List<TValue>() { value });
        }
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this ConcurrentDictionary<TKey, List<TValue>> dictionary, TKey key, List<TValue> value, bool NoDuplicate = true)
    {
        List<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            if (NoDuplicate)
            {
                // This compares FirstOrDefault's result with null, so for value types whose
                // default is not null the filter lets every item through.
                sublist.AddRange(value.Where(x => sublist.FirstOrDefault(y => y.Equals(x)) == null).ToList());
                return;
            }
            sublist.AddRange(value);
            return;
        }
        // The list passed in is stored as is, not copied.
        dictionary.TryAdd(key, value);
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value, bool NoDuplicates = false)
    {
        List<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            if (!NoDuplicates || !sublist.Contains(value))
                sublist.Add(value);
        }
        else
        {
            dictionary.Add(key, new List<TValue>() { value });
        }
    }

    [DebuggerStepThrough]
    public static void AddOrUpdateList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, List<TValue> value)
    {
        List<TValue> sublist;
        if (dictionary.TryGetValue(key, out sublist))
        {
            sublist.AddRange(value);
            return;
        }
        dictionary.Add(key, value);
    }

    /// <summary>
    /// Adds the items that do not yet match any item of the collection according to the predicate.
    /// </summary>
    [DebuggerStepThrough]
    public static void AddUniqueBy<T>(this ICollection<T> source, Func<T, T, bool> predicate, IEnumerable<T> items)
    {
        foreach (T item in items)
        {
            // Items added earlier in this same call are compared too, so duplicates within items
            // are also dropped.
            if (!source.Any(s => predicate(s, item)))
                source.Add(item);
        }
    }

    [DebuggerStepThrough]
    public static bool IsXAttributeExist(this XElement xe, string AttrName)
    {
        return xe.Attribute(AttrName) != null;
    }

    [DebuggerStepThrough]
    public static List<T> EnumToList<T>()
    {
        Type enumType = typeof(T);
        // Only direct enum types pass this check, and the cast then gives the values in the enum's
        // underlying order.
        if (enumType.BaseType != typeof(Enum))
            throw new ArgumentException("T must be of type System.Enum");

        return new List<T>(Enum.GetValues(enumType) as IEnumerable<T>);
    }

    [DebuggerStepThrough]
    public static IEnumerable<T> GetValues<T>() where T : struct, IConvertible
    {
        foreach (T value in Enum.GetValues(typeof(T)))
            yield return value;
    }

    /// <summary>
    /// Invokes the call on the dispatcher of the control when called from another thread.
    /// </summary>
    [DebuggerStepThrough]
    public static void InvokeIfRequired(this DispatcherObject control, Action methodcall, DispatcherPriority priorityForCall = DispatcherPriority.Normal)
    {
        try
        {
            // Calls from a thread other than the dispatcher's are marshalled and block until they
            // finish. TaskCanceledException, raised when the dispatcher shuts down during the
            // call, is swallowed.
            if (!control.CheckAccess())
                control.Dispatcher.Invoke(priorityForCall, methodcall);
            else
                methodcall();
        }
        catch (TaskCanceledException) { }
    }

    /// <summary>
    /// Begins the call on the dispatcher of the control when called from another thread.
    /// </summary>
    [DebuggerStepThrough]
    public static void BeginInvokeIfRequired(this DispatcherObject control, Action methodcall, DispatcherPriority priorityForCall)
    {
        try
        {
            // Calls from a thread other than the dispatcher's are queued without waiting, while
            // calls on the dispatcher thread run at once and synchronously.
            if (!control.CheckAccess())
                control.Dispatcher.BeginInvoke(priorityForCall, methodcall);
            else
                methodcall();
        }
        catch (TaskCanceledException) { }
    }

    /// <summary>
    /// Rounds the value to the nearest multiple of the tick.
    /// </summary>
    [DebuggerStepThrough]
    public static double roundValue(this double rawValue, double valueTick)
    {
        // A tick that is zero or negative, or an infinite value, returns 0 instead of dividing.
        if (valueTick <= 0 || double.IsInfinity(rawValue))
            return 0;

        // Rounding is done in decimal, so a value like 0.3 with a tick of 0.1 gives 3 ticks and
        // then exactly 0.3, without binary drift. For example, 7.26 with a tick of 0.25 gives 29
        // ticks and returns 7.25. NaN or values outside the decimal range throw OverflowException.
        decimal value = new decimal(rawValue);
        decimal tick = new decimal(valueTick);
        // decimal.Round uses banker's rounding, so a value exactly halfway between ticks goes to
        // the even tick. For example, 2.5 with a tick of 1 gives 2.
        return decimal.ToDouble(decimal.Round(value / tick) * tick);
    }

    /// <summary>
    /// Converts to an integer; -1 for a null or empty string, 0 if not parseable.
    /// </summary>
    [DebuggerStepThrough]
    public static int ToInteger(this string strToConvert)
    {
        // A null or empty string gives -1. A non-empty string that cannot be parsed gives 0,
        // because TryParse writes 0 on failure.
        int iResult = -1;
        if (!string.IsNullOrEmpty(strToConvert))
            int.TryParse(strToConvert, out iResult);
        return iResult;
    }

    [DebuggerStepThrough]
    public static string Truncate(this string source, int length)
    {
        if (source.Length > length)
            source = source.Substring(0, length);
        return source;
    }

    [DebuggerStepThrough]
    public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        if (action == null)
            throw new ArgumentNullException("action");

        foreach (T item in source)
            action(item);

        return source;
    }

    public static T GetCustomAttribute<T>(this PropertyInfo propertyInfo, bool inherit) where T : Attribute
    {
        // When several attributes match, only the first one the runtime returns is used.
        object[] attributes = propertyInfo.GetCustomAttributes(typeof(T), inherit);
        if (attributes.Length != 0)
            return attributes[0] as T;
        return null;
    }

    private static XmlSerializer GetSerializer(Type type)
    {
        // The check and the store are separate steps, so two threads may both build a serializer
        // for the same type. The last store wins, and every caller still gets a serializer for
        // that type.
        if (!serializers.ContainsKey(type))
        {
            // FromTypes returns one serializer per type passed in, so index 0 is the serializer
            // for the only type given.
            XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { type })[0];
            serializers[type] = serializer;
        }
        return serializers[type];
    }

    /// <summary>
    /// Serializes the object to an XElement without namespaces.
    /// </summary>
    public static XElement ToXElement(this object classObject)
    {
        // The lock guards the shared static StringBuilder, so two threads serializing at once
        // cannot mix their XML text in one buffer.
        lock (objToXElement)
        {
            // Setting Length to zero empties the shared buffer so that text from the previous call
            // is not parsed again.
            sbXmlString.Length = 0;
            XmlSerializer serializer = GetSerializer(classObject.GetType());
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // A single empty prefix mapped to an empty namespace stops XmlSerializer from
                // writing the default xsi and xsd declarations on the root element.
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
                serializer.Serialize(memoryStream, classObject, namespaces);
                // The stream must be rewound before reading, because serialization leaves the
                // position at the end and the reader would otherwise return an empty string.
                memoryStream.Position = 0;
                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    sbXmlString.Append(reader.ReadToEnd());
                }
            }
            return XElement.Parse(sbXmlString.ToString());
        }
    }

    public static T FromXElement<T>(this XElement xElement)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        return (T)serializer.Deserialize(xElement.CreateReader());
    }

    [DebuggerStepThrough]
    public static string ExtractNumbersAsStr(this string expr)
    {
        // The split drops every character other than a digit, '-' or '?', and the pieces are
        // joined again. For example, "ab-12c3" gives "-123".
        return string.Join(string.Empty, Regex.Split(expr, "[^-?\\d]"));
    }

    [DebuggerStepThrough]
    public static int ExtractNumbersAsInt(this string expr)
    {
        // The joined text goes through ToInteger, so text with no digits gives -1 and text that
        // cannot be parsed gives 0.
        return string.Join(string.Empty, Regex.Split(expr, "[^-?\\d]")).ToInteger();
    }

    [DebuggerStepThrough]
    public static int ExtractNumberAtEnd(this string expr)
    {
        if (expr.Any(char.IsDigit))
            return Convert.ToInt32(Regex.Match(expr, "\\d+", RegexOptions.RightToLeft).Value);
        return -1;
    }

    [DebuggerStepThrough]
    public static int ExtractNumberAtStart(this string expr)
    {
        if (expr.Any(char.IsDigit))
        {
            // Only digits at the very start count. For example, "x12" gives -1 even though it
            // contains digits.
            Match match = Regex.Match(expr, "^\\d+");
            if (match.Success)
                return Convert.ToInt32(match.Value);
        }
        return -1;
    }

    [DebuggerStepThrough]
    public static string OrDefault(this string str, string @default = null)
    {
        return !string.IsNullOrEmpty(str) ? str : @default;
    }

    [DebuggerStepThrough]
    public static bool NotEquals(this string Source, string Target)
    {
        return !Source.Equals(Target);
    }

    [DebuggerStepThrough]
    public static bool FastEquals(this string Str1, string Str2)
    {
        return string.CompareOrdinal(Str1, Str2) == 0;
    }

    [DebuggerStepThrough]
    public static bool FastNotEquals(this string Str1, string Str2)
    {
        return string.CompareOrdinal(Str1, Str2) != 0;
    }

    [DebuggerStepThrough]
    public static bool FastEquals(this string Str1, string Str2, bool IgnoreCase)
    {
        return string.Compare(Str1, Str2, IgnoreCase) == 0;
    }

    [DebuggerStepThrough]
    public static bool FastNotEquals(this string Str1, string Str2, bool IgnoreCase)
    {
        return string.Compare(Str1, Str2, IgnoreCase) != 0;
    }

    [DebuggerStepThrough]
    public static ObservableCollection<T> DeepCopy<T>(IEnumerable<T> list) where T : ICloneable
    {
        // Each item is cloned with its own Clone, so the depth of the copy depends on the item
        // type.
        return new ObservableCollection<T>(list.Select(x => x.Clone()).Cast<T>());
    }

    [DebuggerStepThrough]
    public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> enumerable, Func<TSource, TSource, bool> comparer)
    {
        return Enumerable.Distinct(enumerable, new LambdaComparer<TSource>(comparer));
    }

    [DebuggerStepThrough]
    public static string AddTrailingSlashToPath(this string strPath)
    {
        // A null path gives a lone backslash.
        if (strPath == null || !strPath.EndsWith("\\"))
            return strPath + "\\";
        return strPath;
    }

    [DebuggerStepThrough]
    public static T? GetValueOrNull<T>(this string valueAsString) where T : struct
    {
        if (string.IsNullOrEmpty(valueAsString))
            return null;
        // An empty string gives null, while text that cannot be converted throws instead.
        return (T)FixedConvert.ChangeType(valueAsString, typeof(T));
    }

    [DebuggerStepThrough]
    public static bool IsXElementDeepEqual(this XElement xe1, XElement xe2)
    {
        return XNode.DeepEquals(xe1, xe2);
    }

    [DebuggerStepThrough]
    public static bool IsXElementEqual(this XElement xe1, XElement xe2)
    {
        XNodeEqualityComparer comparer = new XNodeEqualityComparer();
        return comparer.Equals(xe1, xe2);
    }

    /// <summary>
    /// Validates both elements against the schema set and compares their normalized forms.
    /// </summary>
    public static bool IsXElementsNormalizedEqual(this XElement xe1, XElement xe2, XmlSchemaSet xss)
    {
        // Validate with addSchemaInfo set attaches schema type information to each node.
        // Normalization depends on it, and both elements must belong to a document, since Document
        // is dereferenced.
        if (xe1 == null || xe2 == null)
            return false;

        // The empty handler swallows validation errors, so an invalid document still goes on to
        // the comparison.
        xe1.Document.Validate(xss, (s, e) => { }, true);
        xe2.Document.Validate(xss, (s, e) => { }, true);

        XElement normalized1 = NormalizeElement(xe1, true);
        XElement normalized2 = NormalizeElement(xe2, true);
        return XNode.DeepEquals(normalized1, normalized2);
    }

    private static IEnumerable<XAttribute> NormalizeAttributes(XElement element, bool havePSVI)
    {
        return element.Attributes()
                      .Where(a => !a.IsNamespaceDeclaration && a.Name != Xsi.schemaLocation && a.Name != Xsi.noNamespaceSchemaLocation)
                      .OrderBy(a => a.Name.NamespaceName)
                      .ThenBy(a => a.Name.LocalName)
                      .Select(a =>
                      {
                          if (havePSVI)
                          {
                              IXmlSchemaInfo schemaInfo = a.GetSchemaInfo();
                              // An attribute with no schema type maps to null, and XElement skips
                              // null content, so such attributes drop out of the comparison.
                              if (schemaInfo == null || schemaInfo.SchemaType == null)
                                  return null;

                              // Typed values are rebuilt from the parsed value, so spellings like
                              // "1" and "true", or "1.0" and "1", compare equal. Hex and language
                              // values are compared ignoring case.
                              switch (schemaInfo.SchemaType.TypeCode)
                              {
                                  case XmlTypeCode.Boolean:
                                      return new XAttribute(a.Name, (bool)a);
                                  case XmlTypeCode.DateTime:
                                      return new XAttribute(a.Name, (DateTime)a);
                                  case XmlTypeCode.Decimal:
                                      return new XAttribute(a.Name, decimal.Parse(a.Value, NumberStyles.Any));
                                  case XmlTypeCode.Double:
                                      return new XAttribute(a.Name, (double)a);
                                  case XmlTypeCode.Float:
                                      return new XAttribute(a.Name, (float)a);
                                  case XmlTypeCode.HexBinary:
                                  case XmlTypeCode.Language:
                                      return new XAttribute(a.Name, ((string)a).ToLower());
                              }
                          }
                          return a;
                      });
    }

    private static XNode NormalizeNode(XNode node, bool havePSVI)
    {
        // Comments and processing instructions become null, which XElement ignores, so they never
        // affect equality.
        if (node is XComment || node is XProcessingInstruction)
            return null;

        XElement element;
        if ((element = node as XElement) != null)
            return NormalizeElement(element, havePSVI);

        return node;
    }

    private static XElement NormalizeElement(XElement element, bool havePSVI)
    {
        if (havePSVI)
        {
            IXmlSchemaInfo schemaInfo = element.GetSchemaInfo();
            // An element with no schema type normalizes to null, so in a child list it disappears
            // from the comparison.
            if (schemaInfo == null || schemaInfo.SchemaType == null)
                return null;

            switch (schemaInfo.SchemaType.TypeCode)
            {
                case XmlTypeCode.Boolean:
                    return new XElement(element.Name, NormalizeAttributes(element, true), (bool)element);
                case XmlTypeCode.DateTime:
                    return new XElement(element.Name, NormalizeAttributes(element, true), (DateTime)element);
                case XmlTypeCode.Decimal:
                    return new XElement(element.Name, NormalizeAttributes(element, true), (decimal)element);
                case XmlTypeCode.Double:
                    return new XElement(element.Name, NormalizeAttributes(element, true), (double)element);
                case XmlTypeCode.Float:
                    return new XElement(element.Name, NormalizeAttributes(element, true), (float)element);
                case XmlTypeCode.HexBinary:
                case XmlTypeCode.Language:
                    return new XElement(element.Name, NormalizeAttributes(element, true), ((string)element).ToLower());
                default:
                    // Complex or other types keep their attributes and recurse into their children
                    // with the same schema mode.
                    return new XElement(element.Name, NormalizeAttributes(element, true), element.Nodes().Select(n => NormalizeNode(n, true)));
            }
        }
        return new XElement(element.Name, NormalizeAttributes(element, false), element.Nodes().Select(n => NormalizeNode(n, false)));
    }

    /// <summary>
    /// Merges the source element's child elements and attributes into the target element.
    /// </summary>
    public static bool Merge(this XElement xeTarget, XElement xeSource)
    {
        bool bMerged = true;
        // Elements are matched on local name only, so namespaces are ignored. A null side or a
        // name mismatch returns false and changes nothing.
        if (xeTarget == null || xeSource == null || !xeTarget.Name.LocalName.Equals(xeSource.Name.LocalName))
        {
            bMerged = false;
        }
        else
        {
            if (xeSource.HasElements)
            {
                xeSource.Elements().ForEach(xe =>
                {
                    // A child is matched to the first target child with the same local name. A
                    // missing child is added as a deep copy, and an existing one is merged
                    // recursively. Repeated same-named source children all merge into that one
                    // target child.
                    if (xeTarget.Element(xe.Name.LocalName) == null)
                        xeTarget.Add(new XElement(xe));
                    else
                        xeTarget.Element(xe.Name.LocalName).Merge(xe);
                });
            }
            if (xeSource.HasAttributes)
            {
                // Source attributes overwrite target attributes of the same local name, and target
                // attributes missing from the source are kept.
                xeSource.Attributes().ForEach(attr => xeTarget.SetAttributeValue(attr.Name.LocalName, attr.Value));
            }
        }
        return bMerged;
    }

    /// <summary>
    /// Compares the elements and attributes of two XML trees.
    /// </summary>
    public static bool XElementsEqual(this XElement xeTarget, XElement xeSource
                                    , List<string> listOfElementsToIgnore = null
                                    , List<string> listOfAttributesToIgnore = null
                                    , Dictionary<string, string> ListOfElementMappedToAttribute = null
                                    , Dictionary<string, string> ListOfElementsInSequence = null
                                    , eCompareXML eCXML = eCompareXML.None)
    {
        bool bEqual = true;
        // Both trees are flattened in document order, the root first, and position i in one list
        // is compared with position i in the other.
        IEnumerable<XElement> targetElements = xeTarget.DescendantNodesAndSelf().OfType<XElement>();
        IEnumerable<XElement> sourceElements = xeSource.DescendantNodesAndSelf().OfType<XElement>();
        IEnumerable<XAttribute> targetAttributes = xeTarget.DescendantsAndSelf().Attributes();
        IEnumerable<XAttribute> sourceAttributes = xeSource.DescendantsAndSelf().Attributes();
        int iTargetElements = targetElements.Count();
        int iSourceElements = sourceElements.Count();
        int iTargetAttributes = targetAttributes.Count();
        int iSourceAttributes = sourceAttributes.Count();

        if (eCXML == eCompareXML.None)
        {
            bEqual = iTargetElements == iSourceElements && iTargetAttributes == iSourceAttributes;
        }
        else if ((eCXML & eCompareXML.IgnoreIfMissingAttributeFromTarget) == eCompareXML.IgnoreIfMissingAttributeFromTarget
              || (eCXML & eCompareXML.IgnoreIfMissingAttributeFromSource) == eCompareXML.IgnoreIfMissingAttributeFromSource)
        {
            bEqual = iTargetAttributes == iSourceAttributes;
        }
        else if ((eCXML & eCompareXML.IgnoreIfMissingElementFromTarget) == eCompareXML.IgnoreIfMissingElementFromTarget
              || (eCXML & eCompareXML.IgnoreIfMissingElementFromSource) == eCompareXML.IgnoreIfMissingElementFromSource)
        {
            bEqual = iTargetElements == iSourceElements;
        }

        bool bIgnoreMissingElements = (eCXML & eCompareXML.IgnoreIfMissingElementFromTarget) == eCompareXML.IgnoreIfMissingElementFromTarget
                                   || (eCXML & eCompareXML.IgnoreIfMissingElementFromSource) == eCompareXML.IgnoreIfMissingElementFromSource;
        bool bDifferentElementCount = iTargetElements != iSourceElements;

        if (bEqual)
        {
            for (int i = 0; i < targetElements.Count(); i++)
            {
                XElement TargetXE = targetElements.ElementAt(i);
                string xeTargetName = TargetXE.Name.LocalName;

                if (listOfElementsToIgnore != null && listOfElementsToIgnore.Count > 0 && listOfElementsToIgnore.Any(ign => ign.Equals(xeTargetName)))
                    continue;

                bool bMapped = ListOfElementMappedToAttribute != null
                            && ListOfElementMappedToAttribute.Any(kv => TargetXE.Name.LocalName.Equals(kv.Key));
                string MappingAttr = bMapped ? ListOfElementMappedToAttribute[TargetXE.Name.LocalName] : string.Empty;

                XElement SourceXE = null;
                // Elements are paired by position only when the counts match and no
                // missing-element flag is set. Otherwise each target element is looked up in the
                // source by name, and by the mapped attribute's value when one is configured.
                if (!bIgnoreMissingElements && !bDifferentElementCount)
                {
                    SourceXE = sourceElements.ElementAt(i);
                }
                else
                {
                    // For a mapped element, the target element must carry the mapped attribute,
                    // since its value is read directly.
                    SourceXE = bMapped
                        ? sourceElements.FirstOrDefault(sourceXE => sourceXE.Name.LocalName.Equals(xeTargetName)
                                                                 && sourceXE.IsXAttributeExistAndNotNull(MappingAttr)
                                                                 && sourceXE.Attribute(MappingAttr).Value.Equals(TargetXE.Attribute(MappingAttr).Value))
                        : sourceElements.FirstOrDefault(sourceXE => sourceXE.Name.LocalName.Equals(xeTargetName));
                }

                // A target element with no source match fails the comparison unless
                // IgnoreIfMissingElementFromSource is set, in which case it is skipped.
                if (SourceXE == null && (eCXML & eCompareXML.IgnoreIfMissingElementFromSource) != eCompareXML.IgnoreIfMissingElementFromSource)
                {
                    Trace.WriteLine(xeTargetName, "Missing XElement");
                    bEqual = false;
                    break;
                }
                if (SourceXE == null)
                    continue;

                foreach (XAttribute TargetXA in TargetXE.Attributes())
                {
                    if (listOfAttributesToIgnore != null && listOfAttributesToIgnore.Count > 0 && listOfAttributesToIgnore.Any(ign => ign.Equals(TargetXA.Name.LocalName)))
                        continue;

                    if (SourceXE.IsXAttributeExist(TargetXA.Name.LocalName))
                    {
                        XAttribute SourceXA = SourceXE.Attribute(TargetXA.Name.LocalName);
                        // Values are first compared as text, ignoring case under the current
                        // culture. Then they are compared as integers and then as doubles, so "5"
                        // and "5.0" are equal.
                        if (TargetXA.Value.Equals(SourceXA.Value, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        int iTargetValue = -1;
                        int iSourceValue;
                        if (int.TryParse(TargetXA.Value, out iTargetValue) && int.TryParse(SourceXA.Value, out iSourceValue) && iTargetValue == iSourceValue)
                        {
                            bEqual = true;
                            continue;
                        }

                        double dTargetValue, dSourceValue;
                        // double.TryParse uses the current culture, so the decimal separator that
                        // counts depends on the machine settings.
                        if (double.TryParse(TargetXA.Value, out dTargetValue) && double.TryParse(SourceXA.Value, out dSourceValue) && dTargetValue == dSourceValue)
                        {
                            bEqual = true;
                            continue;
                        }

                        bEqual = false;
                        break;
                    }

                    // This point is reached only when the source element lacks the attribute. That
                    // fails the comparison unless IgnoreIfMissingAttributeFromSource is set.
                    if ((eCXML & eCompareXML.IgnoreIfMissingAttributeFromSource) != eCompareXML.IgnoreIfMissingAttributeFromSource)
                    {
                        Trace.WriteLine(TargetXA.Name.LocalName, "Missing XAttribute");
                        bEqual = false;
                        break;
                    }
                }
                if (!bEqual)
                    break;
            }
        }
        return bEqual;
    }

    [DebuggerStepThrough]
    public static bool CloneXElementsMatchingAttributes(this XElement xeTarget, XElement xeSource, List<string> ListOfAttrNamesToExclude)
    {
        return xeTarget.CloneXElementsMatchingAttributes(xeSource, ListOfAttrNamesToExclude, eCloneXElementsAttributes.MatchingAttributes);
    }

    /// <summary>
    /// Copies the attributes of the source tree onto the target tree with the same structure.
    /// </summary>
    [DebuggerStepThrough]
    public static bool CloneXElementsMatchingAttributes(this XElement xeTarget, XElement xeSource, List<string> ListOfAttrNamesToExclude, eCloneXElementsAttributes eClone)
    {
        bool bSuccess = true;
        IEnumerable<XElement> targetElements = xeTarget.DescendantNodesAndSelf().OfType<XElement>();
        IEnumerable<XElement> sourceElements = xeSource.DescendantNodesAndSelf().OfType<XElement>();
        int iCount = targetElements.Count();
        bool bNoExclusions = ListOfAttrNamesToExclude == null;
        bool bMatching = eClone == eCloneXElementsAttributes.MatchingAttributes;
        bool bMatchingAndNullMissing = eClone == eCloneXElementsAttributes.MatchingAttributesAndNullMissing;
        bool bCopyMissing = eClone == eCloneXElementsAttributes.CopyMissingAttribute;

        // Copying only happens when both trees have the same number of elements. Elements are
        // paired by position in document order, and the copy stops at the first pair whose local
        // names differ, leaving earlier pairs already changed.
        if (iCount == sourceElements.Count())
        {
            for (int i = 0; i < iCount; i++)
            {
                if (i >= targetElements.Count() || i >= sourceElements.Count())
                    break;

                XElement xeTargetElement = targetElements.ElementAt(i);
                XElement xeSourceElement = sourceElements.ElementAt(i);
                if (!xeTargetElement.Name.LocalName.Equals(xeSourceElement.Name.LocalName))
                {
                    bSuccess = false;
                    break;
                }

                foreach (XAttribute xaFound in xeSourceElement.Attributes())
                {
                    if (bNoExclusions || !ListOfAttrNamesToExclude.Any(exc => exc.Equals(xaFound.Name.LocalName)))
                    {
                        string attrName = xaFound.Name.LocalName;
                        // In the matching modes only attributes that are absent or different are
                        // written. In CopyMissingAttribute mode every source attribute that is not
                        // excluded is written, which overwrites existing values too.
                        if (((bMatching || bMatchingAndNullMissing)
                              && (!xeTargetElement.IsXAttributeExist(attrName)
                                  || (xeTargetElement.IsXAttributeExist(attrName) && !xeTargetElement.Attribute(attrName).Value.Equals(xaFound.Value))))
                            || bCopyMissing)
                        {
                            xeTargetElement.SetAttributeValue(attrName, xaFound.Value);
                        }
                    }
                }

                if (bMatchingAndNullMissing)
                {
                    IEnumerable<string> targetAttrNames = xeTargetElement.Attributes().Select(attr => attr.Name.LocalName);
                    IEnumerable<string> sourceAttrNames = xeSourceElement.Attributes().Select(attr => attr.Name.LocalName);
                    // ToList takes a snapshot first, because removing attributes while the lazy
                    // query runs would change the sequence being enumerated.
                    foreach (string attrName in targetAttrNames.Except(sourceAttrNames).ToList())
                    {
                        // Setting an attribute value to null removes the attribute, so the target
                        // keeps only names the source also has.
                        xeTargetElement.SetAttributeValue(attrName, null);
                    }
                }
            }
        }
        else
        {
            bSuccess = false;
        }
        return bSuccess;
    }

    [DebuggerStepThrough]
    public static Window GetParentWindow(this FrameworkElement current)
    {
        if (current is Window)
            return current as Window;
        if (current.Parent is FrameworkElement)
            return GetParentWindow(current.Parent as FrameworkElement);
        return null;
    }

    [DebuggerStepThrough]
    public static object FindSpecificElement(this XObject xo, string xeName)
    {
        // An attribute is resolved through its owning element, and an attribute with no parent
        // throws here.
        if (xo is XAttribute)
            return xo.Parent.FindSpecificElement(xeName);
        if (xo is XElement)
            return ((XElement)xo).AncestorsAndSelf().SingleOrDefault(xele => xele.Name.LocalName.Equals(xeName));
        return null;
    }

    /// <summary>
    /// Builds the XML path from the given node up to the element with the specified name,
    /// keeping the mapped attributes of each element.
    /// </summary>
    [DebuggerStepThrough]
    public static object FindSpecificElementAndBuildXML(this XObject xo, string xeName, XElement xeBuiltXML, List<KeyValuePair<string, string>> EleAttrMapping)
    {
        XObject Xo = xo;
        if (Xo.Parent != null && Xo is XAttribute)
        {
            XAttribute xa = (XAttribute)Xo;
            // When the attribute's own element is the stop element, the result is that element
            // alone, holding the attribute and any mapped attributes.
            if (Xo.Parent.Name.LocalName.Equals(xeName))
            {
                if (EleAttrMapping != null && EleAttrMapping.Count(kv => kv.Key.Equals(Xo.Parent.Name.LocalName)) > 0)
                {
                    XElement xeTemp = new XElement(Xo.Parent.Name.LocalName);
                    EleAttrMapping.ForEach(kv =>
                    {
                        if (kv.Key.Equals(Xo.Parent.Name.LocalName) && Xo.Parent.Attribute(kv.Value) != null)
                            xeTemp.Add(new XAttribute(Xo.Parent.Attribute(kv.Value).Name.LocalName, Xo.Parent.Attribute(kv.Value).Value));
                    });
                    // The mapped attributes come first, and the starting attribute is added only
                    // if a mapped attribute of the same name is not already there. This avoids a
                    // duplicate-attribute exception.
                    if (xeTemp.Attribute(xa.Name.LocalName) == null)
                        xeTemp.Add(new XAttribute(xa.Name.LocalName, xa.Value));
                    return xeTemp;
                }
                return new XElement(Xo.Parent.Name.LocalName, new XAttribute(xa.Name.LocalName, xa.Value));
            }
            else
            {
                XElement xeTemp = new XElement(Xo.Parent.Name.LocalName);
                if (EleAttrMapping != null && EleAttrMapping.Count(kv => kv.Key.Equals(Xo.Parent.Name.LocalName)) > 0)
                {
                    EleAttrMapping.ForEach(kv =>
                    {
                        if (kv.Key.Equals(Xo.Parent.Name.LocalName) && Xo.Parent.Attribute(kv.Value) != null)
                            xeTemp.Add(new XAttribute(Xo.Parent.Attribute(kv.Value).Name.LocalName, Xo.Parent.Attribute(kv.Value).Value));
                    });
                }
                if (xeTemp.Attribute(xa.Name.LocalName) == null)
                    xeTemp.Add(new XAttribute(xa.Name.LocalName, xa.Value));
                // Otherwise the element around the attribute is built and then passed up as the
                // starting point of the element walk.
                return Xo.Parent.FindSpecificElementAndBuildXML(xeName, xeTemp, EleAttrMapping);
            }
        }

        if (Xo is XElement)
        {
            // The walk goes up from the parent. Each ancestor wraps the XML built so far, and the
            // walk stops after wrapping in the element with the requested name. If no ancestor has
            // that name, the wrapping goes all the way up to the root.
            foreach (XElement xele in ((XElement)Xo).Ancestors())
            {
                if (xele.Name.LocalName.Equals(xeName))
                {
                    if (EleAttrMapping != null && EleAttrMapping.Count(kv => kv.Key.Equals(xele.Name.LocalName)) > 0)
                    {
                        XElement xeTemp = new XElement(xele.Name.LocalName);
                        EleAttrMapping.ForEach(kv =>
                        {
                            if (kv.Key.Equals(xele.Name.LocalName) && xele.Attribute(kv.Value) != null)
                                xeTemp.Add(new XAttribute(xele.Attribute(kv.Value).Name.LocalName, xele.Attribute(kv.Value).Value));
                        });
                        xeBuiltXML = new XElement(xele.Name.LocalName, xeTemp.Attributes(), xeBuiltXML);
                    }
                    else
                    {
                        xeBuiltXML = new XElement(xele.Name.LocalName, xeBuiltXML);
                    }
                    break;
                }

                if (EleAttrMapping != null && EleAttrMapping.Count(kv => kv.Key.Equals(xele.Name.LocalName)) > 0)
                {
                    XElement xeTemp = new XElement(xele.Name.LocalName);
                    EleAttrMapping.ForEach(kv =>
                    {
                        if (kv.Key.Equals(xele.Name.LocalName) && xele.Attribute(kv.Value) != null)
                            xeTemp.Add(new XAttribute(xele.Attribute(kv.Value).Name.LocalName, xele.Attribute(kv.Value).Value));
                    });
                    xeBuiltXML = new XElement(xele.Name.LocalName, xeTemp.Attributes(), xeBuiltXML);
                }
                else
                {
                    xeBuiltXML = new XElement(xele.Name.LocalName, xeBuiltXML);
                }
            }
            return xeBuiltXML;
        }
        return null;
    }

    [DebuggerStepThrough]
    public static bool IsModal(this Window window)
    {
        // The private field is read through reflection, so this depends on the internals of the
        // WPF Window class. If the field is not found, GetField returns null and the call throws.
        return (bool)typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
    }

    [DebuggerStepThrough]
    public static bool IsZeroOrNaN(this double sender)
    {
        return sender == 0 || double.IsNaN(sender);
    }

    [DebuggerStepThrough]
    public static bool NotNullAndEmpty(this object obj)
    {
        if (obj != null && obj is ICollection)
            return ((ICollection)obj).Count > 0;
        return obj != null && !string.IsNullOrEmpty(obj.ToString());
    }

    [DebuggerStepThrough]
    public static bool NotNullEmptyWhiteSpace(this string Str)
    {
        return !string.IsNullOrEmpty(Str) && !string.IsNullOrWhiteSpace(Str);
    }

    [DebuggerStepThrough]
    public static bool IsKeyValuePairDefault<T, U>(this KeyValuePair<T, U> kvp)
    {
        // This is true for a pair whose key and value are both their defaults, such as what
        // FirstOrDefault returns when nothing is found.
        return kvp.Equals(default(KeyValuePair<T, U>));
    }

    [DebuggerStepThrough]
    public static bool IsKeyValuePairNotDefault<T, U>(this KeyValuePair<T, U> kvp)
    {
        return !kvp.Equals(default(KeyValuePair<T, U>));
    }

    [DebuggerStepThrough]
    public static string RemoveStrFromEnd(this string str, string toRemove)
    {
        // The test ignores case, but the cut removes toRemove.Length characters from the end of
        // the original text.
        if (str.ToLower().EndsWith(toRemove.ToLower()))
            return str.Substring(0, str.Length - toRemove.Length);
        return str;
    }

    [DebuggerStepThrough]
    public static string RemoveStrFromBeginning(this string str, string toRemove)
    {
        if (str.ToLower().StartsWith(toRemove.ToLower()))
            return str.Substring(toRemove.Length);
        return str;
    }

    [DebuggerStepThrough]
    public static bool TryGetValueFromAttribute(this XElement element, string attName, StringBuilder output)
    {
        // The builder is cleared even when the attribute is missing, so a false result leaves it
        // empty.
        output.Clear();
        XAttribute attr = element.Attribute(attName);
        if (attr == null)
            return false;
        output.Append(attr.Value);
        return true;
    }

    [DebuggerStepThrough]
    public static bool TryGetValueFromAttribute<T>(this XElement element, string attName, out T output)
    {
        XAttribute attr = element.Attribute(attName);
        if (attr == null)
        {
            output = default(T);
            return false;
        }
        if (typeof(T) == typeof(bool))
        {
            // Booleans use the XML rules, so only "true", "false", "1" and "0" are accepted, and
            // anything else throws.
            object value = XmlConvert.ToBoolean(attr.Value);
            output = (T)value;
            return true;
        }
        output = (T)FixedConvert.ChangeType(attr.Value, typeof(T));
        return true;
    }

    [DebuggerStepThrough]
    public static bool TryGetValueFromAttribute<T>(this XElement element, string attName, out T output, T defaultValue)
    {
        XAttribute attr = element.Attribute(attName);
        if (attr == null)
        {
            output = defaultValue;
            return false;
        }
        // An empty attribute returns true with the default value, and so does a failed conversion
        // in the catch below.
        if (string.IsNullOrEmpty(attr.Value))
        {
            output = defaultValue;
            return true;
        }
        if (typeof(T) == typeof(bool))
        {
            object value = XmlConvert.ToBoolean(attr.Value);
            output = (T)value;
            return true;
        }
        try
        {
            output = (T)FixedConvert.ChangeType(attr.Value, typeof(T));
            return true;
        }
        catch
        {
            output = defaultValue;
            return true;
        }
    }

    [DebuggerStepThrough]
    public static string GetAttributeValue(this XElement element, string name)
    {
        XAttribute attr = element != null ? element.Attribute(name) : null;
        return attr == null ? string.Empty : attr.Value;
    }

    [DebuggerStepThrough]
    public static T GetAttributeValue<T>(this XElement element, string name) where T : class
    {
        XAttribute attr = element != null ? element.Attribute(name) : null;
        if (attr == null)
            return null;
        // An XAttribute can only be returned as a T that XAttribute derives from, and any other T
        // gives null.
        return attr as T;
    }

    [DebuggerStepThrough]
    public static byte[] ToByteArray(this BitArray bits)
    {
        // The result has one byte for every 8 bits, plus one byte for any bits left over. For
        // example, 10 bits give 2 bytes.
        int numBytes = bits.Count / 8;
        if (bits.Count % 8 != 0)
            numBytes++;

        byte[] bytes = new byte[numBytes];
        int byteIndex = 0;
        int bitIndex = 0;
        for (int i = 0; i < bits.Count; i++)
        {
            // Bit 0 goes into the most significant position of byte 0. This is the reverse of the
            // order BitArray.CopyTo uses.
            if (bits[i])
                bytes[byteIndex] |= (byte)(1 << (7 - bitIndex));

            bitIndex++;
            if (bitIndex == 8)
            {
                bitIndex = 0;
                byteIndex++;
            }
        }
        return bytes;
    }

    [DebuggerStepThrough]
    public static int ToInt(this BitArray bitArray)
    {
        // CopyTo fills the int from the low bits upward. The BitArray must fit in 32 bits, or
        // CopyTo throws.
        int[] array = new int[1];
        bitArray.CopyTo(array, 0);
        return array[0];
    }

    [DebuggerStepThrough]
    public static string StackTraceToString()
    {
        StringBuilder sb = new StringBuilder(256);
        StackFrame[] frames = new StackTrace().GetFrames();
        if (frames != null)
        {
            // The loop starts at 1 to leave out this method's own frame.
            for (int i = 1; i < frames.Length; i++)
            {
                MethodBase method = frames[i].GetMethod();
                sb.Append(string.Format("{0}:{1}\n", method.ReflectedType != null ? method.ReflectedType.Name : string.Empty, method.Name));
            }
        }
        return sb.ToString();
    }

    [DebuggerStepThrough]
    public static byte[] GetFileHash(string fileName)
    {
        // HashAlgorithm.Create with no name returns the platform's default algorithm.
        HashAlgorithm hashAlgorithm = HashAlgorithm.Create();
        using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
            return hashAlgorithm.ComputeHash(stream);
        }
    }

    [DebuggerStepThrough]
    public static bool CompareHash(byte[] hash1, byte[] hash2)
    {
        return hash1.SequenceEqual(hash2);
    }

    /// <summary>
    /// Gets the next free file names, numbered by the counter, for the given files.
    /// </summary>
    [DebuggerStepThrough]
    public static Dictionary<string, string> GetNextFileNames(List<string> ListOfFileNames, ref int currentCount)
    {
        // An empty or null list returns an empty map and leaves the counter unchanged.
        if (!ListOfFileNames.NotNullAndEmpty())
            return new Dictionary<string, string>();

        Dictionary<string, string> dictNewFileNames = null;
        // The loop only ends when a count is found that is free for every file. currentCount is
        // left at the count that was used.
        while (dictNewFileNames == null)
        {
            dictNewFileNames = new Dictionary<string, string>();
            currentCount = currentCount + 1;
            foreach (string fileName in ListOfFileNames)
            {
                string directory = Path.GetDirectoryName(fileName);
                string fileNameNoExt = Path.GetFileNameWithoutExtension(fileName);
                string ext = Path.GetExtension(fileName);
                if (fileNameNoExt != null)
                {
                    string[] parts = fileNameNoExt.Split('_');
                    string baseFileName = parts[0];
                    // Each file name must contain an underscore, because the part after it becomes
                    // the suffix in brackets. Without one, parts[1] throws.
                    string suffix = parts[1];
                    int count = currentCount;
                    string strBase = string.IsNullOrEmpty(baseFileName) ? string.Empty : string.Format("{0} ", baseFileName);

                    // If any file numbered with the current count already exists, with any
                    // bracketed suffix, the whole set is dropped and the next count is tried. This
                    // keeps every file in the batch on the same number.
                    if (Directory.GetFiles(directory, string.Format("{0}{1}*{2}", strBase, count, ext))
                                 .Where(x => Regex.IsMatch(x, string.Format("\\\\{0}{1} \\(.*?\\){2}", strBase, count, ext)))
                                 .Count() > 0)
                    {
                        dictNewFileNames = null;
                        break;
                    }

                    // The new name has the form "dir\base N (suffix).ext". For example, "a_x.txt"
                    // with a counter of 3 becomes "dir\a 3 (x).txt".
                    string newFileName = string.Format("{0}\\{1}{2} ({3}){4}", directory, strBase, currentCount, suffix, ext);
                    if (File.Exists(newFileName))
                    {
                        dictNewFileNames = null;
                        break;
                    }
                    dictNewFileNames.Add(fileName, newFileName);
                }
            }
        }
        return dictNewFileNames;
    }

    [DebuggerStepThrough]
    public static T? GetXAttrValue<T>(this XAttribute xa) where T : struct
    {
        try
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Only FormatException maps to null. Overflow or an invalid cast still throws.
            return xa != null ? (T?)FixedConvert.ChangeType(xa.Value, type) : null;
        }
        catch (FormatException)
        {
            return null;
        }
    }

    [DebuggerStepThrough]
    public static T GetXAttrValueOrDefault<T>(this XAttribute xa, T tDefault) where T : struct
    {
        try
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return xa == null ? tDefault : (T)FixedConvert.ChangeType(xa.Value, type);
        }
        catch (FormatException)
        {
            return tDefault;
        }
    }

    //---------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Gets the Enum values in a nullable type.
    /// </summary>
    /// <typeparam name="T">Enum type.</typeparam>
    /// <param name="input">String value to parse.</param>
    /// <returns>Nullable Enumeration value</returns>
    /// <remarks></remarks>
    [DebuggerStepThrough]
    public static T? ParseEnum<T>(String input) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("Generic Type 'T' must be an Enum");
        }

        // The name check ignores case and surrounding spaces. Numeric strings are never accepted,
        // because they match no enum name.
        if (!string.IsNullOrEmpty(input) && Enum.GetNames(typeof(T))
                                                .Any(e => e.Trim().ToUpperInvariant() == input.Trim().ToUpperInvariant()))
        {
            // The untrimmed input is parsed, which Enum.Parse accepts because it trims the text
            // itself.
            return (T)Enum.Parse(typeof(T), input, true);
        }

        return null;
    }
    /// <summary>
    /// Parses the with default.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value">The value.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static T ParseWithDefault<T>(string value, T defaultValue = default(T)) where T : struct
    {
        T result;
        // Enum.TryParse also accepts numeric strings, including values the enum does not define.
        return Enum.TryParse(value, true, out result) ? result : defaultValue;
    }


    /// <summary>
    /// Tries the enter.
    /// </summary>
    /// <param name="lockObject">The lock object.</param>
    /// <param name="work">The work.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static bool TryEnter(object lockObject, Action work)
    {
        // A lock that is already held returns false at once and skips the work. Monitor.Exit in
        // finally releases the lock even if the work throws.
        if (Monitor.TryEnter(lockObject))
        {
            try
            { work(); }
            finally { Monitor.Exit(lockObject); }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tries the enter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lockObject">The lock object.</param>
    /// <param name="work">The work.</param>
    /// <param name="t">The t.</param>
    /// <param name="timespan">The timespan.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static bool TryEnter<T>(object lockObject, Action<T> work, T t, TimeSpan timespan) where T : class
    {
        if (Monitor.TryEnter(lockObject, timespan))
        {
            try
            { work(t); }
            finally { Monitor.Exit(lockObject); }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tries the enter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <param name="lockObject">The lock object.</param>
    /// <param name="work">The work.</param>
    /// <param name="t">The t.</param>
    /// <param name="u">The u.</param>
    /// <param name="timespan">The timespan.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static bool TryEnter<T, U>(object lockObject, Action<T, U> work, T t, U u, TimeSpan timespan) where T : class where U : class
    {
        if (Monitor.TryEnter(lockObject))
        {
            try
            {
                work(t, u);
                // The lock is held while the thread sleeps after the work, so other callers stay
                // blocked for the full timespan. Unlike the other overloads, the lock is tried
                // without a timeout.
                Thread.Sleep(timespan);
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// Determines if it is null empty empty space.
    /// </summary>
    /// <param name="str">The Str.</param>
    /// <returns>
    ///   <c>true</c> if [is null empty empty space] [the specified Str]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsNullEmptyEmptySpace(this string str)
    {
        // IsNullOrWhiteSpace already covers null and empty, so this is true for null, "" and
        // all-whitespace text.
        return string.IsNullOrEmpty(str) || string.IsNullOrWhiteSpace(str);
    }

    /// <summary>
    /// Returns true if string Is Not null or empty or empty space
    /// </summary>
    /// <param name="str">The Str.</param>
    /// <returns>
    ///   <c>true</c> if [is N ot null or empty or empty space] [the specified Str]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsNOTNullOrEmptyOrEmptySpace(this string str)
    {
        return (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str.Trim()));
    }


    /// <summary>
    /// Determines whether [is user control fully visible] [the specified element].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="container">The container.</param>
    /// <returns>
    ///   <c>true</c> if [is user control fully visible] [the specified element]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsUserControlTrulyVisible(FrameworkElement element, FrameworkElement container)
    {
        if (!element.IsVisible)
        {
            return false;
        }

        // TransformToAncestor throws InvalidOperationException when the container is not an
        // ancestor of the element.
        Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
        Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);

        // A zero-size container or element is never treated as visible, even if one rectangle
        // contains the other.
        return !rect.Equals(ZEROs) && !bounds.Equals(ZEROs) && rect.Contains(bounds);
    }

    /// <summary>
    /// Determines whether [is user control partially visible] [the specified element].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="container">The container.</param>
    /// <returns>
    ///   <c>true</c> if [is user control partially visible] [the specified element]; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsUserControlPartiallyVisible(this FrameworkElement element, FrameworkElement container)
    {
        Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
        Rect rect = new Rect(new Point(0.0, 0.0), container.RenderSize);
        Rect intersection = Rect.Intersect(rect, bounds);

        // Rect.Intersect returns Rect.Empty when the two rectangles do not overlap. Rectangles
        // that only touch at an edge give a zero-size rect that is not Empty, so they count as
        // visible.
        return !bounds.Equals(ZEROs) && intersection != Rect.Empty ? true : false;
    }

    //--------------------------------------------------------------------------------------------------------------------



    /// <summary>
    /// Gets the visual relative position.
    /// </summary>
    /// <param name="This"></param>
    /// <param name="element">The element.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static System.Windows.Point GetPosition(this Visual This, Visual element)
    {
        return element.TransformToAncestor(This).Transform(new System.Windows.Point(0, 0));
    }


    //eg ListWithOrientationConverter.PreferredOrder
    /// <summary>
    /// Orders a list by preserving the preferred list order
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="originalList">The original list.</param>
    /// <param name="preferredOrder">The preferred order.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static List<T> OrderByUsingIndexOf<T>(this List<T> originalList, List<T> preferredOrder)
    {
        // If no item appears in the preferred list, the same list instance is returned instead of
        // a new one.
        if (!preferredOrder.Any(p => originalList.Contains(p)))
            return originalList;

        // Items not in the preferred list get int.MaxValue and so sort after all the preferred
        // ones. OrderBy is stable, so they keep their original order among themselves.
        return originalList.OrderBy<T, int>(t => (preferredOrder.IndexOf(t) == -1) ? int.MaxValue : preferredOrder.IndexOf(t)).ToList<T>();
    }

    /// <summary>
    /// Determines whether [is current mouse coordinate within control relative2 window] [the specified element].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>
    ///   <c>true</c> if [is current mouse coordinate within control relative2 window] [the specified element]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsCurrentMouseCoordinateWithinControlRelative2Window(this FrameworkElement element)
    {
        // The mouse is tested against the application's main window, so the element must be inside
        // that window's visual tree, or TransformToAncestor throws.
        Window window = Application.Current.MainWindow;

        Point mouseRelativeWindow = Mouse.GetPosition(window);
        GeneralTransform transform = element.TransformToAncestor(window);

        Point p1 = transform.Transform(new Point(0, 0));
        Point p2 = transform.Transform(new Point(element.ActualWidth, element.ActualHeight));
        Rect r1 = new Rect(p1, p2);

        return isPointinRectangle(mouseRelativeWindow, r1);
    }

    /// <summary>
    /// Determines whether [is current mouse coordinate within control relative2 containing cntrl] [the specified element].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="Cntrl">The CNTRL.</param>
    /// <returns>
    ///   <c>true</c> if [is current mouse coordinate within control relative2 containing cntrl] [the specified element]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsCurrentMouseCoordinateWithinControlRelative2ContainingCntrl(this FrameworkElement element, FrameworkElement Cntrl)
    {
        bool isMouseControl = false;

        try
        {
            Point mouseRelativeWindow = Mouse.GetPosition(Cntrl);
            GeneralTransform transform = element.TransformToAncestor(Cntrl);

            Point p1 = transform.Transform(new Point(0, 0));
            Point p2 = transform.Transform(new Point(element.ActualWidth, element.ActualHeight));
            Rect r1 = new Rect(p1, p2);

            isMouseControl = isPointinRectangle(mouseRelativeWindow, r1);

        }
        catch (InvalidOperationException) { }

        return isMouseControl;
    }


    /// <summary>
    /// Determines whether [is pointin rectangle] [the specified p].
    /// </summary>
    /// <param name="p">The p.</param>
    /// <param name="r">The r.</param>
    /// <returns>
    ///   <c>true</c> if [is pointin rectangle] [the specified p]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    private static bool isPointinRectangle(Point p, Rect r)
    {
        bool result = false;
        // The comparisons are strict, so a point exactly on the edge is treated as outside.
        if (p.X > r.X && p.X < r.X + r.Width && p.Y > r.Y && p.Y < r.Y + r.Height)
        {
            result = true;
        }

        return result;
    }


    /// <summary>
    /// ISNs the task ready.
    /// </summary>
    /// <param name="func">The func.</param>
    /// <param name="ts">The ts.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static Nullable<bool> IsTaskReady(Func<bool> func, TimeSpan ts)
    {
        // The task is run on the thread pool. If it does not finish within ts, null is returned
        // and the task keeps running in the background.
        var testTask = new Task<bool>(func);
        testTask.Start();

        if (testTask.Wait(ts))
            return (Nullable<bool>)testTask.Result;
        return null;
    }

    /// <summary>
    /// Determines whether [is mapped path ready] [the specified path].
    /// Test Case: Determine whether a folder structured has been Mapped to a drive as S:\....   AND
    /// determine whether the file can still be found even though the path has been Un-Mapped.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="ts">The timespan.</param>
    /// <returns>
    ///   <c>true</c> if [is mapped path ready] [the specified path]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsMappedPathReady(string path, TimeSpan ts)
    {
        var testTask = new Task<bool>(() => Directory.Exists(path));
        testTask.Start();
        // A directory check that times out returns false, and the check itself keeps running.
        return testTask.Wait(ts) && testTask.Result;
    }

    /// <summary>
    /// Determines whether [is file locked] [the specified file].
    /// Usage: bool flag = IsFileLocked(new FileInfo(filePath));
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    ///   <c>true</c> if [is file locked] [the specified file]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsFileLocked(FileInfo file)
    {
        FileStream stream = null;

        try
        {
            // An IOException of any kind, a missing file included, is reported as locked.
            stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
        }
        catch (IOException)
        {
            //the file is unavailable because it is:
            //still being written to
            //or being processed by another thread
            //or does not exist (has already been processed)
            return true;
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }

        //file is not locked
        return false;
    }


    /// <summary>
    /// Determines whether [is file locked] [the specified file].
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="ts">The timespan.</param>
    /// <param name="InternvalsToWaitAndRetry">The certain numbersof interval to wait and retry until the file is not locked.
    /// If value is 0, this algorithm will return immediately. Specify a number greather than 0, if you are expecting the 
    /// algorithm will block the calling thread and wait for the file to be unlocked.
    /// </param>
    /// <param name="fileAccess">File access. By Default it is set to Read. 
    /// This specifies the permission to be allowed for the file as to read or write or both.</param>
    /// <returns>
    ///   <c>true</c> if [is file locked] [the specified file path]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsFileLocked(string filePath, TimeSpan ts, int InternvalsToWaitAndRetry, FileAccess fileAccess = FileAccess.Read)
    {
        // A missing file is reported as not locked rather than as an error.
        if (!File.Exists(filePath)) { return false; }

        bool isLocked = true;
        int i = 0;
        // When the retry count is zero a single attempt is made with no wait. A positive count
        // gives that many attempts, each followed by a wait of ts.
        while (isLocked && (i < InternvalsToWaitAndRetry || (InternvalsToWaitAndRetry == 0 && i == 0)))
        {
            try
            {
                FileInfo file = new FileInfo(filePath);
                // Opening with FileShare.None succeeds only when no other handle is open on the
                // file. The using block closes the handle at once.
                using (file.Open(FileMode.Open, fileAccess, FileShare.None)) { }

                //file is not locked
                return false;
            }
            catch (IOException e)
            {
                // The low 16 bits of the HRESULT hold the Win32 error code. Codes 32 and 33 are
                // the sharing and lock violations, so any other IOException ends the loop and is
                // reported as not locked.
                int errorCode = Marshal.GetHRForException(e) & ((1 << 16) - 1);
                isLocked = errorCode == 32 || errorCode == 33;
                i++;
                if (InternvalsToWaitAndRetry != 0)
                    (new ManualResetEvent(false)).WaitOne(ts);
            }
        }
        return isLocked;
    }

    /// <summary>
    /// Writes to file.
    /// </summary>
    /// <param name="locker">The locker.</param>
    /// <param name="Filepath">The filepath.</param>
    /// <param name="text">The text.</param>
    [DebuggerStepThrough]
    public static void WriteToFile(object locker, string Filepath, string text)
    {
        lock (locker)
        {
            // FileMode.Create truncates an existing file, and the text is written as UTF-16.
            using (FileStream ioStream = new FileStream(Filepath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                using (StreamWriter stream = new StreamWriter(ioStream, Encoding.Unicode))
                {
                    stream.Write(text);
                }
            }
        }
    }

    /// <summary>
    /// Removes the specified element from the stack, keeping the order of the others.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="stack">The stack.</param>
    /// <param name="element">The element.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static T Remove<T>(this Stack<T> stack, T element)
    {
        // The top item is popped first. If it is not the target, the method recurses into the rest
        // of the stack and then pushes the item back, so the order of the other items is kept.
        if (stack.Count == 0) { return default(T); }
        T popped = stack.Pop();
        // A null top ends the search and is returned as if it were the match. An empty stack
        // returns the default value.
        if (popped == null || popped.Equals(element)) { return popped; } //popping top ele in stack, just return the top element
        var removed = stack.Remove(element); //else process it, pop it, and recursively remove the element
        stack.Push(popped); //then close the loop and push back the popped top element
        return removed;
    }


    /// <summary>
    /// Uppercases the first char.
    /// </summary>
    /// <param name="s">The string.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string UppercaseFirstChar(this string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // The culture-sensitive ToUpper of the current culture is used.
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    /// <summary>
    /// Truncates the byte length.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="maxLenth">The max lenth.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string TruncateByteLength(string input, int maxLenth)
    {
        string retStr = input;
        if (Encoding.UTF8.GetByteCount(input) > maxLenth)
        {
            var numOfBytes = Encoding.UTF8.GetBytes(input);
            // Decoding the first maxLenth bytes can split a multi-byte character, which then
            // decodes as a replacement character.
            retStr = Encoding.UTF8.GetString(numOfBytes, 0, maxLenth);
        }
        return retStr;
    }

    /// <summary>
    /// Truncates the and pad right byte length of a string.
    /// </summary>
    /// <param name="input">The string to be truncated if exceeding the maximum length or
    /// padded if falling short of specified length</param>
    /// <param name="maxLenth">Max length of string</param>
    /// <returns>If truncated, the remainder of the string; Otherwise, string will be padded to the right</returns>
    [DebuggerStepThrough]
    public static string TruncateAndPadRightByteLength(this string input, int maxLenth)
    {
        string retStr = input;
        int iStringLength = -1;

        int count = maxLenth;
        // The loop runs until the UTF-8 byte count equals maxLenth, or until count has dropped to
        // zero.
        while (((iStringLength = Encoding.UTF8.GetByteCount(retStr)) != maxLenth) && count != 0)
        {
            if (iStringLength < maxLenth)
            {
                // Padding to maxLenth characters always gives at least maxLenth bytes, so taking
                // the first maxLenth bytes gives a string of exactly that byte length, as long as
                // no multi-byte character is cut.
                var numOfBytes = Encoding.UTF8.GetBytes(retStr.PadRight(maxLenth));
                retStr = Encoding.UTF8.GetString(numOfBytes, 0, maxLenth);
                break;
            }
            else if (iStringLength > count)
            {
                var numOfBytes = Encoding.UTF8.GetBytes(retStr);
                // Each pass keeps only the first count bytes and then lowers count by one. A
                // multi-byte character cut at the end decodes as a replacement character, which
                // can change the byte count, so the loop measures again before going on.
                retStr = Encoding.UTF8.GetString(numOfBytes, 0, count);
                count--;
            }
        }//end:while

        return retStr;
    }

    /// <summary>
    /// Performs the above operations passed by reference to avoid mem re-allocation of temporary strings
    /// </summary>
    /// <param name="input"></param>
    /// <param name="maxLenth"></param>
    [DebuggerStepThrough]
    public static void TruncateAndPadRightByteLength(this StringBuilder input, int maxLenth)
    {
        string sTemp = input.ToString();
        int iStringLength = Encoding.UTF8.GetByteCount(sTemp);

        if (iStringLength < maxLenth)
        {
            // This pads or cuts once, on a copy, and then writes the result back into the same
            // builder. A string whose byte length already equals maxLenth is left as it is.
            var numOfBytes = Encoding.UTF8.GetBytes(sTemp.PadRight(maxLenth));
            sTemp = Encoding.UTF8.GetString(numOfBytes, 0, maxLenth);
            input.Length = 0;
            input.Append(sTemp);
        }
        else if (iStringLength > maxLenth)
        {
            var numOfBytes = Encoding.UTF8.GetBytes(sTemp);
            sTemp = Encoding.UTF8.GetString(numOfBytes, 0, maxLenth);
            input.Length = 0;
            input.Append(sTemp);
        }
    }

    /// <summary>
    /// Trims the end.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public static string TrimEnd(this string source, string value)
    {
        // The EndsWith test is culture-sensitive while LastIndexOf is ordinal, and Remove drops
        // everything from that index to the end.
        return !source.EndsWith(value) ? source : source.Remove(source.LastIndexOf(value, StringComparison.Ordinal));
    }

    /// <summary>
    /// Repeats the string with string appended.
    /// </summary>
    /// <param name="RepeatedString">The repeated string.</param>
    /// <param name="Count">The count.</param>
    /// <param name="AppendString">The append string.</param>
    /// <param name="TrimAppendedStringAtEnd">if set to <c>true</c> [trim appended string at end].</param>
    /// <returns></returns>
    public static string RepeatStringWithStrAppended(this string RepeatedString, int Count, string AppendString, bool TrimAppendedStringAtEnd = true)
    {
        StringBuilder xml = new StringBuilder(355);
        // The separator follows every copy. With trimming on, the single trailing copy is removed,
        // so 3 copies of "a" with "," give "a,a,a".
        foreach (int n in Enumerable.Range(0, Count))
        {
            xml.Append(RepeatedString).Append(AppendString);
        }

        if (TrimAppendedStringAtEnd)
            return xml.ToString().TrimEnd(AppendString);

        return xml.ToString();
    }


    //--------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Repeats the string with index appended.
    /// </summary>
    /// <param name="RepeatedString">The repeated string.</param>
    /// <param name="Count">The count.</param>
    /// <param name="StartCountAt">The start count at.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static List<string> RepeatStringWithIndexAppended(this string RepeatedString, int Count
                                                                , int StartCountAt = 0)
    {
        // The numbers run from StartCountAt. For example, "x" with Count 3 starting at 1 gives x1,
        // x2 and x3.
        return Enumerable.Range(StartCountAt, Count).Select(i => RepeatedString + i).ToList();
    }

    /// <summary>
    /// Repeats the string with index appended.
    /// </summary>
    /// <param name="RepeatedString">The repeated string.</param>
    /// <param name="ListOfIndexes">The list of indexes.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static List<string> RepeatStringWithListOfIndexesAppended(this string RepeatedString, List<int> ListOfIndexes)
    {
        return ListOfIndexes.Select(i => RepeatedString + i.ToString()).ToList();
    }

    /// <summary>
    /// Gets the index of the list of indexes for bits set true.
    /// </summary>
    /// <param name="theBitArray">The bit array.</param>
    /// <param name="ZeroBased">if set to <c>true</c> [zero based].</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static List<int> GetListOfIndexesForBitsSetTrue(this BitArray theBitArray, bool ZeroBased = true)
    {
        var lstBits = new List<int>();
        for (int i = 0; i < theBitArray.Length; i++)
        {
            if (theBitArray[i])
            {
                // With ZeroBased false each index is shifted up by one. For example, bits 0 and 2
                // set give 1 and 3.
                lstBits.Add(i + ((ZeroBased) ? 0 : 1));
            }
        }

        return lstBits;
    }

    /// <summary>
    /// Removes the whitespace.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string RemoveWhitespace(this string input)
    {
        return new string(input.ToCharArray()
            .Where(c => !Char.IsWhiteSpace(c))
            .ToArray());
    }


    /// <summary>
    /// Distincts the by.
    /// Defined keySelector delegate to prevent repetition of the Type   
    /// </summary>
    /// <typeparam name="TSource">The type of the source.</typeparam>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="keySelector">The key selector.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        var knownKeys = new HashSet<TKey>();
        foreach (TSource element in source)
        {
            // HashSet.Add returns false for a key already seen, so the first element with each key
            // is kept, in source order.
            if (knownKeys.Add(keySelector(element)))
                yield return element;
        }
    }

    /// <summary>
    /// Determines whether [is consecutive] [the specified my list].
    /// </summary>
    /// <param name="myList">My list.</param>
    /// <param name="StartAtZERO">if set to <c>true</c> [start at ZER0].</param>
    /// <returns>
    ///   <c>true</c> if [is consecutive] [the specified my list]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsConsecutive(this IEnumerable<int> myList, bool StartAtZERO = true)
    {
        if(myList==null || myList.Count()==0)
            return false;

        // When StartAtZERO is set, the first item as given, not the smallest, must be 0.
        if (StartAtZERO && myList.First() != 0)
            return false;

        // The sorted list must equal the run from its minimum, so duplicates fail the test. For
        // example, {2,0,1} passes and {0,1,1} does not.
        return myList.OrderBy(num => num).SequenceEqual(Enumerable.Range(myList.Min(), myList.Count()));
    }


    /// <summary>
    /// Determines whether [is alpha numeric] [the specified STR to check].
    /// </summary>
    /// <param name="strToCheck">The STR to check.</param>
    /// <returns>
    ///   <c>true</c> if [is alpha numeric] [the specified STR to check]; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsAlphaNumeric(this string strToCheck)
    {
        // The text must be only letters and digits and hold at least one letter. Empty text is
        // false, because Any finds no letter.
        return strToCheck.All(Char.IsLetterOrDigit)
               && strToCheck.Any(Char.IsLetter);
    }




    /// <summary>
    /// Flattens the exception.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string FlattenException(this Exception exception)
    {
        var stringBuilder = new StringBuilder();
        // The line number comes from the top frame of the outermost exception and is 0 without
        // debug symbols.
        StackFrame frame = new StackTrace(exception, true).GetFrame(0);

        stringBuilder.AppendLine("Line#:" + frame.GetFileLineNumber());

        while (exception != null)
        {
            stringBuilder.AppendLine(exception.Message);
            stringBuilder.AppendLine(exception.StackTrace);

            exception = exception.InnerException;
        }

        return stringBuilder.ToString();
    }
    /// <summary>
    /// Trims if ends with.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="suffix">The suffix.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static string TrimIfEndsWith(this string value, string suffix)
    {
        if (!value.EndsWith(suffix))
            return value;

        return value.Substring(0, value.Length - suffix.Length);
    }

    /// <summary>
    /// True when the string is null or empty, called on the string itself.
    /// </summary>
    [DebuggerStepThrough]
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }


    /// <summary>
    /// This is a wrapper method to handle 
    ///    //Exception types/reasons IO Directory.EnumerateFiles() throws as follows:
    ///    //ArgumentNullException
    ///    //ArgumentException
    ///    //DirectoryNotFoundException
    ///    //IOException
    ///    //SecurityException
    ///    //UnauthorizedAccessException
    /// </summary>
    /// <param name="action">The action.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static bool HandleEnumerateFilesDirectoriesTryCatch(Action action)
    {
        bool bSuccess = true;
        try
        {
            action();
        }
        catch (ArgumentException i_ex)
        {
            bSuccess = false;
            Trace.WriteLine(i_ex.Message);
        }
        catch (IOException ioex)
        {
            bSuccess = false;
            Trace.WriteLine(ioex.Message);
        }
        catch (UnauthorizedAccessException uaex)
        {
            bSuccess = false;
            Trace.WriteLine(uaex.Message);
        }
        catch (System.Security.SecurityException secex)
        {
            bSuccess = false;
            Trace.WriteLine(secex.Message);
        }

        return bSuccess;
    }

    /// <summary>
    /// This is a wrapper method to handle 
    ///    //Exception types/reasons IO Directory.EnumerateFiles() throws as follows:
    ///    //ArgumentException
    ///    //IOException
    ///    //SecurityException
    ///    //UnauthorizedAccessException
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="searchPattern">The search pattern.</param>
    /// <param name="SO">The so.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static IEnumerable<string> EnumerateFiles(string root, out bool Success, string searchPattern = "*"
                                                                , SearchOption SO = SearchOption.AllDirectories)
    {
        Success = true;
        try
        {
            // The enumeration is lazy, so errors met later during the walk are thrown to the
            // caller, not caught here.
            return Directory.EnumerateFiles(root, searchPattern, SO);
        }
        catch (ArgumentException i_ex)
        {
            Trace.WriteLine(i_ex.Message);
        }
        catch (IOException ioex)
        {
            Trace.WriteLine(ioex.Message);
        }
        catch (UnauthorizedAccessException uaex)
        {
            Trace.WriteLine(uaex.Message);
        }
        catch (System.Security.SecurityException secex)
        {
            Trace.WriteLine(secex.Message);
        }

        Success = false;
        return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Enumerates the paths.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="searchPattern">The search pattern.</param>
    /// <param name="SO">The so.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static IEnumerable<string> EnumeratePaths(string root, out bool Success, string searchPattern = "*"
                                                                , SearchOption SO = SearchOption.AllDirectories)
    {
        Success = true;
        try
        {
            return Directory.EnumerateDirectories(root, searchPattern, SO);
        }
        catch (ArgumentException i_ex)
        {
            Trace.WriteLine(i_ex.Message);
        }
        catch (IOException ioex)
        {
            Trace.WriteLine(ioex.Message);
        }
        catch (UnauthorizedAccessException uaex)
        {
            Trace.WriteLine(uaex.Message);
        }
        catch (System.Security.SecurityException secex)
        {
            Trace.WriteLine(secex.Message);
        }
        Success = false;
        return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Determines whether the specified pair is null.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TU"></typeparam>
    /// <param name="pair">The pair.</param>
    /// <returns>
    ///   <c>true</c> if the specified pair is null; otherwise, <c>false</c>.
    /// </returns>
    [DebuggerStepThrough]
    public static bool IsNull<T, TU>(this KeyValuePair<T, TU> pair)
    {
        return pair.Equals(default(KeyValuePair<T, TU>));
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/bb338049.aspx
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static Dictionary<HashSet<T>, U> CreateHashSetAsKeyDictionary<T, U>()
    {
        // The set comparer compares contents, so two sets with the same members find the same
        // entry.
        return new Dictionary<HashSet<T>, U>(HashSet<T>.CreateSetComparer());
    }


    /// <summary>
    /// Gets the window screen.
    /// </summary>
    /// <param name="hwnd">The HWND.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static Screen GetWindowScreen(IntPtr hwnd)
    {
        // The hwnd argument is not used, and the primary screen is always returned.
        return System.Windows.Forms.Screen.PrimaryScreen;
    }

    /// <summary>
    /// Sets the window screen.
    /// </summary>
    /// <param name="MainWindow">The main window.</param>
    /// <param name="MyWindow">The window to center.</param>
    /// <param name="TheScreen">The the screen.</param>
    [DebuggerStepThrough]
    public static void SetWindowScreen(System.Windows.Window MainWindow, System.Windows.Window MyWindow, System.Windows.Forms.Screen TheScreen)
    {
        if (TheScreen != null)
        {
            // A window that is not yet loaded needs the manual startup location, or WPF applies
            // its own placement over the position set here.
            if (!MainWindow.IsLoaded)
            {
                MainWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            }
            // Sizes in device-independent units are scaled by the primary display's DPI percentage
            // before centring. Only the primary screen's size is used, whatever screen is passed
            // in.
            var DpiPercent = Display.PrimaryDpi / 100f;
            double PrimaryScreenHeight = (System.Windows.SystemParameters.PrimaryScreenHeight * DpiPercent);
            double PrimaryScreenWidth = (System.Windows.SystemParameters.PrimaryScreenWidth * DpiPercent);
            double WidthForWindow = (MyWindow.Width * DpiPercent);
            double HeightForWindow = (MyWindow.Height * DpiPercent);

            double PointForHorzCenter = (PrimaryScreenWidth / 2.0) - (WidthForWindow / 2.0);
            double PointForVertCenter = (PrimaryScreenHeight / 2.0) - (HeightForWindow / 2.0);

            MyWindow.Left = PointForHorzCenter;
            MyWindow.Top = PointForVertCenter;
        }
    }

    /// <summary>
    /// Calculates the position that centers the given size in the working area of the screen.
    /// </summary>
    /// <param name="scr"></param>
    /// <param name="currentSizeDeviceUnits"></param>
    /// <param name="leftDeviceUnits"></param>
    /// <param name="topDeviceUnits"></param>
    [DebuggerStepThrough]
    public static void CalculateCenterScreenPosition(System.Windows.Forms.Screen scr, Size currentSizeDeviceUnits, ref double leftDeviceUnits, ref double topDeviceUnits)
    {
        Rectangle workingrectangle = scr.WorkingArea;
        double availableWidth = workingrectangle.Right - workingrectangle.Left;
        double availableHeight = workingrectangle.Bottom - workingrectangle.Top;
        // The size is centred inside the working area, which leaves out the taskbar. For example,
        // a width of 1920 and a size of 800 give a left edge of 560 plus the area's own offset.
        leftDeviceUnits = workingrectangle.Left + (availableWidth - currentSizeDeviceUnits.Width) / 2; ;
        topDeviceUnits = workingrectangle.Top + (availableHeight - currentSizeDeviceUnits.Height) / 2;
    }


    /// <summary>
    /// Gets the window center screen.
    /// </summary>
    /// <param name="MyWindow">The my window.</param>
    /// <param name="TheScreen">The the screen.</param>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static System.Windows.Rect GetWindowCenterScreen(System.Windows.Rect MyWindow
                                                          , System.Windows.Forms.Screen TheScreen)
    {
        if (TheScreen != null)
        {
            Rectangle destRectangle = TheScreen.WorkingArea;

            // The position is relative to the working area's own origin, because the area's Left
            // and Top are not added, while the returned Width and Height stay unscaled.
            var DpiPercent = Display.PrimaryDpi / 100.0;

            double PrimaryScreenHeight = (destRectangle.Height * DpiPercent);
            double PrimaryScreenWidth = (destRectangle.Width * DpiPercent);

            double WidthForWindow = (MyWindow.Width * DpiPercent);
            double HeightForWindow = (MyWindow.Height * DpiPercent);

            double PointForHorzCenter = (PrimaryScreenWidth / 2.0) - (WidthForWindow / 2.0);
            double PointForVertCenter = (PrimaryScreenHeight / 2.0) - (HeightForWindow / 2.0);

            return new System.Windows.Rect()
            {
                X = PointForHorzCenter,
                Y = PointForVertCenter,
                Width = MyWindow.Width,
                Height = MyWindow.Height
            };
        }

        return System.Windows.Rect.Empty;
    }

    public static T GetDescendantByType<T>(this Visual element) where T : class
    {
        if (element == null)
        {
            return default(T);
        }

        // Only an exact type match counts, so subclasses of T are passed over.
        if (element.GetType() == typeof(T))
        {
            return element as T;
        }

        T grid;
        grid = default(T);

        if (element is FrameworkElement)
        {
            (element as FrameworkElement).ApplyTemplate();
        }

        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
        {
            grid = GetDescendantByType<T>(VisualTreeHelper.GetChild(element, i) as Visual);

            if (grid != null)
                break;
        }

        return grid;
    }

    public static IEnumerable<int> DigitsLowToHigh(this int number)
    {
        do
        {
            // A do loop is used so that 0 still yields a single digit 0. Negative input yields one
            // negative remainder and then stops.
            yield return number % 10;
            number /= 10;
        } while (number > 0);
    }

    public static IEnumerable<int> Digits(this int value)
    {
        Stack<int> digits = new Stack<int>();
        // Zero or negative input yields no digits. Popping the stack gives the digits from most
        // significant to least.
        while (value > 0)
        {
            digits.Push(value % 10);
            value /= 10;
        }
        return digits;
    }

    /// <summary>
    /// Volatile makes a write from one thread visible to reads on other threads without a lock.
    /// </summary>
    public static volatile bool CheckForAnyErrors = false;

    #endregion
}

}
