/*
 * A PreviewWindow whose named parts are looked up in the XAML once, in the constructor, and handed
 * to the base class through its overrides. If "PreviewGrid" is not found, the control itself
 * serves as the preview area. The HUD, gear button and storyboards have no fallback and may be
 * null.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Styles;
using System.Collections.Generic;

namespace Modules2.Replay.WPF
{
	public partial class InputVideoPreview : PreviewWindow
    {
		FrameworkElement  m_PreviewArea;
		FrameworkElement  m_HudArea;
		ToggleButton      m_ConfigurationButton;
		Storyboard        m_MouseEnterStoryboard;
		Storyboard        m_MouseLeaveStoryboard;


        public InputVideoPreview()
        {
            InitializeComponent();

			m_PreviewArea          = FindName("PreviewGrid") as FrameworkElement;
			if(m_PreviewArea == null) m_PreviewArea = this;

			m_HudArea              = FindName("HudGrid") as FrameworkElement;
			m_ConfigurationButton  = FindName("ConfigGearToggleButton") as ToggleButton;

			// TryFindResource returns null for a missing key instead of throwing, so a missing
			// storyboard leaves its property null.
			m_MouseEnterStoryboard = TryFindResource("MouseEnter_Gear") as Storyboard;
			m_MouseLeaveStoryboard = TryFindResource("MouseExit_Gear") as Storyboard;

			SetSubControlEvents();
        }

		// Preview Window interface
		public override FrameworkElement PreviewArea             { get { return m_PreviewArea; } }
		public override FrameworkElement HudArea                 { get { return m_HudArea; } }
		public override ToggleButton     ConfigurationButton     { get { return m_ConfigurationButton; } }
		public override Storyboard       MouseEnterStoryboard    { get { return m_MouseEnterStoryboard; } }
		public override Storyboard       MouseLeaveStoryboard    { get { return m_MouseLeaveStoryboard; } }
		/// <summary>
		/// Adds the two display-name control names to the caller's list and reports true.
		/// </summary>
		public override bool GetCollapsibleControls(List<string> names)
		{
			string[] controlNames = new string[] { "DisplayNameControl", "DisplayNameControlText" };
			names.AddRange(controlNames);
			return true;
		}
		
		/// <summary>
		/// These two are plain auto-properties that nothing in this class reads.
		/// </summary>
		public int    PlaybackPreviewNum { get; set; }
		public bool   ActAsPlaybackPreview { get; set; }
    }
}
