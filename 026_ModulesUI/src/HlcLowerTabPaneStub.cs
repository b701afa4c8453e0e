/*
 * Lower tab pane built only in code, with no visual content. Each of its six control overrides
 * returns null.
 */
using Components.UI.Services.Interfaces.Entities;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Components.UI.Record;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.State;
using Components.UI.Switcher.Interfaces.State.HCM.TransitionEffect;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.VideoControls;

namespace Modules.UI
{
    public class HlcLowerTabPaneStub : LowerTabPane, IShortcutProvider, IViewStateRequester, IVirtualInputsContainer
    {
        public HlcLowerTabPaneStub()
        {
            // Unlike the XAML-backed empty pane, it has no InitializeComponent call and no
            // design-mode check, so initialisation always runs.
            InitLowerTabPane();
        }

        public override OnyxLowerTabItem AudioMixerTabControl
        {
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

        public override TabControl TabControlLeft { get { return null; } }
        public override TabControl TabControlRight { get { return null; } }
        public override TabControl TabControlAudio { get { return null; } }
    }
}
