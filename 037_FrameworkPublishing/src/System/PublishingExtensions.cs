/*
 * Extension helpers for WPF element trees and XML attributes. GetVisualParent climbs upward from a
 * starting object until it finds an object whose runtime type is exactly T, preferring logical
 * parents and falling back to a reflected "VisualParent" property. GetVisualTree and
 * GetFirstDescendantBreadthFirst walk downward through VisualTreeHelper children: the first
 * collects matches depth-first, the second returns the first match found level by level.
 * GetValueFromAttribute reads an XElement attribute as a typed value, with a default when the
 * attribute is absent or unparseable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Automation;
using System.Reflection;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using System.Xml.Linq;

namespace System
{
    public static class PublishingExtensions
    {     
        #region Visual Tree Methods
        public static T GetVisualParent<T>(this UIElement element) where T : UIElement
        {
            // The element is passed as both sender and starting object, so an element that is
            // exactly T returns itself.
            return element.GetVisualParent<T>(element);
        }

        public static T GetVisualParent<T>(this UIElement sender, DependencyObject obj) where T : UIElement
        {
            // Only sender is null-checked, and a null sender yields null; obj is the node the
            // climb starts from.
            if (sender != null)
            {
                // This is an exact type comparison, so a subclass of T does not count as a match.
                if (obj.GetType() != typeof(T))
                {
                    Type targetType = typeof(T);
                    // If the object has a logical parent, the else branch climbs logical parents
                    // only and never consults visual parents.
                    DependencyObject parentValue = LogicalTreeHelper.GetParent(obj);
                    if (parentValue == null)
                    {
                        // With no logical parent, the visual parent is read by reflection through
                        // a property named "VisualParent", looked up by that name on the runtime
                        // type.
                        parentValue = (DependencyObject)obj.GetType().GetProperty("VisualParent", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.CreateInstance).GetValue(obj, null);
                        if (parentValue != null)
                        {
                            DependencyObject setValue = null;
                            while (parentValue.GetType() != targetType)
                            {
                                // Each step moves one visual parent up, then jumps to that node's
                                // logical parent when it has one. This lets the climb re-enter the
                                // logical tree after crossing a visual-only gap.
                                parentValue = (DependencyObject)parentValue.GetType().GetProperty("VisualParent", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.CreateInstance).GetValue(parentValue, null);
                                setValue = parentValue != null ? LogicalTreeHelper.GetParent(parentValue) : null;
                                if (setValue != null)
                                    parentValue = setValue;
                                // Reaching the top without a match leaves parentValue null, so the
                                // method returns null.
                                if (parentValue == null)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Stops at the root (null) or at the first ancestor whose type is exactly
                        // T.
                        while (parentValue != null && parentValue.GetType() != targetType)
                        {
                            parentValue = LogicalTreeHelper.GetParent(parentValue);
                        }
                    }
                    // A null result, or a final node that is not a T, comes back as null.
                    return parentValue as T;
                }
                return obj as T;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Searches depth-first in child-index order. A child that is a T is added without
        /// searching beneath it, so a T nested inside another T is not collected.
        /// </summary>
        private static IEnumerable<T> GetVisualTree<T>(this UIElement sender, DependencyObject obj) where T : UIElement
        {
            List<T> items = new List<T>();
            int ChildrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int index = 0; index < ChildrenCount; ++index)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, index);
                if (child != null && child is T)
                    items.Add(child as T);
                else
                    items.AddRange(sender.GetVisualTree<T>(child));
            }
            return items;
        }
        #endregion

        /// <summary>
        /// Only the types handled below are supported. For any other T, result stays a bare object
        /// and the final cast throws.
        /// </summary>
        public static T GetValueFromAttribute<T>(this XElement element, string name)
        {
            object result = new object();
            Type type = typeof(T);
            if (type == typeof(String))
            {
                if (element.HasAttribute(name))
                    result = element.Attribute(name).Value;
                else
                    result = string.Empty;
            }
            else
            if (type == typeof(Double))
            {
                double value = 0;
                // Invariant culture is tried first, so "1.5" gives 1.5. On failure, the current
                // culture is retried, so "1,5" gives 1.5 under a comma-decimal culture. If both
                // attempts fail, the value is 0.
                if (element.HasAttribute(name) && !double.TryParse(element.Attribute(name).Value, Globalization.NumberStyles.Float, Globalization.CultureInfo.InvariantCulture, out value))
                    double.TryParse(element.Attribute(name).Value, out value); // 026 writes XML numbers, 037's MediaInfo the operator's own
                result = value;
            }
            else
            if (type == typeof(Boolean))
            {
                bool value = false;
                if (element.HasAttribute(name))
                    bool.TryParse(element.Attribute(name).Value, out value);
                result = value;
            }
            else
            if (type == typeof(ProcessingState))
            {
                // A missing attribute keeps Waiting. An unparseable one leaves the enum's zero
                // value, because Enum.TryParse overwrites its out argument on failure; the same
                // applies to MediaType and Guid below.
                ProcessingState value = ProcessingState.Waiting;
                if (element.HasAttribute(name))
                    Enum.TryParse(element.Attribute(name).Value, out value);
                result = value;
            }
            else
            if (type == typeof(MediaType))
            {
                MediaType value = MediaType.Both;
                if (element.HasAttribute(name))
                    Enum.TryParse(element.Attribute(name).Value, out value);
                result = value;
            }
            else
            if (type == typeof(Guid))
            {
                Guid value = Guid.Empty;
                if (element.HasAttribute(name))
                    Guid.TryParse(element.Attribute(name).Value, out value);
                result = value;
            }
            return (T)result;
        }

        #region Framework.PublishingExtensions
        /// <summary>
        /// Returns the first descendant of the given type of the provided dependency
        /// object using breadth-first search.
        /// </summary>
        /// <typeparam name="TDescendant">The desired type of the descendant.</typeparam>
        /// <param name="dependencyObject">The dependency object to examine.</param>
        /// <returns>The first descendant of the specified type.</returns>
        public static TDescendant GetFirstDescendantBreadthFirst<TDescendant>(this DependencyObject dependencyObject) where TDescendant : DependencyObject
        {
            // The exception carries no parameter name.
            if (dependencyObject == null)
                throw new ArgumentNullException();
            return GetFirstDescendantBreadthFirst<TDescendant>(GetAllChildren(dependencyObject));
        }

        private static TDescendant GetFirstDescendantBreadthFirst<TDescendant>(IEnumerable<DependencyObject> descendants) where TDescendant : DependencyObject
        {
            // No more descendants. We didn't find any that match the given type.
            if (!descendants.Any())
                return default(TDescendant);
            // Within one level, the first match in child-index order wins.
            var firstMatch = descendants.OfType<TDescendant>().FirstOrDefault();
            if (null != firstMatch)
                return firstMatch;
            // The next level is every child of every node on this level. For example, if root
            // children A and B both miss, A's children are checked, then B's children, before
            // anything deeper.
            return GetFirstDescendantBreadthFirst<TDescendant>(descendants.SelectMany(GetAllChildren));
        }

        private static IEnumerable<DependencyObject> GetAllChildren(DependencyObject dependencyObject)
        {
            // Children are produced lazily from the index range, so they are read from the tree
            // when enumerated.
            return Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(dependencyObject)).Select(i =>
                VisualTreeHelper.GetChild(dependencyObject, i));
        }
        #endregion
    }

    public static class AssemblyResolver
    {
        /// <summary>
        /// Read from the current AppDomain on every access.
        /// </summary>
        public static string BaseDirectory { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    }
}
