/*
 * Turns trees of source categories into WPF menus, either inside a HierarchicalCombo or a
 * ContextMenu. Fill does the work and knows nothing of the target control. Callers pass callbacks
 * for adding a category, a separator and an item and for marking an item selected, plus optional
 * hooks that filter sources, mark root categories and supply bindings. The public fill helpers
 * resolve IConnectionsService to get the categories and wire these callbacks to the control.
 * GetConnectionAllFormats and the ConnectionFormatSource adapter expose connection formats as
 * sources.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Components.UI.Services.Helpers
{
    public static class SourceHelper
    {
        public static MenuItem[] FillHierarchicalComboWithSources(
            HierarchicalCombo combo,
            Func<ISource, FillResult> checkFill,
            Func<ISourceCategory, bool> checkRootCategory,
            Func<ISource, Dictionary<DependencyProperty, Binding>> getBindings,
            params SourceUsage[] usages)
        {
            // If no IConnectionsService is registered, nothing is added and null is returned
            // instead of an array.
            var sourceService = ServiceResolver.ResolveService<IConnectionsService>();

            if (sourceService != null)
                return FillHierarchicalCombo(sourceService.SourceCategories, combo, checkFill, checkRootCategory, getBindings, usages);

            return null;
        }

        public static List<MenuItem> FillContextMenuWithSources(
            ContextMenu contextMenu,
            RoutedEventHandler cItemClicked,
            Func<ISource, FillResult> checkFill,
            Func<ISourceCategory, bool> checkRootCategory,
            Func<ISource, Dictionary<DependencyProperty, Binding>> getBindings,
            params SourceUsage[] usages)
        {
            // Only items placed under a category are collected; items added at menu level are left
            // out, and the list is empty when no service resolves.
            List<MenuItem> res = new List<MenuItem>();
            var sourceService = ServiceResolver.ResolveService<IConnectionsService>();

            if (sourceService != null)
                Fill(
                    sourceService.SourceCategories,
                    (title) => { var cat = new MenuItem { Header = title }; contextMenu.Items.Add(cat); return cat; },
                    () => { var sep = new Separator(); contextMenu.Items.Add(sep); },
                    (title, cat, color, value) =>
                    {
                        var item = new MenuItem { Header = title };
                        item.Click += cItemClicked;
                        // A null category means the item belongs to a root category, so it goes
                        // straight into the menu with the source as its Tag.
                        if (cat == null)
                        {
                            item.Tag = value;
                            contextMenu.Items.Add(item);
                        }
                        else
                        {
                            // A string value under a category whose Tag is a string gets a
                            // combined tag; for example, category tag "Cams" and title "Cam 1"
                            // give "Cams; Cam 1".
                            if (value is string && cat.Tag != null && cat.Tag.GetType() == typeof(string))
                                item.Tag = (cat.Tag as string) + "; " + title;
                            else
                                item.Tag = value;

                            if (color != null)
                            {
                                // Colored sources show a ColorGroupItem bound to the ColorPack
                                // instead of plain text, with a minimum size and a check mark that
                                // the select callback sets.
                                item.Header = new ColorGroupItem { DataContext = color };
                                item.DataContext = color;

                                item.MinHeight = 25;
                                item.MinWidth = 67;
                                item.IsCheckable = true;
                            }

                            cat.Items.Add(item);
                            res.Add(item);
                        }

                        return item;
                    },
                    (item) =>
                    {
                        item.IsChecked = true;
                    },
                    checkFill,
                    checkRootCategory,
                    getBindings,
                    usages);

            return res;
        }

        public static void FillHierarchicalComboWithOutputs(HierarchicalCombo combo)
        {
            FillHierarchicalComboWithSources(combo, null, null, null, SourceUsage.Output);
        }

        public static void FillHierarchicalComboWithConnections(HierarchicalCombo combo, Func<ISource, bool> Selected, bool hw, bool sw, bool video, bool audio, Func<ISource, Dictionary<DependencyProperty, Binding>> getBindings)
        {
            // Every flag added here must be present on a source for it to appear; for example,
            // video and hw together keep only sources with both Video and HWConnection. With all
            // four false, nothing is filtered.
            List<SourceUsage> usages = new List<SourceUsage>();

            if (video) usages.Add(SourceUsage.Video);
            if (audio) usages.Add(SourceUsage.Audio);
            if (hw) usages.Add(SourceUsage.HWConnection);
            if (sw) usages.Add(SourceUsage.SWConnection);
            FillHierarchicalComboWithSources(
                combo,
                (source) =>
                {
                    FillResult res = new FillResult();

                    // Without a selector, an empty FillResult is returned, which neither hides,
                    // selects nor moves the source.
                    if (Selected is null)
                        return res;

                    res.IsSelected = Selected(source);
                    return res;
                },
                null,
                getBindings,
                usages.ToArray());
        }

        public static MenuItem[] FillHierarchicalCombo(
            IEnumerable<ISourceCategory> categories,
            HierarchicalCombo combo,
            Func<ISource, FillResult> checkFill,
            Func<ISourceCategory, bool> checkRootCategory,
            Func<ISource, Dictionary<DependencyProperty, Binding>> getBindings,
            params SourceUsage[] usages)
        {
            List<MenuItem> cats = new List<MenuItem>();

            // Only category items created here are collected and returned; items from root
            // categories get a null category in AddMenuItem.
            Fill(
                categories,
                (title) => { var item = combo.AddCategory(title); cats.Add(item); return item; },
                () => combo.AddSeperator(),
                (title, category, colorPack, value) => combo.AddMenuItem(title, category, colorPack, value),
                (item) => combo.SelectedItem = item,
                checkFill,
                checkRootCategory,
                getBindings,
                usages);

            return cats.ToArray();
        }

        /// <summary>
        /// Works in two passes. Each top-level category is filled in order, using
        /// checkRootCategory's answer or false; nested Categories arrays are not visited. Sources
        /// that checkFill sends to the root are held back and added at the end, after a separator
        /// if anything came before.
        /// </summary>
        public static void Fill(
            IEnumerable<ISourceCategory> categories,
            Func<string, MenuItem> cAddCategory,
            Action cAddSeparator,
            Func<string, MenuItem, ColorPack, object, MenuItem> cAddMenuItem,
            Action<MenuItem> cSelectItem,
            Func<ISource, FillResult> checkFill,
            Func<ISourceCategory, bool> checkRootCategory,
            Func<ISource, Dictionary<DependencyProperty, Binding>> getBindings,
            params SourceUsage[] usages)
        {
            List<ISource> rootItems = new List<ISource>();
            ISource selectedItem = null;

            // Stays true until some group has added items, so the first group is not preceded by a
            // separator.
            bool theFirstItem = true;
            Action<ISourceCategory, bool> fillCategory = (category, rootCategory) =>
                {
                    List<ISource> items = new List<ISource>();

                    foreach (var source in category.Sources)
                    {
                        // A source is kept only if its flags contain each requested usage. For
                        // example, asking for Video and Output drops a source flagged Video|Audio
                        // but keeps Video|Output|Monitor. Null or empty usages keep every source.
                        if (usages != null && usages.Length != 0)
                            if (usages.Any(x => (source.SourceUsage & x) != x))
                                continue;

                        var fillResult = checkFill?.Invoke(source);
                        if (fillResult != null && fillResult.Ignore) continue;

                        // PlaceInRoot is honored only for non-root categories, because in a root
                        // category the source already lands at the top level.
                        if (rootCategory == false && fillResult != null && fillResult.PlaceInRoot)
                        {
                            rootItems.Add(source);
                        }
                        else
                        {
                            items.Add(source);
                        }

                        // The last source reported as selected wins; each item is compared with
                        // the selection known at the moment it is added.
                        if (fillResult != null && fillResult.IsSelected)
                            selectedItem = source;
                    }

                    if (items.Count > 0)
                    {
                        // Root categories get no category item, so their sources go in at the top
                        // level with a null parent, separated from the previous group.
                        var cItem = rootCategory ? null : cAddCategory(category.Title);

                        if (rootCategory == true && theFirstItem == false)
                            cAddSeparator();

                        foreach (var source in items)
                        {
                            System.Windows.Media.Color? sourceColor = null;

                            // Only a Params entry of type System.Windows.Media.Color gives a
                            // ColorPack; a missing key or another type leaves the item plain.
                            if (source.Params.ContainsKey("Color") && source.Params["Color"] is System.Windows.Media.Color)
                                sourceColor = (System.Windows.Media.Color)source.Params["Color"];

                            var sItem = cAddMenuItem(source.Title, cItem, sourceColor.HasValue ? new ColorPack(new SolidColorBrush(sourceColor.Value), source.Title) : null, source);

                            var bindings = getBindings?.Invoke(source);

                            if (bindings != null)
                            {
                                foreach (var binding in bindings)
                                {
                                    // Entries with a null property or a null binding are skipped.
                                    if (binding.Key != null && binding.Value != null)
                                    {
                                        sItem.SetBinding(binding.Key, binding.Value);
                                    }
                                }
                            }

                            if (source == selectedItem)
                                cSelectItem(sItem);
                        }

                        theFirstItem = false;
                    }
                };

            foreach (var category in categories)
                fillCategory(category, checkRootCategory == null ? false : checkRootCategory(category));

            // Root items get colors and selection like the others, but no bindings from
            // getBindings.
            if (rootItems.Count > 0)
            {
                if (theFirstItem == false)
                    cAddSeparator();

                foreach (var source in rootItems)
                {
                    System.Windows.Media.Color? sourceColor = null;

                    if (source.Params.ContainsKey("Color") && source.Params["Color"] is System.Windows.Media.Color)
                        sourceColor = (System.Windows.Media.Color)source.Params["Color"];

                    var sItem = cAddMenuItem(source.Title, null, sourceColor.HasValue ? new ColorPack(new SolidColorBrush(sourceColor.Value), source.Title) : null, source);

                    if (source == selectedItem)
                        cSelectItem(sItem);
                }

                theFirstItem = false;
            }
        }

        /// <summary>
        /// A settable ISourceCategory for grouping sources inside this helper.
        /// </summary>
        private class ConnectionFormatCategory : ISourceCategory
        {
            public string Title { get; set; }

            public ISourceCategory[] Categories { get; set; }

            public ISource[] Sources { get; set; }

            public object Tag { get; set; }
        }

        /// <summary>
        /// Adapts a ConnectionFormat to ISource so formats can go through Fill. The title follows
        /// the format's friendly name, and Params starts empty.
        /// </summary>
        public class ConnectionFormatSource : ISource
        {
            public ConnectionFormatSource(ConnectionFormat format)
            {
                Format = format;
                Params = new Dictionary<string, object>();
            }

            public string Title => Format.Friendly_Name;

            public ISourceCategory SourceCategory { get; set; }

            public SourceUsage SourceUsage { get; set; }

            public ConnectionFormat Format { get; set; }

            public IDictionary<string, object> Params { get; private set; }
        }

        /// <summary>
        /// What checkFill reports for a source: hide it, mark it selected, or move it out of its
        /// category to the top level.
        /// </summary>
        public class FillResult
        {
            public bool Ignore { get; set; }

            public bool IsSelected { get; set; }

            public bool PlaceInRoot { get; set; }

            public Binding Binding { get; set; }
        }

        /// <summary>
        /// Keeps formats that match the pal flag, excludes reserved and volatile types, and returns
        /// the result as a fixed array.
        /// </summary>
        public static IEnumerable<ConnectionFormat> GetConnectionAllFormats(bool pal)
        {
            return ConnectionFormat.GetMasterList().Where(x => x.m_isPal == pal && x.m_format_type != FormatType.FT_RESERVED && x.m_format_type != FormatType.FT_VOLATILE).ToArray();
        }
    }
}
