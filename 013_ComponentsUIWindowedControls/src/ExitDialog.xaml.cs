/*
 * Window with no logic of its own; its content comes from its markup.
 */
namespace Components.UI.WindowedControls
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ExitDialog : Window
    {
        public ExitDialog()
        {                        
            this.InitializeComponent();
        }        
    } // class ExitDialog
} // namespace Components.UI.WindowedControls
