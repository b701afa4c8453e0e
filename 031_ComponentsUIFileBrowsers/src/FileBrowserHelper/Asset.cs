/*
 * Plain data holder for a named item: a Uri, optional in and out points, a comment and a custom
 * type string.
 */
using System;

namespace Components.UI.FileBrowsers.FileBrowserHelper
{
    public class Asset
    {
        public string Name { get; set; }
        public Uri Uri { get; set; }

        public double? InPoint { get; set; }

        public double? OutPoint { get; set; }

        public string Comment { get; set; }

        public string CustomType { get; set; }
    }
}
