/*
 * Code-behind for a lower tab pane built the same way as its sibling panes. Each override returns
 * a control named in this pane's XAML, so the LowerTabPane base can work with the audio, buffers,
 * left and right tabs without knowing this layout.
 */
using System.Windows;
using System.Windows.Controls;

using Components.UI.Services.Interfaces.Entities;



namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for XdTwoDdrLowerTabPane.xaml
    /// </summary>
    public partial class XdTwoDdrLowerTabPane : LowerTabPane, IShortcutProvider
    {
        public XdTwoDdrLowerTabPane()
        {
            InitializeComponent();
            
            // Binding to itself lets the XAML read this pane's own properties.
            this.DataContext = this;

            // The designer gets the markup only, because InitLowerTabPane runs just at runtime.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == true)
                return;

            InitLowerTabPane();
        }

        public override Components.UI.Styles.OnyxLowerTabItem AudioMixerTabControl
        {
            get { return this.AudiomixerTab; }
        }

        public override Components.UI.Styles.OnyxLowerTabItem BuffersTabControl
        {
            get { return BuffersTab; }
        }

        public override Components.UI.Switcher.FrameBufferBin BuffersControl
        {
            get { return TheFrameBufferControl; }
        }

        public override TabControl TabControlLeft
        {
            get { return LeftTabControl; }
        }

        public override TabControl TabControlRight
        {
            get { return RightTabControl; }
        }

        public override TabControl TabControlAudio
        {
            get { return TabControl_Audio; }
        }
    }
}
