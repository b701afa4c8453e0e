using System;
using System.Windows;
using System.Windows.Interop;

namespace Framework.UI
{
    /// <summary>
    /// How a templated dialog treats a click outside its area.
    /// </summary>
    public enum ClickAwayMode
    {
        NotAllowed,
        ClickAwayIsOk,
        ClickAwayIsCancel,
        OnAnyClick,
        DISMISS_ON_LEAVE,
        Off = NotAllowed,
        DisableClickaway = NotAllowed,
    }

    /// <summary>
    /// Content of a TemplatedDialog: the dialog shows the model through its data template, and the
    /// model reads back the result.
    /// </summary>
    public abstract class DialogModel : DependencyObject, ICloneable
    {
        public bool? DialogResult { get; set; }

        // Held as object so that the model loads without PresentationFramework.
        private object _templatedDialog;

        /// <summary>The dialog that shows this model while it is open.</summary>
        public TemplatedDialog TemplatedDialog
        {
            get { return (TemplatedDialog)_templatedDialog; }
            set { _templatedDialog = value; }
        }

        public abstract object Clone();

        public virtual void Ok()
        {
            DialogResult = true;
            Close();
        }

        public virtual void Cancel()
        {
            DialogResult = false;
            Close();
        }

        public virtual void Close()
        {
            if (TemplatedDialog != null)
                TemplatedDialog.Close();
        }

        /// <summary>
        /// Shows the model in a TemplatedDialog over the owner (a window, or else a native window
        /// handle), at the given screen position if one is given, and returns the model with its
        /// DialogResult; a modal dialog that is not accepted returns a copy of the model as it was
        /// before the dialog edited it. A modeless dialog returns at once.
        /// </summary>
        public static DialogModel OpenDialog(DialogModel dialogModel, Window owner, ClickAwayMode clickAwayMode = ClickAwayMode.NotAllowed,
                                             Point? position = null, bool tabToFirstItem = true, IntPtr hwndOwner = default(IntPtr),
                                             bool modal = true, bool fixedPosition = false)
        {
            var before = (DialogModel)dialogModel.Clone();
            var dialog = new TemplatedDialog(clickAwayMode, tabToFirstItem) { DialogModel = dialogModel };
            dialogModel.TemplatedDialog = dialog;
            if (owner != null && owner.IsLoaded)
                dialog.Owner = owner;
            else if (hwndOwner != IntPtr.Zero)
                new WindowInteropHelper(dialog).Owner = hwndOwner;
            if (position.HasValue)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                dialog.Left = position.Value.X;
                dialog.Top = position.Value.Y;
            }
            else if (dialog.Owner != null && !fixedPosition)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            if (modal)
            {
                bool? result = dialog.ShowDialog();
                if (dialogModel.DialogResult == null)
                    dialogModel.DialogResult = result;
                if (dialogModel.DialogResult != true)
                {
                    before.DialogResult = dialogModel.DialogResult;
                    return before;
                }
            }
            else
            {
                dialog.Closed += (s, e) => dialogModel.TemplatedDialog = null;
                dialog.Show();
            }
            return dialogModel;
        }
    }
}
