using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// List box that lays its bin items out as a grid of tiles, always shown (the switcher's show
    /// tab), with the browse and alias-edit actions of <see cref="BinCombo"/> forwarded as events.
    /// </summary>
    public class BinUniformGrid : ListBox
    {
        public BinUniformGrid()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(UniformGrid)));
        }

        [Category("ZennoNia"), Description("Triggered when browse/add is clicked on an item.")]
        public event Action<object> BrowseClicked;

        [Category("ZennoNia"), Description("Triggered when the Alias of an item has been edited.")]
        public event Action<object> AliasEdited;

        public ICommand BrowseCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(Browse); } }
        void Browse(object sender)
        {
            if (BrowseClicked != null)
            {
                BrowseClicked(sender);
            }
        }

        public ICommand AliasEditFinishedCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(AliasEditFinished); } }
        void AliasEditFinished(object sender)
        {
            if (AliasEdited != null)
            {
                AliasEdited(sender);
            }
        }
    }
}
