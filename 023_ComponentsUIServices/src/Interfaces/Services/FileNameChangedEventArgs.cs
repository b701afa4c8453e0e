/*
 * Event data carrying a file's previous and new names; the constructor takes the old name first.
 */
using System;

namespace Components.UI.Services.Interfaces.Services
{
    public sealed class FileNameChangedEventArgs : EventArgs
    {
        public string NewName { get; private set; }
        public string OldName { get; private set; }

        public FileNameChangedEventArgs(string oldName, string newName)
        {
            NewName = newName;
            OldName = oldName;
        }
    }
}
