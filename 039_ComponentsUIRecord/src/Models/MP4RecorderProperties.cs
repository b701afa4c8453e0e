/*
 * Holds the chosen MP4 profile for a dialog and also serves as the command that picks one.
 * Executing it stores the passed profile, marks the dialog accepted and closes its window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Framework.UI;

namespace Components.UI.Record.Models
{
    public class MP4RecorderProperties : DialogModel, ICommand
    {
        public event EventHandler CanExecuteChanged;

        // ------------------------------------------
        public MP4ProfileType Profile { get; set; }

        // ------------------------------------------
        public ICommand SelectProfileCommand { get; private set; }


        // ------------------------------------------
        public MP4RecorderProperties()
        {
            // Starts on the first profile in the UI list.
            Profile = MP4ProfileType.UIItems[0] as MP4ProfileType;
        }

        // ------------------------------------------
        public override object Clone()
        {
            return new MP4RecorderProperties
            {
                Profile = Profile
            };
        }

        //---------------------------------------------------------------------

        public bool CanExecute(object parameter)
        {
            return true;
        }

        //---------------------------------------------------------------------

        public void Execute(object parameter)
        {
            // A parameter that is not an MP4ProfileType sets Profile to null.
            Profile = parameter as MP4ProfileType;

            // Both the model's result and the window's result are set to true before the window
            // closes.
            DialogResult = true;
            (TemplatedDialog as Window).DialogResult = true;
            (TemplatedDialog as Window)?.Close();
        }
    }
}
