/*
 * Contract a title editor uses to reach the component that owns its titles; every call passes the
 * editor back, so one host can serve several editors. Navigation, duplication, export, load and
 * clear each report success as bool, and the Is...Available methods can be queried before offering
 * the matching action.
 */
using System;
using System.Windows.Controls;

namespace Components.UI.CG
{
    public interface ITitleHost
    {
        // Methods
        bool DuplicateTitle(ITitleEditor titleEditor);
        bool NextTitle(ITitleEditor titleEditor);
        bool PreviousTitle(ITitleEditor titleEditor);
        int GetItemIndex(ITitleEditor titleEditor);
        void SetWindowTitle(ITitleEditor titleEditor);

        bool DuplicateEnabled(ITitleEditor titleEditor); // can be ignored and always false

        bool ExportTitle(ITitleEditor titleEditor, string destFileName);
        bool Load(ITitleEditor titleEditor, string srcFileName);
        bool Clear(ITitleEditor titleEditor);

        bool IsPreviousTitleAvailable(ITitleEditor titleEditor);
        bool IsNextTitleAvailable(ITitleEditor titleEditor);
        bool IsLoadAvailable(ITitleEditor titleEditor);
        bool IsClearAvailable(ITitleEditor titleEditor);

        String ShortcutsPrefix { get; set; }
        bool HasCustonControl();
        void AttachCustomControl(ITitleEditor titleEditor, Grid parentGrid);

        /// <summary>
        /// Each Update...Request event is paired with a Trigger method. UpdateEditor instead names
        /// the specific editor to refresh.
        /// </summary>
        event EventHandler UpdatePreviewRequest;
        void TriggerUpdatePreview();

        event EventHandler UpdateEditorRequest;
        void TriggerUpdateEditor();

        void UpdateEditor(ITitleEditor titleEditor);
    }
}
