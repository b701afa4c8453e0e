/*
 * Handles the file browser's results for the DDR control. PopulateClipsCallback splits the chosen
 * assets into transition files and ordinary files. It inserts the ordinary files after the last
 * selected item, then, in a continuation, adds the transitions after the selected clips (or after
 * the last clip), pushes the selection to the macro side and invokes callback.
 * OnTransitionBrowseRequested repoints the clip behind the preset visual to a single chosen file.
 * Browser errors and exceptions are reported as warning notifications rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;

using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.FileBrowsers;
using Framework.Communication;
using Components.UI.DDR.Models;
using Components.UI.VideoControls;
using Components.UI.DDR.Enums;
using System.Windows.Controls;
using Microsoft.Win32;
using Components.UI.Controls.Primitives;
using Components.UI.DDR.Interfaces;

namespace Components.UI.DDR
{
    public partial class DDR : System.Windows.Controls.UserControl, Components.UI.VideoControls.IHasDeck, Components.UI.VideoControls.PresetDock.I_TabWithPresets, System.ComponentModel.INotifyPropertyChanged, IDDRSwitchedOnOffMain
    {
        [System.Flags]
        private enum geminiMediaPlaya
        {
            None = 0,
            Media = 1,
            Media2 = 2
        }

        private void PopulateClipsCallback(object browser, XDFileBrowserController.FileBrowserChangedEventArgs args)
        {
            try
            {
                // Recorded before the error check, so the count reflects whatever the browser
                // returned even when it also reported an error.
                filesCount = args.ListOfAssets.Count;
                if(!String.IsNullOrEmpty(args.Error))
                {
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + args.Error, PriorityLevel.Warning);
                }
                // Each asset is tested against ClipModel.IsFileTransition on its local path and
                // lands in exactly one of the two arrays.
                Asset[] transitons = args.ListOfAssets.Where(asset => ClipModel.IsFileTransition(asset.Uri.LocalPath)).ToArray();
                Asset[] bg = args.ListOfAssets.Where(asset => !ClipModel.IsFileTransition(asset.Uri.LocalPath)).ToArray();
                int? index = null;
                if (MyListBox.SelectedItems.Count > 0 && Model != null && Model.CurrentPreset != null)
                {
                    // The insert point is one past the last selected item in list order;
                    // transitions get +0.5 so that one sharing a clip's DisplayIndex sorts after
                    // it, for example a clip with key 3 and a transition with key 3.5 makes the
                    // transition last; if nothing is selected, index stays null.
                    index = Model.CurrentPreset.Clips.IndexOf(MyListBox.SelectedItems.Cast<ClipModel>().OrderBy(item => item.DisplayIndex + (item.IsTransition ? 0.5 : 0)).Last()) + 1;
                }
                // The selection is read again when this runs, not when index was computed, because
                // it runs either as the continuation passed to AddFiles or directly when there are
                // no ordinary files.
                Action onAdd = () =>
                {
                    if (transitons.Length > 0)
                    {
                        var selectedItems = MyListBox.SelectedItems.Cast<ClipModel>().Where(clip => !clip.IsTransition).ToArray();
                        // With no selected non-transition clip, the transitions anchor to the
                        // preset's last non-transition clip; if the preset has none, selectedItems
                        // stays empty.
                        if (selectedItems.Length < 1)
                        {
                            var clips = Model.CurrentPreset.Clips.Where((clip) => !clip.IsTransition).ToArray();
                            if (clips.Length > 0)
                            {
                                selectedItems = new ClipModel[] { clips[clips.Length - 1] };
                            }
                        }

                        // The lambda maps the i-th anchor to the position just after it, and
                        // returns null when there is no anchor clip.
                        AddTransitions((i) =>
                        {
                            if (selectedItems != null && selectedItems.Length >= 1)
                            {
                                return Model.CurrentPreset.Clips.IndexOf(selectedItems[i]) + 1;
                            }

                            return null;
                        }, selectedItems.Length, true, transitons.Select(x => x.Uri.LocalPath).ToArray());

                        SendSelectionToMacro();
                    }

                    if (callback != null)
                    {
                        callback();
                    }
                };

                var paths = bg.Select(asset => asset.Uri.LocalPath).ToArray();
                if (paths.Length > 0)
                {
                    // If the insert point holds a bound transition, the files go after it so the
                    // transition stays with its clip; for example, index 5 becomes 6; the bounds
                    // check skips this when index equals Clips.Count.
                    AddFiles(index != null && index < Model.CurrentPreset.Clips.Count && Model.CurrentPreset.Clips[index.Value].IsBoundTransition ?
                        index + 1 : index, true, true, paths, onAdd);
                }
                else
                {
                    onAdd();
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while this method runs becomes a warning notification
                // instead of propagating to the browser.
                NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ex.Message, PriorityLevel.Warning);
            }
        }

        /// <summary>
        /// Has no try/catch, unlike PopulateClipsCallback; a browser error is still reported, and
        /// the result is applied only when exactly one asset came back.
        /// </summary>
        private void OnTransitionBrowseRequested(object sender, XDFileBrowserController.FileBrowserChangedEventArgs ee)
        {
            if (!string.IsNullOrEmpty(ee.Error))
            {
                NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Warning);
            }
            if (ee.ListOfAssets.Count == 1)
            {
                var path = ee.ListOfAssets[0].Uri.LocalPath;
                // The clip is looked up from the preset visual; if none is found, the chosen file
                // is ignored.
                var clip = FindItemFromVisual(preset);
                if (clip != null)
                {
                    clip.Path = ee.ListOfAssets[0].Uri.LocalPath;
                }
            }
        }
    }
}
