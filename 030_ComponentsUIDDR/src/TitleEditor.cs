/*
 * Serves as the title editor's host for clips of a DDR model. It moves the editor between valid
 * title clips of a preset, and can duplicate or load a title file into the session as a new clip
 * placed after the current one. In each case it keeps the editor's item, file name and title bar
 * in step with the preset's selected clip. It also handles shortcuts named with ShortcutsPrefix
 * that act on a title clip chosen by playlist index or tag, remembering the last path so end-edit
 * can reuse it, then renames the clip and reloads its thumbnail. Static helpers copy title
 * documents and whole folders.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using System.Windows;
using System.IO;

using Components.UI.Controls;
using Components.UI.DDR.Models;
using Components.UI.CG;

using Framework.UI;

namespace Components.UI.DDR
{
    public class TitleEditor : Components.UI.CG.ITitleHost
    {
        private ManualResetEvent TitleSyncEvent = new ManualResetEvent(false);
        /// <summary>
        /// Holds the last path a title shortcut acted on; the end-edit shortcut uses it in place of
        /// resolving an index or tag.
        /// </summary>
        private string m_latTitleFilename = string.Empty;//异常时利用最后一个标题的地址

        private DDRModel _ddrModel;
        private ThumbnailGenerator _thg = ThumbnailGenerator.Instance;

        // title window 需要响应的shortcut
        private CGShortcutHandler2 m_CGshortcutHandler = null;

        /// <summary>
        /// A null model leaves both the model and the shortcut handler unset, so SetWindowTitle
        /// returns early and no shortcuts are attached. With an empty prefix the handler is created
        /// but no shortcuts are attached.
        /// </summary>
        public TitleEditor(DDRModel ddrModel, string shortcutsPrefix)
        {
            if (ddrModel == null)
                return;

            this._ddrModel = ddrModel;
            this.ShortcutsPrefix = shortcutsPrefix;

            m_CGshortcutHandler = new CGShortcutHandler2();

            if (string.IsNullOrEmpty(shortcutsPrefix))
                return;

            // Each shortcut name is the prefix, an underscore and the action; for example, prefix
            // "ddr1" gives "ddr1_title_save_png". All five title actions share OnTitleShortcut,
            // which tells them apart by name.
            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "title_set_line_property", this.OnTitleShortcut, handlerPriority: 500);//设置文本属性值
            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "title_set_image_property", this.OnTitleShortcut, handlerPriority: 500);//设置图片属性值
            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "title_save_png", this.OnTitleShortcut, handlerPriority: 500);//保存png


            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "title_begin_edit", this.OnTitleShortcut, handlerPriority: 500);//打开title编辑界面
            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "title_end_edit", this.OnTitleShortcut, handlerPriority: 500);//关闭title编辑界面

            this._ddrModel.AttachToShortcut(shortcutsPrefix + "_" + "set_clip_tag", this.OnSetClipTagShortcut, handlerPriority: 500);
        }

        /// <summary>
        /// Opens the editor by executing TitleEditOpen with this host and the clip as parameters
        /// and the main window as target; the preset argument plays no part.
        /// </summary>
        public void Edit(PresetModel preset, ClipModel clip)
        {
            Components.UI.CG.Commands.TitleEditOpen.Execute(new object[] { this, clip }, System.Windows.Application.Current.MainWindow);
        }

        public string ShortcutsPrefix
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the title through DDRModel.CopyTitleToSession and inserts it right after the
        /// selected clip, so a clip at index 2 yields a new clip at index 3. The new clip becomes
        /// the editor's item and file and the preset's selected clip, and the title bar is
        /// refreshed. Returns false if no copy path or no clip is produced.
        /// </summary>
        public bool DuplicateTitle(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            var preset = selectedClip.Preset;
            var ddr = preset.DDR;

            if (titleEditor == null || titleEditor.CurrentPlaylistItem == null)
                return false;

            int currentPosition = preset.Clips.IndexOf(selectedClip) + 1;

            // duplicate cg and convert to flat file 
            string destPath = DDRModel.CopyTitleToSession(preset, selectedClip.Path);

            if (string.IsNullOrEmpty(destPath))
                return false;

            // change propertie value 
            ClipModel titleClipNew = null;

            titleClipNew = ddr.AddFile(preset, destPath, currentPosition, false, false, false, false);

            if (titleClipNew == null)
                return false;

            titleEditor.CurrentPlaylistItem = titleClipNew;
            titleEditor.Filename = titleClipNew.Path;
            selectedClip.Preset.SelectedClip = titleClipNew;

            this.SetWindowTitle(titleEditor);

            return true;
        }

        public bool IsPreviousTitleAvailable(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            if (selectedClip == null)
                return false;

            // Scans backwards from the clip before the selected one. If the selected clip is not
            // in its preset, IndexOf gives -1, the loop starts at -2 and the result is false.
            for (int i = selectedClip.Preset.Clips.IndexOf(selectedClip) - 1; i >= 0; i--)
            {
                if ((selectedClip.Preset.Clips[i].IsValid) && (selectedClip.Preset.Clips[i].IsTitle))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsNextTitleAvailable(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is Models.ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as Models.ClipModel;

            if (selectedClip == null)
                return false;

            // Scans forward from the next clip. If the selected clip is not in the list, the start
            // index is 0, so the whole list is searched.
            for (int i = selectedClip.Preset.Clips.IndexOf(selectedClip) + 1; i < selectedClip.Preset.Clips.Count; i++)
            {
                if ((selectedClip.Preset.Clips[i].IsValid) && (selectedClip.Preset.Clips[i].IsTitle))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves to the nearest following valid title clip, updating the editor item, the preset's
        /// selected clip, the editor file name and the title bar. Returns false and changes nothing
        /// when there is none.
        /// </summary>
        public bool NextTitle(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            if (selectedClip == null)
                return false;

            int idx = selectedClip.Preset.Clips.IndexOf(selectedClip);

            ClipModel nextClip = null;

            for (int i = idx + 1; i < selectedClip.Preset.Clips.Count; i++)
            {
                if ((selectedClip.Preset.Clips[i].IsValid) && selectedClip.Preset.Clips[i].IsTitle)
                {
                    nextClip = selectedClip.Preset.Clips[i];
                    break;
                }
            }

            if (nextClip != null)
            {
                titleEditor.CurrentPlaylistItem = nextClip;
                selectedClip.Preset.SelectedClip = nextClip;
                titleEditor.Filename = nextClip.Path;

                // change titlebar text
                this.SetWindowTitle(titleEditor);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like NextTitle, searching backwards: with titles at 1 and 4 and the editor on 4,
        /// the editor moves to 1.
        /// </summary>
        public bool PreviousTitle(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            int idx = selectedClip.Preset.Clips.IndexOf(selectedClip);

            ClipModel previousClip = null;

            for (int i = idx - 1; i >= 0; i--)
            {
                if ((selectedClip.Preset.Clips[i].IsValid) && selectedClip.Preset.Clips[i].IsTitle)
                {
                    previousClip = selectedClip.Preset.Clips[i];
                    break;
                }
            }

            if (previousClip != null)
            {
                titleEditor.CurrentPlaylistItem = previousClip;
                selectedClip.Preset.SelectedClip = previousClip;
                titleEditor.Filename = previousClip.Path;

                // change titlebar text 
                this.SetWindowTitle(titleEditor);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Always reports loading as unavailable, although Load itself still works if called.
        /// </summary>
        public bool IsLoadAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        /// <summary>
        /// Same steps as DuplicateTitle, except the session copy is made from srcFileName; the new
        /// clip still goes right after the current one.
        /// </summary>
        public bool Load(ITitleEditor titleEditor, string srcFileName)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            var preset = selectedClip.Preset;
            var ddr = preset.DDR;

            if (titleEditor == null || titleEditor.CurrentPlaylistItem == null)
                return false;

            int cPosition = preset.Clips.IndexOf(selectedClip) + 1;

            // duplicate cg and convert to flat file 
            string destPath = DDRModel.CopyTitleToSession(preset, srcFileName);

            if (string.IsNullOrEmpty(destPath))
                return false;

            // change propertie value 
            ClipModel titleClipNew = null;

            titleClipNew = ddr.AddFile(preset, destPath, cPosition, false, false, false, false);

            if (titleClipNew == null)
                return false;

            titleEditor.CurrentPlaylistItem = titleClipNew;
            titleEditor.Filename = titleClipNew.Path;
            selectedClip.Preset.SelectedClip = titleClipNew;

            this.SetWindowTitle(titleEditor);

            return true;
        }

        /// <summary>
        /// Clearing is not offered: this and Clear both report false.
        /// </summary>
        public bool IsClearAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool Clear(ITitleEditor titleEditor)
        {
            return false;
        }

        /// <summary>
        /// Builds text such as "News  [005 - Intro]": the column's long name, the clip's 1-based
        /// position padded to three digits, and its alias. An empty alias falls back to the file
        /// name without extension, and a missing column gives an empty name.
        /// </summary>
        public void SetWindowTitle(ITitleEditor titleEditor)
        {
            if (titleEditor == null || this._ddrModel == null)
                return;

            var clip = titleEditor.CurrentPlaylistItem as ClipModel;

            if (clip == null)
                return;

            string sessionAlias = this._ddrModel.Column == null ? string.Empty : this._ddrModel.Column.CustomLongName;
            string clipAlias = clip.Alias;
            if (string.IsNullOrEmpty(clipAlias))
            {
                clipAlias = System.IO.Path.GetFileNameWithoutExtension(clip.Path);
            }


            int position = clip.Preset.Clips.IndexOf(clip) + 1;



            titleEditor.TitleBarText = string.Format("{0}  [{1:D3} - {2}]",
                sessionAlias,
                position, clipAlias);
        }

        public bool DuplicateEnabled(ITitleEditor titleEditor)
        {
            return true;
        }

        /// <summary>
        /// Zero-based index of the current clip in its preset, or -1 when the item is not a
        /// ClipModel or is not found in the list.
        /// </summary>
        public int GetItemIndex(ITitleEditor titleEditor)
        {
            if (!(titleEditor.CurrentPlaylistItem is ClipModel))
                return -1;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            return selectedClip.Preset.Clips.IndexOf(selectedClip);
        }

        /// <summary>
        /// Returns false for a blank destination or a non-clip item; otherwise it returns the
        /// result of PageUtilities.Export on the clip's file.
        /// </summary>
        public bool ExportTitle(ITitleEditor titleEditor, string destFileName)
        {
            if (string.IsNullOrWhiteSpace(destFileName))
                return false;

            var selectedClip = titleEditor.CurrentPlaylistItem as ClipModel;

            if (selectedClip == null)
                return false;

            return PageUtilities.Export(selectedClip.Path, destFileName);
        }

        public bool HasCustonControl()
        {
            return false;
        }

        public void AttachCustomControl(ITitleEditor titleEditor, System.Windows.Controls.Grid parentGrid)
        { }

        public event EventHandler UpdatePreviewRequest;
        /// <summary>
        /// Raises UpdatePreviewRequest with this host as sender; with no subscribers nothing
        /// happens.
        /// </summary>
        public void TriggerUpdatePreview()
        {
            if (this.UpdatePreviewRequest != null)
                this.UpdatePreviewRequest(this, EventArgs.Empty);
        }

        public event EventHandler UpdateEditorRequest;
        public void TriggerUpdateEditor()
        {
            if (this.UpdateEditorRequest != null)
                this.UpdateEditorRequest(this, EventArgs.Empty);
        }

        public void UpdateEditor(ITitleEditor titleEditor)
        {
        }

        #region Static utilities
        /// <summary>
        /// Duplicate the specified file in the current session folder for use by a title preset.
        /// </summary>
        /// <param name="SourceDoc"></param>
        /// <param name="DestDoc"></param>
        /// <returns></returns>
        public static bool CopyTitleToSession(string SourceDoc, string DestDoc)
        {
            // Fails when the source is missing, when the destination folder cannot be created, or
            // when the extension is neither .CGXml nor .CGXml2, compared ignoring case.
            if (File.Exists(SourceDoc) == false)
                return false;

            if (Directory.Exists(System.IO.Path.GetDirectoryName(DestDoc)) == false)
            {
                try
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(DestDoc));
                }
                catch
                {
                    return false;
                }
            }

            string ext = SourceDoc.GetFileExtension();

            if (string.Compare(ext, ".CGXml", true) == 0)
            {
                bool retVal = true;

                // A .CGXml source is not copied byte for byte. The destination gets an lnkxml
                // element naming the source file, with the page data as its child when
                // PageUtilities returns some; otherwise the wrapper is saved empty.
                XElement lnkxml = new XElement("lnkxml",
                    new XAttribute("filename", SourceDoc)
                );

                XElement doc = PageUtilities.GetXMLData(SourceDoc);

                // File save to CGXml file
                if (doc != null)
                    lnkxml.Add(doc);
                try
                {
                    lnkxml.Save(DestDoc);
                }
                catch
                {
                    retVal = false;
                }

                return retVal;
            }
            else if (string.Compare(ext, ".CGXml2", true) == 0)
            {
                try
                {
                    // No overwrite flag is passed, so an existing destination file makes the copy
                    // throw and the method return false.
                    File.Copy(SourceDoc, DestDoc);
                }
                catch
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies recursively and overwrites existing files. A file that fails to copy is skipped,
        /// while errors listing a folder reach the caller.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))

                Directory.CreateDirectory(destFolder);

            string[] files = Directory.GetFiles(sourceFolder);

            foreach (string file in files)
            {
                string name = System.IO.Path.GetFileName(file);

                string dest = System.IO.Path.Combine(destFolder, name);

                try
                {
                    File.Copy(file, dest, true);
                }
                catch
                {

                }
            }

            string[] folders = Directory.GetDirectories(sourceFolder);

            foreach (string folder in folders)
            {
                string name = System.IO.Path.GetFileName(folder);

                string dest = System.IO.Path.Combine(destFolder, name);

                CopyFolder(folder, dest);
            }
        }
        #endregion

        // set clip tag
        private void OnSetClipTagShortcut(object sender, Components.UI.Shortcuts.ShortcutEventArgs e)
        {
            // only main preset can set tag
            if (_ddrModel == null || _ddrModel.CurrentPreset == null)
                return;

            // The clips are copied once, so the range check and the lookup below use the same
            // list.
            var clips = _ddrModel.CurrentPreset.Clips.ToArray();

            // clip_index must be an int within range; for 4 clips only 0 to 3 are accepted. A
            // missing or non-string clip_tag gives null, which clears the clip's tag.
            int? argClipIndex = e.GetValue("clip_index") as int?;
            string argClipTag = e.GetValue("clip_tag") as string;

            if (argClipIndex == null || argClipIndex.Value < 0 || (clips.Length - 1) < argClipIndex.Value)
                return;

            var selClip = clips[argClipIndex.Value];
            if (selClip != null)
                selClip.Tag = argClipTag;
        }

        // title shortcuts
        private void OnTitleShortcut(object sender, Components.UI.Shortcuts.ShortcutEventArgs e)
        {
            // -100 lies outside both the valid range and the -1 and -2 codes, so without a usable
            // index or tag no path is found.
            int index = -100;
            string clipPath = string.Empty;

            if (e.GetValue("playlist_index") != null && e.GetValue("playlist_index").GetType() == typeof(int) ||
                e.GetValue("clip_tag") != null && e.GetValue("clip_tag").GetType() == typeof(string))
            {
                if (_ddrModel == null || _ddrModel.CurrentPreset == null)
                    return;

                var clips = _ddrModel.CurrentPreset.Clips.ToArray();

                if (e.GetValue("playlist_index") != null && e.GetValue("playlist_index").GetType() == typeof(int))
                {
                    index = (int)e.GetValue("playlist_index");

                    // -1 picks the last title clip and -2 the first, matched by ".cgxml" in the
                    // path. If nothing matches, the negative index remains and the clip is
                    // ignored.
                    if (index == -1)
                    {
                        for (int i = clips.Length - 1; i > -1; i--)
                        {
                            if (clips[i].Path.ToLower().Contains(".cgxml"))
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                    else if (index == -2)
                    {
                        for (int i = 0; i < clips.Length; i++)
                        {
                            if (clips[i].Path.ToLower().Contains(".cgxml"))
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                }

                // The tag lookup runs after the index lookup, so a matching tag wins over
                // playlist_index; without a match, the index result stands.
                if (e.GetValue("clip_tag") != null
                    && e.GetValue("clip_tag").GetType() == typeof(string))
                {
                    var s = e.GetValue("clip_tag") as string;

                    if (!string.IsNullOrEmpty(s))
                    {
                        for (int i = 0; i < clips.Length; i++)
                        {
                            if (clips[i].Tag == s)
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                }

                // An index that resolves to nothing leaves the path empty, which ends the handler
                // below unless this is end-edit.
                if (index < 0 || index > (clips.Length - 1) || clips[index] == null)
                    clipPath = string.Empty;
                else
                    clipPath = clips[index].Path;

            }

            // End-edit always uses the remembered path, whatever index or tag was passed.
            if (e.ShortcutName.ToLower().Contains("_title_end_edit"))//关闭title编辑界面，直接再次取得路径进行异常修复
            {
                clipPath = m_latTitleFilename;
            }

            if (string.IsNullOrEmpty(clipPath))
                return;

            m_latTitleFilename = clipPath;//取得文件地址，并记录。

            // The handler receives the event and the path; only when it returns true is the clip
            // renamed, possibly paused, and its thumbnail reloaded.
            if (m_CGshortcutHandler.DoShortcut(e, clipPath))
            {
                string alias = m_CGshortcutHandler.NewAlias;
                // A multi-line alias is reduced to its first non-empty line. For example, text
                // that starts with a blank line followed by BREAKING and NEWS on separate lines
                // becomes BREAKING.
                if (alias.Contains("\r\n") || alias.Contains("\n"))
                {
                    // surrounds "[string][\r\n]", find the first [string]
                    var strAfiasArray = alias.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                    foreach (var item in strAfiasArray)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            alias = item;
                            break;
                        }
                    }

                }

                // For example, a 25-character alias keeps only characters 0 to 19.
                if (alias.Length > 20)//AB|BUG-10690 BREAKING NEWS 字段过长，修改别名后输入文字在DD中被截断
                {

                    alias = alias.Substring(0, 20);//取别名前20位
                }

                //AB|T-315 _NTK.cgxml paused clip placed in current clip event always highlights top thumbnail 避免触发新的时间线event,导致finalize playlist时将placeholder 摆放在引发事件的clip之前 
                //判断cgxml 是否处于placeholder 位置
                if (_ddrModel != null && _ddrModel.PlayingPreset != null && _ddrModel.PlayingPreset.SingleClipEnabled && index >= 0 && index < _ddrModel.PlayingPreset.Clips.Count)
                {
                    var clp = _ddrModel.PlayingPreset.PlayingClip;
                    //AB|T-245 Android - Preview dims when using shotgun in paused cgxml
                    //当正在播放的preset为single clip已经为pause 状态，并且playing clip不是actual playing clip时调用(通过titleEditor改变的cgxml)
                    if (clp != null && clp.IsPaused && _ddrModel.PlayingClip != null && _ddrModel.PlayingPreset.Clips[index] == _ddrModel.PlayingClip && !_ddrModel.AutoPlayInActivated)
                    {
                        _ddrModel.NLEPause();
                    }
                }

                // refresh ui
                if (_ddrModel == null || _ddrModel.CurrentPreset == null)
                    return;

                var clips1 = _ddrModel.CurrentPreset.Clips.ToArray();

                // The alias is applied only when it is non-empty and index is within the current
                // preset's clips.
                if (!string.IsNullOrEmpty(alias) && index >= 0 && index < clips1.Length)
                    clips1[index].Alias = alias;

                // On end-edit, index may still be -100 or out of range; the indexer then throws
                // and the catch skips the reload. Otherwise the reload is queued on the UI thread
                // without waiting.
                try
                {
                    var clipthumb = clips1[index];//AB|BUG-10957 Updating thumbnails in DD - Edit Title not working

                    if (clipthumb != null)
                    {
                        Framework.UI.NetUtilities.BeginInvokeIfNecessary(new Action(delegate
                        {
                            _ddrModel.ReloadThumbnail(clipthumb, true);
                        }));
                    }
                }
                catch
                {

                }
            }
        }
    }
}
