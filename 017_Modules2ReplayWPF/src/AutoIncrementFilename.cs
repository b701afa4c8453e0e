using System.IO;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// A numbered file name in a folder: Base_Filename, then a four-digit number, then the extension. The number moves
	/// on to a free one, so captured files never overwrite earlier ones.
	/// </summary>
	public class AutoIncrementFilename
	{
		private string m_BaseFilename = string.Empty;
		private string m_Path = string.Empty;
		private int m_Number = 1;

		public string Extension { get; set; }

		/// <summary>When true, a free number below the highest one in use is taken first.</summary>
		public bool Fills_In_Sequence_Gaps { get; set; }

		public string Base_Filename { get { return m_BaseFilename; } }

		/// <summary>Setting a new base name starts its numbering again at the first free number.</summary>
		public string Filename
		{
			get { return System.IO.Path.GetFileName(Filename_with_Path); }
			set { m_BaseFilename = value ?? string.Empty; m_Number = 1; FindFreeNumber(); }
		}

		public string Path
		{
			get { return m_Path; }
			set { m_Path = value ?? string.Empty; FindFreeNumber(); }
		}

		public string Filename_with_Path
		{
			get { return System.IO.Path.Combine(m_Path, string.Format("{0}_{1:0000}{2}", m_BaseFilename, m_Number, Extension)); }
		}

		/// <summary>Moves to the next number; unless allowExisting, numbers whose file exists are passed over.</summary>
		public void IncreaseFileNumber(bool allowExisting)
		{
			m_Number++;
			if (!allowExisting)
				FindFreeNumber();
		}

		private void FindFreeNumber()
		{
			if (Fills_In_Sequence_Gaps)
				m_Number = 1;
			while (File.Exists(Filename_with_Path))
				m_Number++;
		}
	}
}
