using System;

namespace Components.UI.CG
{
    // this is just the header that needs to be implied to serve as parent to an stand alone editor.
    // the is primarily used when a nested editor needs to open within an other editor.

    public interface ITitleEditOwner
    {
        /// <summary>
        /// Lets callers check for an open editor before opening a nested one.
        /// </summary>
        Boolean IsTitleEditOpen { get; }

        void OpenTitleEditor(Object itemToUpdate);
        void CloseTitleEditor();
    }
}
