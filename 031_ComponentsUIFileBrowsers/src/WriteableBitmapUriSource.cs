/*
 * Pairs a WriteableBitmap with the Uri of its file as bindable dependency properties, plus an
 * optional FileInfo and two Visibility flags, for items held in an AsyncObservableCollection. The
 * helper extensions keep such a collection ordered newest file first. Sort reorders it in place by
 * reading write times from disk. AddSorted inserts by the item's FileInfo time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Controls;

namespace Components.UI.FileBrowsers
{
    public class WriteableBitmapUriSource : DependencyObject
    {
        public static readonly DependencyProperty writeablebitmapProperty =
            DependencyProperty.Register("writeablebitmap", typeof(WriteableBitmap), typeof(WriteableBitmapUriSource),
            new UIPropertyMetadata(null));

        public WriteableBitmap writeablebitmap
        {
            get
            {
                return (WriteableBitmap)GetValue(writeablebitmapProperty);
            }
            set
            {
                SetValue(writeablebitmapProperty, value);
            }
        }


        public static readonly DependencyProperty uriProperty =
            DependencyProperty.Register("uri", typeof(Uri), typeof(WriteableBitmapUriSource),
            new UIPropertyMetadata(null));

        public Uri uri
        {
            get
            {
                return (Uri)GetValue(uriProperty);
            }
            set
            {
                SetValue(uriProperty, value);
            }
        }

        public FileInfo TheFileInfo { get; set; }

        public Visibility IsRecording { get; set; }

        public Visibility IsNewlyReceived { get; set; }
        /// <summary>
        /// The parameterless constructor leaves both Visibility flags at the enum default, Visible,
        /// whereas the other constructors set them to Collapsed.
        /// </summary>
        public WriteableBitmapUriSource()
        {
        }

        /// <summary>
        /// The string must be an absolute URI or file path, since new Uri rejects relative strings;
        /// TheFileInfo stays null, so AddSorted appends this item without comparing.
        /// </summary>
        public WriteableBitmapUriSource(WriteableBitmap bit, String u)
        {
            writeablebitmap = bit;
            uri = new Uri(u);
            IsRecording = Visibility.Collapsed;
            IsNewlyReceived = Visibility.Collapsed;
        }

        public WriteableBitmapUriSource(WriteableBitmap bit, FileInfo u)
        {
            writeablebitmap = bit;
            uri = new Uri(u.FullName);
            TheFileInfo = u;
            IsRecording = Visibility.Collapsed;
            IsNewlyReceived = Visibility.Collapsed;
        }
    }

    public static class WriteableBitmapUriSourceListHelper
    {
        static Comparison<WriteableBitmapUriSource> _comparison = (wbus1, wbus2) =>
            {
                return DateTime.Compare(wbus1.TheFileInfo.LastWriteTime, wbus2.TheFileInfo.LastWriteTime);
            };

        /// <summary>
        /// Returns a positive value when wbus2 is newer than wbus1; both items need a non-null
        /// TheFileInfo.
        /// </summary>
        static Comparison<WriteableBitmapUriSource> _comparisonReverse = (wbus1, wbus2) =>
        {
            return DateTime.Compare(wbus2.TheFileInfo.LastWriteTime, wbus1.TheFileInfo.LastWriteTime);
        };

        /// <summary>
        /// Orders newest first by reading each file's write time from disk through its Uri, not
        /// TheFileInfo. Example: A (Mon), B (Wed), C (Tue) sorts to A, C, B and reverses to B, C,
        /// A; the moves then go B from 1 to 0 giving B, A, C, then C from 2 to 1 giving B, C, A.
        /// </summary>
        public static void Sort(this Components.UI.Controls.Utilities.AsyncObservableCollection<WriteableBitmapUriSource> WBUSL)
        {
            Comparison<WriteableBitmapUriSource> _comparison = (wbus1, wbus2) =>
                {
                    return DateTime.Compare(new FileInfo(wbus1.uri.LocalPath).LastWriteTime, new FileInfo(wbus2.uri.LocalPath).LastWriteTime);
                };

            //create the sorted list from the original & reverse it to latest entry first
            List<WriteableBitmapUriSource> _sortedWBUSL = WBUSL.ToList();
            _sortedWBUSL.Sort(_comparison);
            _sortedWBUSL.Reverse();

            //Move the items around to create the sorted list in the wbusl
            for (int idx = 0; idx < _sortedWBUSL.Count; idx++)
            {
                // Items before idx are already in their final place, so each lookup finds the
                // wanted item at idx or later.
                int oldIndex = WBUSL.IndexOf(_sortedWBUSL[idx]);
                int newIndex = idx;
                if (oldIndex != newIndex)
                {
                    WBUSL.Move(oldIndex, newIndex);
                }
            }
        }

        /// <summary>
        /// Keeps a newest-first order: the item goes before the first existing entry with a
        /// FileInfo that is older, so an equal time lands after its peers and entries without
        /// FileInfo are skipped. An empty list, or an item without FileInfo, is simply appended.
        /// </summary>
        public static void AddSorted(this Components.UI.Controls.Utilities.AsyncObservableCollection<WriteableBitmapUriSource> WBUSL, WriteableBitmapUriSource item)
        {
            if (WBUSL.Count == 0 || item.TheFileInfo == null)
            {
                WBUSL.Add(item);
                return;
            }
            bool fadd = true;
            for (int i = 0; i < WBUSL.Count; i++)
            {
                if (WBUSL[i].TheFileInfo != null && _comparisonReverse(WBUSL[i], item) >= 1)
                {
                    WBUSL.Insert(i, item);
                    fadd = false;
                    break;
                }
            }
            if (fadd)
                WBUSL.Add(item);
        }
    }
}
