/*
 * Lower tab pane whose XAML supplies the left, right and audio tab controls. It has no audio mixer
 * tab, buffers tab or frame buffer bin, and those three overrides return null.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Services.Interfaces.Entities;


namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for HlcEmptyLowerTabPane.xaml
    /// </summary>
    public partial class HlcEmptyLowerTabPane : LowerTabPane, IShortcutProvider, IViewStateRequester, IVirtualInputsContainer
    {
        public HlcEmptyLowerTabPane()
        {
            InitializeComponent();
            // The pane binds to its own properties.
            DataContext = this;
            // Pane initialisation is skipped in the designer, so the XAML can load there without
            // the runtime setup.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            InitLowerTabPane();
        }

        public override OnyxLowerTabItem AudioMixerTabControl
        {
            // A null from this override and the two below means this pane has none of these parts.
            get { return null; }
        }

        public override OnyxLowerTabItem BuffersTabControl
        {
            get { return null; }
        }

        public override FrameBufferBin BuffersControl
        {
            get { return null; }
        }

        /// <summary>
        /// These return named elements that InitializeComponent created from the XAML.
        /// </summary>
        public override TabControl TabControlLeft { get { return LeftTabControl; } }
        public override TabControl TabControlRight { get { return RightTabControl; } }
        public override TabControl TabControlAudio { get { return TabControl_Audio; } }
    }
}
