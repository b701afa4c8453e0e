/*
 * User control that only loads its markup-defined content.
 */
namespace Modules.UI
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class Common_Dialog : UserControl
    {
        public Common_Dialog()
        {
            this.InitializeComponent();
        }        
    }
}
