/*
 * Extension helpers grouped by target type: WPF tree searches, design-mode detection, collection
 * iteration and insertion, XML presence checks, StringBuilder and XmlWriter shortcuts, and an enum
 * bit test. They sit in the System namespace, so any file that imports System sees them. The
 * methods do not depend on each other, though GetVisualTree calls itself recursively.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace System
{
    public static class Extensions
    {
        #region UIElement Extensions

        [Browsable(false)]
        public static IEnumerable<T> GetVisualTree<T>(this UIElement sender, DependencyObject obj) where T : UIElement
        {
            // Depth-first search below obj: a child that is a T is collected and its own children
            // are not searched, while any other child is searched recursively. The search starts
            // at obj, not at sender.
            List<T> children = new List<T>();

            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject childObj = VisualTreeHelper.GetChild(obj, i);

                if (childObj != null && childObj is T)
                {
                    children.Add((childObj as T));
                }
                else
                {
                    children.AddRange(sender.GetVisualTree<T>(childObj));
                }
            }
            return children;
        }

        /// <summary>
        /// Returns the first ancestor whose type is exactly T, not a subclass of it. It tries the
        /// logical tree first and falls back to the non-public VisualParent property when obj has
        /// no logical parent. When obj itself is already a T, obj is returned.
        /// </summary>
        public static T GetVisualParent<T>(this UIElement sender, DependencyObject obj) where T : UIElement
        {
            if (sender != null)
            {
                if (obj.GetType() != typeof(T))
                {
                    Type targetType = typeof(T);
                    if (targetType != null)
                    {
                        var parentObject = System.Windows.LogicalTreeHelper.GetParent(obj);
                        if (parentObject == null)
                        {
                            // The fallback climbs from obj's visual parent.
                            var parentObjProp = obj.GetType().GetProperty("VisualParent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance);
                            if (parentObjProp != null)
                            {
                                var pObj = parentObjProp.GetValue(obj, null) as DependencyObject;
                                if (pObj != null)
                                {
                                    DependencyObject prevLogicalParent = null;
                                    // Each pass moves to the visual parent through reflection and
                                    // then, if that node has a logical parent, jumps to the
                                    // logical parent instead. After a break the result is null
                                    // when the chain ran out, otherwise the last node cast to T,
                                    // which is non-null only if it derives from T.
                                    while (pObj.GetType() != targetType)
                                    {
                                        System.Reflection.PropertyInfo parentFrameworkElemenPropInfo = pObj.GetType().GetProperty("VisualParent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance);
                                        if (parentFrameworkElemenPropInfo != null)
                                        {
                                            pObj = (parentFrameworkElemenPropInfo.GetValue(pObj, null) as DependencyObject);

                                            prevLogicalParent = pObj != null ? System.Windows.LogicalTreeHelper.GetParent(pObj) : null;
                                            if (prevLogicalParent != null)
                                            {
                                                pObj = prevLogicalParent;
                                            }
                                            if (pObj == null)
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    return (pObj as T);
                                }
                            }
                        }
                        // This loop runs when obj has a logical parent, walking only the logical
                        // tree up to the first exact type match. It is also reached when the
                        // visual fallback found nothing to climb from; parentObject is then null
                        // and null is returned.
                        while (parentObject != null && parentObject.GetType() != targetType)
                        {
                            parentObject = System.Windows.LogicalTreeHelper.GetParent(parentObject);
                        }
                        return (parentObject as T);
                    }
                }
                return (obj as T);
            }
            return null;
        }
        #endregion

        #region DependencyObject
        [Browsable(false)]
        public static bool IsInDesignMode(this DependencyObject sender)
        {
            // Reports whether sender is being shown by a XAML designer rather than a running
            // application.
            return DesignerProperties.GetIsInDesignMode(sender);
        }
        #endregion

        #region IEnumerables

        [Browsable(false)]
        public static void ForEach<T>(this ReadOnlyCollection<T> collection, Action<T> action)
        {
            // A null collection makes this a no-op.
            if (collection == null)
                return;

            foreach (T item in collection)
                action(item);
        }

        [Browsable(false)]
        public static void ForEach<T>(this ObservableCollection<T> collection, Action<T> action)
        {
            foreach (T item in collection)
                action(item);
        }

        [Browsable(false)]
        public static T LastOrDefault<T>(this ObservableCollection<T> collection)
        {
            // Returns default(T) for a null or empty collection, otherwise the item at Count - 1,
            // so for items a, b, c it returns c.
            if (collection == null || collection.Count < 1)
            {
                return default(T);
            }
            return collection[(collection.Count - 1)];
        }

        [Browsable(false)]
        public static void ForEach<T>(this T[] collection, Action<T> action)
        {
            foreach (T item in collection)
                action(item);
        }
        #endregion

        #region String
        [Browsable(false)]
        public static void Clear(this StringBuilder builder)
        {
            builder.Remove(0, builder.Length);
        }
        #endregion

        #region XmlWriter
        [Browsable(false)]
        public static void WriteRaw(this XmlWriter xWriter, StringBuilder sBuilder)
        {
            // Writes the builder's text as raw markup, without XML escaping.
            xWriter.WriteRaw(sBuilder.ToString());
        }
        #endregion

        #region XElement
        [Browsable(false)]
        public static bool HasAttribute(this XElement element, string attributeName)
        {
            // This only tests for presence: an attribute with an empty value still counts, and the
            // name must match exactly, including its namespace.
            return (element.Attribute(attributeName) != null);
        }

        [Browsable(false)]
        [DebuggerStepThrough]
        public static bool HasElement(this XElement element, string elementName)
        {
            // True when at least one direct child element has this name; deeper descendants are
            // not checked.
            return (element.Element(elementName) != null);
        }
        #endregion

        #region Collection
        [Browsable(false)]
        [DebuggerStepThrough]
        public static void AddRange<T>(this IList<T> collection, IEnumerable<T> items)
        {
            // If either argument is null nothing happens; otherwise items are appended in
            // enumeration order.
            if (collection != null && items != null)
            {
                foreach (T item in items)
                {
                    collection.Add(item);
                }
            }
        }

        [Browsable(false)]
        [DebuggerStepThrough]
        public static IEnumerable<T> Add<T>(this IEnumerable<T> e, T value)
        {
            // This is lazy: nothing runs until the result is enumerated, and the source is read
            // again on each enumeration. For example, { 1, 2 }.Add(3) yields 1, 2, 3 and leaves
            // the source unchanged.
            foreach (T item in e)
                yield return item;
            yield return value;
        }
        
        [Browsable(false)]
        [DebuggerStepThrough]
        public static void AddRangeAtIndex<T>(this IList<T> collection, IEnumerable<T> items,int startIndex)
        {
            // items is copied first, so it is enumerated only once even when it is a lazy
            // sequence.
            List<T> newItems = new List<T>(items);
            if (collection != null && items != null)
            {
                // Walking backwards and inserting each item at the same index keeps the original
                // order: inserting a, b at index 1 into x, y inserts b, then a, giving x, a, b, y.
                // When startIndex is negative or beyond Count, the items are appended in reverse,
                // so the same call with index 5 gives x, y, b, a.
                for (int index = (newItems.Count - 1); index >= 0; index--)
                {
                    var item = newItems[index];
                    if (startIndex >= 0 && startIndex <= collection.Count)
                    {
                        collection.Insert(startIndex, item);
                    }
                    else
                    {
                        collection.Add(item);
                    }
                }
            }
        }
        #endregion

        #region Enum
        public static bool HasFlag(this Enum variable, Enum value)
        {
            // Both values are widened to 64 bits, and the result is true only when every bit of
            // value is also set in variable. So 0b0110 with 0b0100 is true, 0b0110 with 0b0101 is
            // false, and a value of 0 is always true.
            ulong variableBits = Convert.ToUInt64(variable);
            ulong valueBits = Convert.ToUInt64(value);
            return (variableBits & valueBits) == valueBits;
        }
        #endregion
    }
}
