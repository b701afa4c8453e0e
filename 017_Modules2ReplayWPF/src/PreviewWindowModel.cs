namespace Modules2.Replay.WPF
{
	/// <summary>
	/// What one preview shows: its name, overlays and on-air state. Previews with the same tag share one model.
	/// </summary>
	public class PreviewWindowModel : ObservableObject
	{
		private string m_Name;
		private bool m_Is169;
		private bool m_Is43SafeAreaVisible;
		private bool m_IsCenterCrossVisible;
		private bool m_AreVuMetersVisible;
		private bool m_IsTitleSafeAreaVisible;
		private bool m_IsCheckerBoardVisible;
		private bool m_IsHudVisible = true;
		private int m_LiveOn = -1;
		private PreviewWindowHorizontalOrientation m_HorizontalOrientation;

		public PreviewWindowModel(string switcherId)
		{
			SwitcherId = switcherId;
		}

		/// <summary>The preview's tag: the input number, or the output's letter.</summary>
		public string SwitcherId { get; private set; }

		public string Name { get { return m_Name; } set { if (m_Name != value) { m_Name = value; OnPropertyChanged("Name"); } } }
		public bool Is169 { get { return m_Is169; } set { if (m_Is169 != value) { m_Is169 = value; OnPropertyChanged("Is169"); } } }
		public bool Is43SafeAreaVisible { get { return m_Is43SafeAreaVisible; } set { if (m_Is43SafeAreaVisible != value) { m_Is43SafeAreaVisible = value; OnPropertyChanged("Is43SafeAreaVisible"); } } }
		public bool IsCenterCrossVisible { get { return m_IsCenterCrossVisible; } set { if (m_IsCenterCrossVisible != value) { m_IsCenterCrossVisible = value; OnPropertyChanged("IsCenterCrossVisible"); } } }
		public bool AreVuMetersVisible { get { return m_AreVuMetersVisible; } set { if (m_AreVuMetersVisible != value) { m_AreVuMetersVisible = value; OnPropertyChanged("AreVuMetersVisible"); } } }
		public bool IsTitleSafeAreaVisible { get { return m_IsTitleSafeAreaVisible; } set { if (m_IsTitleSafeAreaVisible != value) { m_IsTitleSafeAreaVisible = value; OnPropertyChanged("IsTitleSafeAreaVisible"); } } }
		public bool IsCheckerBoardVisible { get { return m_IsCheckerBoardVisible; } set { if (m_IsCheckerBoardVisible != value) { m_IsCheckerBoardVisible = value; OnPropertyChanged("IsCheckerBoardVisible"); } } }
		public bool IsHudVisible { get { return m_IsHudVisible; } set { if (m_IsHudVisible != value) { m_IsHudVisible = value; OnPropertyChanged("IsHudVisible"); } } }

		/// <summary>-1: nothing on air; otherwise the code the preview's tally shows (output number, 0 to 2).</summary>
		public int LiveOn { get { return m_LiveOn; } set { if (m_LiveOn != value) { m_LiveOn = value; OnPropertyChanged("LiveOn"); } } }

		public PreviewWindowHorizontalOrientation HorizontalOrientation { get { return m_HorizontalOrientation; } set { if (m_HorizontalOrientation != value) { m_HorizontalOrientation = value; OnPropertyChanged("HorizontalOrientation"); } } }
	}
}
