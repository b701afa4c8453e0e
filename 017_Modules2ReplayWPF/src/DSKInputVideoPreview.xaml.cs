/*
 * A preview window that looks up its named parts and the gear hover storyboards once in the
 * constructor and exposes them through the PreviewWindow overrides. If no PreviewGrid element
 * exists, the window itself serves as the preview area. The other parts are left null when absent.
 * SetSubControlEvents is called only after every lookup has run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Modules2.Replay.WPF
{
    public partial class DSKInputVideoPreview : PreviewWindow
    {
        private FrameworkElement m_PreviewArea;
        private FrameworkElement m_HudArea;
        private ToggleButton m_ConfigurationButton;
        private Storyboard m_MouseEnterStoryboard;
        private Storyboard m_MouseLeaveStoryboard;

        public DSKInputVideoPreview()
            : base()
        {
            // InitializeComponent must run first, because FindName and TryFindResource need the
            // loaded XAML.
            InitializeComponent();

            m_PreviewArea = FindName("PreviewGrid") as FrameworkElement;
            if (m_PreviewArea == null)
            {
                m_PreviewArea = this;
            }
            m_HudArea = FindName("HudGrid") as FrameworkElement;
            m_ConfigurationButton = FindName("ConfigGearToggleButton") as ToggleButton;
            // TryFindResource returns null instead of throwing for a missing key, and the as cast
            // also yields null for a resource that is not a Storyboard.
            m_MouseEnterStoryboard = TryFindResource("MouseEnter_Gear") as Storyboard;
            m_MouseLeaveStoryboard = TryFindResource("MouseExit_Gear") as Storyboard;

            SetSubControlEvents();
        }

        public override ToggleButton ConfigurationButton
        {
            get { return m_ConfigurationButton; }
        }

        public override System.Windows.Media.Animation.Storyboard MouseEnterStoryboard
        {
            get { return m_MouseEnterStoryboard; }
        }

        public override Storyboard MouseLeaveStoryboard
        {
            get { return m_MouseLeaveStoryboard; }
        }

        public override FrameworkElement HudArea
        {
            get { return m_HudArea; }
        }
        
        public override FrameworkElement PreviewArea
        {
            get { return m_PreviewArea; }
        }
    }
}
