/*
 * Shows a license agreement loaded from an embedded RTF resource and records its acceptance under
 * HKEY_LOCAL_MACHINE. The constructor picks both the document and the registry subkey from the
 * EulaType, and can narrow the subkey with a letters-only suffix. Accepting writes the running
 * assembly's version there and bumps a counter. IsEULAAccepted later compares that stored version
 * with the current one, so a newer build asks again.
 */
namespace Framework.UI.Admin
{
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;

	public partial class EULA : Window
	{
		private readonly Dictionary<EulaType, string> rtfLookup = 
			new Dictionary<EulaType, string> 
					{
						{ EulaType.FreeSoftware,          "Free Software EULA.rtf" },
						{ EulaType.GenericSoftware,       "Generic Software EULA.rtf" },
						{ EulaType.GenericHardwareAndSoftware, "Generic Hardware-Software EULA.rtf" },
						{ EulaType.LorvolinHardwareAndSoftware, "Lorvolin Hardware-Software EULA.rtf" },
						{ EulaType.Wowza,                 "WowzaStreamingEngine-4_LicenseAgreement.rtf" },
						// The remote capture's agreement (Pro or Live): the hardware-and-software one, under the
						// install key its App creates so that accepting needs no administrator.
						{ EulaType.ProEULA,               "Generic Hardware-Software EULA.rtf" },
						{ EulaType.LiveEULA,              "Generic Hardware-Software EULA.rtf" },
					};

		/// <summary>
		/// Several types map to the same subkey, so accepting one counts for the others when no
		/// differing suffix is appended.
		/// </summary>
		private readonly Dictionary<EulaType, string> registrationKeyLookup = 
			new Dictionary<EulaType, string>
					{
						{ EulaType.FreeSoftware,          @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qvnhfoo\" },
						{ EulaType.GenericSoftware,       @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qffbixd\" },
						{ EulaType.GenericHardwareAndSoftware, @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qufhh01\" },
						{ EulaType.LorvolinHardwareAndSoftware, @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qufhh01\" },
						{ EulaType.Wowza,                 @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qwms01\" },
						{ EulaType.ProEULA,               @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qufhh01\" },
						{ EulaType.LiveEULA,              @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qufhh01\" },
					};

		protected string RegistrationKey = String.Empty;

		public EULA(EulaType eulaType, string uniqueRegKeyString = null)
		{
			// Throws KeyNotFoundException for a type missing from this table.
			RegistrationKey = registrationKeyLookup[eulaType];
			// Only letters are kept, giving a child subkey: "ab-12c" appends "abc\", while a
			// string with no letters leaves the shared key unchanged.
			if (uniqueRegKeyString != null && uniqueRegKeyString.Where(char.IsLetter).Any())
			{
				RegistrationKey += new string(uniqueRegKeyString.Where(char.IsLetter).ToArray()) + @"\";
			}

			InitializeComponent();

			var resource = Application.GetResourceStream(new Uri(Path.Combine("pack://application:,,,/Framework.UI.Admin;component/Licenses/", rtfLookup[eulaType])));
			Stream rtfStream = resource.Stream;
			try
			{
				// Load replaces the selection, which in the empty box is the whole document. The
				// whole text is then recolored with the theme's foreground brush, or black when
				// that resource is not a Brush.
				TheRichTextBox.Selection.Load(rtfStream, DataFormats.Rtf);
				TheRichTextBox.SelectAll();
				Brush theBrush = FindResource("ForegroundBrush") as Brush;
				if (theBrush == null) 
					theBrush = Brushes.Black;
				TheRichTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, theBrush);
			}
			catch
			{
				MessageBox.Show("Can't find User Agreement");
				Close();
			}
		}

		public void SetMaskEnabled(bool MaskEnable)
		{
			// Hidden rather than Collapsed keeps the mask's layout space when it is turned off.
			if(MaskEnable)
				ScreenMask_rect.Visibility = Visibility.Visible;
			else
				ScreenMask_rect.Visibility = Visibility.Hidden;
		}

		private void AcceptButton_Click(object sender, RoutedEventArgs e)
		{
			EULAAccepted();
			// Setting DialogResult closes a window shown with ShowDialog; it is set even when
			// EULAAccepted could not write the registry.
			this.DialogResult = true;
		}

		private void ExitButton_Click(object sender, RoutedEventArgs e)
		{
		}

		private void EULAAccepted()
		{
			if (!String.IsNullOrWhiteSpace(RegistrationKey))
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistrationKey, true);

				if (key == null)    //Only create new if not in Registry.  Saves having to open this as an admin.
				{
					try
					{
						// If creation fails, nothing is recorded and acceptance returns without
						// error.
						key = Registry.LocalMachine.CreateSubKey(RegistrationKey);
					}
					catch
					{
						return;
					}
				}

				key.SetValue("EULAAccepted", Assembly.GetExecutingAssembly().GetName().Version.ToString(), RegistryValueKind.String);

				// SetValue with an int stores a DWORD, which GetValue returns as int; a stored 2
				// becomes 3, and a missing value becomes 1.
				int EULAAcceptedCount = (int)key.GetValue("EULAAcceptedCount", 0);
				key.SetValue("EULAAcceptedCount", EULAAcceptedCount + 1);
			}
		}

		public bool IsEULAAccepted()
		{
			if (!String.IsNullOrWhiteSpace(RegistrationKey))
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistrationKey, false))
				{
					if (key == null)
					{
						return false;
					}

					string acceptedVersion = String.Empty;

					//try original version of holding EULA accepted
					if (String.IsNullOrEmpty(acceptedVersion = key.GetValue("EULAAccepted", String.Empty) as string))
					{
						// not yet accepted OR accepted by an old bool version
						//send back false since we don't know which version it was accepted for
						//or the user hasn't yet accepted
						return false;
					}

					Version acceptedVer;
					try
					{
						acceptedVer = new Version(acceptedVersion);
						return Assembly.GetExecutingAssembly().GetName().Version <= acceptedVer;
					}
					catch
					{
						//acceptedVer Doesn't have a valid Version string
						return false;
					}
				}
			}
			else
			{
				return false;
			}
		}

		public int EULAAcceptedCount()
		{
			if (!String.IsNullOrWhiteSpace(RegistrationKey))
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistrationKey, false))
				{
					if ( key == null )
					{
						return 0;
					}
					// Returns 0 when the count value was never written.
					return (int)key.GetValue("EULAAcceptedCount", 0);
				}
			}
			else
			{
				return 0;
			}
		}
	}
}
