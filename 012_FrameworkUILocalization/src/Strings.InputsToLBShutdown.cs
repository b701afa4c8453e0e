namespace Framework.UI.Localization {
    using System;
    
    
    public partial class Strings {

		/// <summary>
		///	 Looks up a localized string similar to Inputs.
		/// </summary>
		public static string Inputs01 {
			// Each getter reads the resource again on every access and caches nothing here, so a
			// culture change takes effect on the next read. The key literal must match the entry
			// name in the resource file exactly, because lookup is by that string.
			// ResourceManager.GetString returns null when no entry with this key exists for the
			// culture or any of its fallbacks.
			get {
				// If resourceCulture is null, GetString resolves against the current thread's UI
				// culture. Otherwise it uses that fixed culture and falls back through parent
				// cultures to the neutral resources.
				return ResourceManager.GetString("Inputs01", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Input Settings.
		/// </summary>
		public static string InputSettings {
			// Renaming this property without renaming the resource key, or the other way round,
			// still compiles but leaves the lookup returning null.
			get {
				return ResourceManager.GetString("InputSettings", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to {0} Input Settings.
		/// </summary>
		public static string InputSettingsOverlay {
			// The value is a composite format string, so callers pass it to string.Format with one
			// argument for {0}. A translation that drops or renumbers the placeholder changes what
			// is shown. A translation with unbalanced braces makes string.Format throw a
			// FormatException.
			get {
				return ResourceManager.GetString("InputSettingsOverlay", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Insert Copied Cells.
		/// </summary>
		public static string InsertCopiedCells {
			// The key is a plain string literal, so a misspelling compiles and only shows up at
			// run time as a null value.
			get {
				return ResourceManager.GetString("InsertCopiedCells", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Insert Row.
		/// </summary>
		public static string InsertRow {
			get {
				return ResourceManager.GetString("InsertRow", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Installation Period.
		/// </summary>
		public static string InstallationPeriod {
			// The name ends in "Period", which suggests the text carries a trailing full stop.
			// Callers should not append their own punctuation to it.
			get {
				return ResourceManager.GetString("InstallationPeriod", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Installed Programs.
		/// </summary>
		public static string InstalledPrograms {
			get {
				return ResourceManager.GetString("InstalledPrograms", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up the localized installer background.
		/// </summary>
		public static string InstallerBackground {
			// This entry is read with GetString like the others, so it holds text under the key
			// rather than an image or a stream. Whatever the installer does with that text is
			// decided by the caller.
			get {
				return ResourceManager.GetString("InstallerBackground", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Installing Restored Session.
		/// </summary>
		public static string InstallingRestoredSession {
			// This entry and InstallsYourRestoredSessionPeriod are separate keys for related
			// wording, and each language must supply both.
			get {
				return ResourceManager.GetString("InstallingRestoredSession", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Installing streaming plugin.
		/// </summary>
		public static string InstallingStreamingPluginContent {
			// The content and title entries below are separate keys, so a language can translate
			// one and fall back to the neutral text for the other.
			get {
				return ResourceManager.GetString("InstallingStreamingPluginContent", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up the localized title shown while installing the streaming plugin.
		/// </summary>
		public static string InstallingStreamingPluginTitle {
			// Only the doc comment describes this as a title. The lookup is the same as the
			// content entry above, and the only difference is the key.
			get {
				return ResourceManager.GetString("InstallingStreamingPluginTitle", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Installs your restored session.
		/// </summary>
		public static string InstallsYourRestoredSessionPeriod {
			// The "Period" suffix marks text that already ends in its own full stop.
			get {
				return ResourceManager.GetString("InstallsYourRestoredSessionPeriod", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Interface.
		/// </summary>
		public static string Interface {
			get {
				return ResourceManager.GetString("Interface", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Interlaced.
		/// </summary>
		public static string Interlaced {
			// Short labels like this one are often used as option names in lists. Translations
			// that change their length can affect the layout, but not the lookup.
			get {
				return ResourceManager.GetString("Interlaced", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Internal.
		/// </summary>
		public static string Internal {
			get {
				return ResourceManager.GetString("Internal", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Internal Audio.
		/// </summary>
		public static string InternalAudio {
			get {
				return ResourceManager.GetString("InternalAudio", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Internal Monitors.
		/// </summary>
		public static string InternalMonitors {
			get {
				return ResourceManager.GetString("InternalMonitors", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to International Options.
		/// </summary>
		public static string InternationalOptions {
			get {
				return ResourceManager.GetString("InternationalOptions", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Internet connection problem.
		/// </summary>
		public static string InternetConnectionProblem {
			// A message text only. Detecting a connection problem happens elsewhere.
			get {
				return ResourceManager.GetString("InternetConnectionProblem", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Invalid Key Combo.
		/// </summary>
		public static string Invalid_Key_Combo {
			// This is the only key in this section that uses underscores between words, and the
			// string must keep that exact spelling to resolve.
			get {
				return ResourceManager.GetString("Invalid_Key_Combo", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Invalid characters.
		/// </summary>
		public static string InvalidCharacters {
			get {
				return ResourceManager.GetString("InvalidCharacters", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Invalid Filename.
		/// </summary>
		public static string InvalidFilename {
			// Only message text lives here. The filename checks that decide when to show it are
			// made by the caller.
			get {
				return ResourceManager.GetString("InvalidFilename", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Invalid Serial Number for this Product Period.
		/// </summary>
		public static string InvalidSerialNumberForThisProductPeriod {
			// The "Period" suffix again means the wording includes the final full stop.
			get {
				return ResourceManager.GetString("InvalidSerialNumberForThisProductPeriod", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Invert.
		/// </summary>
		public static string Invert {
			get {
				return ResourceManager.GetString("Invert", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to IP Address.
		/// </summary>
		public static string IPAddress {
			get {
				return ResourceManager.GetString("IPAddress", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to IP Address:.
		/// </summary>
		public static string IpAddressEntryColon {
			// The colon is part of the stored text, so layouts using this entry should not add
			// another one. IPAddress and IpAllCaps are separate entries for the same idea, kept
			// apart for different casing and punctuation.
			get {
				return ResourceManager.GetString("IpAddressEntryColon", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to IP ADDRESS.
		/// </summary>
		public static string IpAllCaps {
			// The capitals are stored in each translation rather than produced by upper-casing at
			// run time, so every language decides its own casing.
			get {
				return ResourceManager.GetString("IpAllCaps", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to IP:.
		/// </summary>
		public static string IPColon {
			get {
				return ResourceManager.GetString("IPColon", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Iris.
		/// </summary>
		public static string Iris {
			get {
				return ResourceManager.GetString("Iris", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to IsChecked.
		/// </summary>
		public static string Ischecked {
			// The text matches a property name that is spelled differently from this member. The
			// two spellings are kept apart, and the key is "Ischecked".
			get {
				return ResourceManager.GetString("Ischecked", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Jog.
		/// </summary>
		public static string Jog {
			get {
				return ResourceManager.GetString("Jog", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to JVC Camera Configuration.
		/// </summary>
		public static string JvcCameraConfiguration {
			get {
				return ResourceManager.GetString("JvcCameraConfiguration", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to kbps.
		/// </summary>
		public static string Kbps {
			// A unit label placed next to a number. Languages may translate or keep the
			// abbreviation.
			get {
				return ResourceManager.GetString("Kbps", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Keep Aspect.
		/// </summary>
		public static string KeepAspect {
			get {
				return ResourceManager.GetString("KeepAspect", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 0 zero.
		/// </summary>
		public static string Key0 {
			// Unlike Key1 to Key8, the neutral text for Key0 also carries a word after the digit.
			// Any code that expects a single character must not assume every Key entry is one
			// digit long. There is no Key9 entry in this section.
			get {
				return ResourceManager.GetString("Key0", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 1.
		/// </summary>
		public static string Key1 {
			// Key1 to Key8 follow one naming pattern. Code that builds the key from a number, for
			// example "Key" + n, only resolves for the numbers that have entries.
			get {
				return ResourceManager.GetString("Key1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 2.
		/// </summary>
		public static string Key2 {
			get {
				return ResourceManager.GetString("Key2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 3.
		/// </summary>
		public static string Key3 {
			get {
				return ResourceManager.GetString("Key3", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 4.
		/// </summary>
		public static string Key4 {
			get {
				return ResourceManager.GetString("Key4", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 5.
		/// </summary>
		public static string Key5 {
			get {
				return ResourceManager.GetString("Key5", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 6.
		/// </summary>
		public static string Key6 {
			get {
				return ResourceManager.GetString("Key6", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 7.
		/// </summary>
		public static string Key7 {
			get {
				return ResourceManager.GetString("Key7", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to 8.
		/// </summary>
		public static string Key8 {
			get {
				return ResourceManager.GetString("Key8", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Keyable.
		/// </summary>
		public static string Keyable {
			get {
				return ResourceManager.GetString("Keyable", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to KEY.
		/// </summary>
		public static string KeyAllCaps {
			get {
				return ResourceManager.GetString("KeyAllCaps", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 1 Perform.
		/// </summary>
		public static string KeyDsk1PerformAuto {
			// The Auto and Take entries for each DSK share the same neutral wording, so a user
			// sees the same label for both commands unless a translation tells them apart. They
			// are still separate keys and must each be present.
			get {
				return ResourceManager.GetString("KeyDsk1PerformAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 1 Perform.
		/// </summary>
		public static string KeyDsk1PerformTake {
			// Same neutral text as KeyDsk1PerformAuto but a different key. Merging the two would
			// change both lookups.
			get {
				return ResourceManager.GetString("KeyDsk1PerformTake", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 2 Perform.
		/// </summary>
		public static string KeyDsk2PerformAuto {
			get {
				return ResourceManager.GetString("KeyDsk2PerformAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 2 Perform.
		/// </summary>
		public static string KeyDsk2PerformTake {
			get {
				return ResourceManager.GetString("KeyDsk2PerformTake", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 3 Perform.
		/// </summary>
		public static string KeyDsk3PerformAuto {
			get {
				return ResourceManager.GetString("KeyDsk3PerformAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 3 Perform.
		/// </summary>
		public static string KeyDsk3PerformTake {
			get {
				return ResourceManager.GetString("KeyDsk3PerformTake", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 4 Perform.
		/// </summary>
		public static string KeyDsk4PerformAuto {
			get {
				return ResourceManager.GetString("KeyDsk4PerformAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key DSK 4 Perform.
		/// </summary>
		public static string KeyDsk4PerformTake {
			get {
				return ResourceManager.GetString("KeyDsk4PerformTake", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Continue paused Macro.
		/// </summary>
		public static string KeyMacrosContinuePausedMacro {
			// The "Key:" prefix is part of the stored text, not something added at run time, so
			// translations decide whether it appears.
			get {
				return ResourceManager.GetString("KeyMacrosContinuePausedMacro", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Stop all Macros.
		/// </summary>
		public static string KeyMacrosStopAll {
			get {
				return ResourceManager.GetString("KeyMacrosStopAll", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Add Fade To Selected Items.
		/// </summary>
		public static string KeyMediaPlayerAddFadeToSelectedItems {
			// Media player shortcut labels follow the pattern "KeyMediaPlayer" plus the action
			// name. Each needs its own entry in every language that overrides the neutral text.
			get {
				return ResourceManager.GetString("KeyMediaPlayerAddFadeToSelectedItems", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Clear In And Out Points.
		/// </summary>
		public static string KeyMediaPlayerClearInAndOutPoints {
			get {
				return ResourceManager.GetString("KeyMediaPlayerClearInAndOutPoints", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Next.
		/// </summary>
		public static string KeyMediaPlayerNext {
			get {
				return ResourceManager.GetString("KeyMediaPlayerNext", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Play.
		/// </summary>
		public static string KeyMediaPlayerPlay {
			get {
				return ResourceManager.GetString("KeyMediaPlayerPlay", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Previous.
		/// </summary>
		public static string KeyMediaPlayerPrevious {
			get {
				return ResourceManager.GetString("KeyMediaPlayerPrevious", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Set In Point.
		/// </summary>
		public static string KeyMediaPlayerSetInPoint {
			get {
				return ResourceManager.GetString("KeyMediaPlayerSetInPoint", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Set Out Point.
		/// </summary>
		public static string KeyMediaPlayerSetOutPoint {
			get {
				return ResourceManager.GetString("KeyMediaPlayerSetOutPoint", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Split.
		/// </summary>
		public static string KeyMediaPlayerSplit {
			get {
				return ResourceManager.GetString("KeyMediaPlayerSplit", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Stop.
		/// </summary>
		public static string KeyMediaPlayerStop {
			get {
				return ResourceManager.GetString("KeyMediaPlayerStop", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Toggle Auto Play.
		/// </summary>
		public static string KeyMediaPlayerToggleAutoplay {
			get {
				return ResourceManager.GetString("KeyMediaPlayerToggleAutoplay", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Toggle Loop.
		/// </summary>
		public static string KeyMediaPlayerToggleLoop {
			get {
				return ResourceManager.GetString("KeyMediaPlayerToggleLoop", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Player Toggle Single.
		/// </summary>
		public static string KeyMediaPlayerToggleSingle {
			get {
				return ResourceManager.GetString("KeyMediaPlayerToggleSingle", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Hide M/E Pane.
		/// </summary>
		public static string KeyMePaneHide {
			// The property name says "Me", while the neutral text reads "Media Editor Tab ... M/E
			// Pane". Lookup depends only on the key, not on the wording.
			get {
				return ResourceManager.GetString("KeyMePaneHide", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show M/E Pane.
		/// </summary>
		public static string KeyMePaneShow {
			get {
				return ResourceManager.GetString("KeyMePaneShow", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Toggle M/E Pane.
		/// </summary>
		public static string KeyMePaneToggle {
			get {
				return ResourceManager.GetString("KeyMePaneToggle", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME tab copy ME to Previz.
		/// </summary>
		public static string KeyMeTabCopyMeToPreviz {
			// The ME-tab and switcher copy entries come in pairs, one for each direction. Swapping
			// the keys would swap the labels of opposite actions.
			get {
				return ResourceManager.GetString("KeyMeTabCopyMeToPreviz", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME tab copy Previz to ME.
		/// </summary>
		public static string KeyMeTabCopyPrevizToMe {
			get {
				return ResourceManager.GetString("KeyMeTabCopyPrevizToMe", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 1.
		/// </summary>
		public static string KeyMeTabSetMe1 {
			// KeyMeTabSetMe1 to KeyMeTabSetMe8 form a numbered run. A key built from an index
			// outside 1 to 8 has no entry and returns null.
			get {
				return ResourceManager.GetString("KeyMeTabSetMe1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 2.
		/// </summary>
		public static string KeyMeTabSetMe2 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 3.
		/// </summary>
		public static string KeyMeTabSetMe3 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe3", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 4.
		/// </summary>
		public static string KeyMeTabSetMe4 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe4", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 5.
		/// </summary>
		public static string KeyMeTabSetMe5 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe5", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 6.
		/// </summary>
		public static string KeyMeTabSetMe6 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe6", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 7.
		/// </summary>
		public static string KeyMeTabSetMe7 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe7", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: ME Set 8.
		/// </summary>
		public static string KeyMeTabSetMe8 {
			get {
				return ResourceManager.GetString("KeyMeTabSetMe8", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Name.
		/// </summary>
		public static string KeyName {
			get {
				return ResourceManager.GetString("KeyName", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 01.
		/// </summary>
		public static string KeyPgmRowSetIndex01 {
			// The program-row entries run from 01 to 24 with two-digit, zero-padded suffixes. A
			// key built with an unpadded index such as "KeyPgmRowSetIndex1" does not match and
			// returns null.
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex01", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 02.
		/// </summary>
		public static string KeyPgmRowSetIndex02 {
			// The neutral text matches the KeyPrvRowSetIndex entry with the same number. Only the
			// key tells the program row from the preview row.
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex02", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 03.
		/// </summary>
		public static string KeyPgmRowSetIndex03 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex03", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 04.
		/// </summary>
		public static string KeyPgmRowSetIndex04 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex04", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 05.
		/// </summary>
		public static string KeyPgmRowSetIndex05 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex05", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 06.
		/// </summary>
		public static string KeyPgmRowSetIndex06 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex06", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 07.
		/// </summary>
		public static string KeyPgmRowSetIndex07 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex07", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 08.
		/// </summary>
		public static string KeyPgmRowSetIndex08 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex08", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 09.
		/// </summary>
		public static string KeyPgmRowSetIndex09 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex09", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 10.
		/// </summary>
		public static string KeyPgmRowSetIndex10 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex10", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 11.
		/// </summary>
		public static string KeyPgmRowSetIndex11 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex11", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 12.
		/// </summary>
		public static string KeyPgmRowSetIndex12 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex12", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 13.
		/// </summary>
		public static string KeyPgmRowSetIndex13 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex13", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 14.
		/// </summary>
		public static string KeyPgmRowSetIndex14 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex14", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 15.
		/// </summary>
		public static string KeyPgmRowSetIndex15 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex15", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 16.
		/// </summary>
		public static string KeyPgmRowSetIndex16 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex16", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 17.
		/// </summary>
		public static string KeyPgmRowSetIndex17 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex17", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 18.
		/// </summary>
		public static string KeyPgmRowSetIndex18 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex18", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 19.
		/// </summary>
		public static string KeyPgmRowSetIndex19 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex19", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 20.
		/// </summary>
		public static string KeyPgmRowSetIndex20 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex20", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 21.
		/// </summary>
		public static string KeyPgmRowSetIndex21 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex21", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 22.
		/// </summary>
		public static string KeyPgmRowSetIndex22 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex22", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 23.
		/// </summary>
		public static string KeyPgmRowSetIndex23 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex23", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 24.
		/// </summary>
		public static string KeyPgmRowSetIndex24 {
			get {
				return ResourceManager.GetString("KeyPgmRowSetIndex24", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 01.
		/// </summary>
		public static string KeyPrvRowSetIndex01 {
			// The preview-row entries use the same 01 to 24 range and zero padding as the
			// program-row entries. Their neutral text is identical to the program-row text, so any
			// difference a user sees has to come from a translation.
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex01", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 02.
		/// </summary>
		public static string KeyPrvRowSetIndex02 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex02", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 03.
		/// </summary>
		public static string KeyPrvRowSetIndex03 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex03", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 04.
		/// </summary>
		public static string KeyPrvRowSetIndex04 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex04", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 05.
		/// </summary>
		public static string KeyPrvRowSetIndex05 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex05", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 06.
		/// </summary>
		public static string KeyPrvRowSetIndex06 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex06", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 07.
		/// </summary>
		public static string KeyPrvRowSetIndex07 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex07", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 08.
		/// </summary>
		public static string KeyPrvRowSetIndex08 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex08", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 09.
		/// </summary>
		public static string KeyPrvRowSetIndex09 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex09", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 10.
		/// </summary>
		public static string KeyPrvRowSetIndex10 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex10", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 11.
		/// </summary>
		public static string KeyPrvRowSetIndex11 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex11", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 12.
		/// </summary>
		public static string KeyPrvRowSetIndex12 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex12", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 13.
		/// </summary>
		public static string KeyPrvRowSetIndex13 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex13", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 14.
		/// </summary>
		public static string KeyPrvRowSetIndex14 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex14", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 15.
		/// </summary>
		public static string KeyPrvRowSetIndex15 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex15", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 16.
		/// </summary>
		public static string KeyPrvRowSetIndex16 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex16", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 17.
		/// </summary>
		public static string KeyPrvRowSetIndex17 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex17", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 18.
		/// </summary>
		public static string KeyPrvRowSetIndex18 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex18", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 19.
		/// </summary>
		public static string KeyPrvRowSetIndex19 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex19", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 20.
		/// </summary>
		public static string KeyPrvRowSetIndex20 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex20", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 21.
		/// </summary>
		public static string KeyPrvRowSetIndex21 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex21", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 22.
		/// </summary>
		public static string KeyPrvRowSetIndex22 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex22", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 23.
		/// </summary>
		public static string KeyPrvRowSetIndex23 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex23", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Row Set Index 24.
		/// </summary>
		public static string KeyPrvRowSetIndex24 {
			get {
				return ResourceManager.GetString("KeyPrvRowSetIndex24", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Record Grab Still.
		/// </summary>
		public static string KeyRecordGrabStill {
			// Record and stream shortcut labels come as start and stop pairs. Each key is
			// independent, so a missing translation affects only that one label.
			get {
				return ResourceManager.GetString("KeyRecordGrabStill", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Record Start.
		/// </summary>
		public static string KeyRecordStart {
			get {
				return ResourceManager.GetString("KeyRecordStart", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Record Stop.
		/// </summary>
		public static string KeyRecordStop {
			get {
				return ResourceManager.GetString("KeyRecordStop", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Add Replay clip from recorder 1.
		/// </summary>
		public static string KeyReplayAddClipFromRecorder1 {
			// Recorder numbers 1 to 4 are part of the key. A key built for any other recorder
			// number has no entry here.
			get {
				return ResourceManager.GetString("KeyReplayAddClipFromRecorder1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Add Replay clip from recorder 2.
		/// </summary>
		public static string KeyReplayAddClipFromRecorder2 {
			get {
				return ResourceManager.GetString("KeyReplayAddClipFromRecorder2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Add Replay clip from recorder 3.
		/// </summary>
		public static string KeyReplayAddClipFromRecorder3 {
			get {
				return ResourceManager.GetString("KeyReplayAddClipFromRecorder3", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Add Replay clip from recorder 4.
		/// </summary>
		public static string KeyReplayAddClipFromRecorder4 {
			get {
				return ResourceManager.GetString("KeyReplayAddClipFromRecorder4", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up the localized string stored under Keys.
		/// </summary>
		public static string Keys {
			// The doc comment gives no neutral text for this entry. What is displayed depends
			// entirely on the resource file, and a missing entry yields null.
			get {
				return ResourceManager.GetString("Keys", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up the localized string stored under KeyShowPreviewConfig.
		/// </summary>
		public static string KeyShowPreviewConfig {
			// As with Keys, only the key name is documented. The caller gets back whatever the
			// resource file stores under it.
			get {
				return ResourceManager.GetString("KeyShowPreviewConfig", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Stream Start.
		/// </summary>
		public static string KeyStreamStart {
			get {
				return ResourceManager.GetString("KeyStreamStart", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Stream Stop.
		/// </summary>
		public static string KeyStreamStop {
			get {
				return ResourceManager.GetString("KeyStreamStop", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Switcher copy Main to Previz.
		/// </summary>
		public static string KeySwitcherCopyMainToPreviz {
			get {
				return ResourceManager.GetString("KeySwitcherCopyMainToPreviz", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Switcher copy Previz to Main.
		/// </summary>
		public static string KeySwitcherCopyPrevizToMain {
			get {
				return ResourceManager.GetString("KeySwitcherCopyPrevizToMain", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Switcher Redo.
		/// </summary>
		public static string KeySwitcherRedo {
			// Undo and Redo are separate entries. Their order in the interface is set by the
			// caller, not here.
			get {
				return ResourceManager.GetString("KeySwitcherRedo", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Switcher Undo.
		/// </summary>
		public static string KeySwitcherUndo {
			get {
				return ResourceManager.GetString("KeySwitcherUndo", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show Audio Mixer.
		/// </summary>
		public static string KeyTabShowAudioMixer {
			get {
				return ResourceManager.GetString("KeyTabShowAudioMixer", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show Buffers.
		/// </summary>
		public static string KeyTabShowBuffers {
			get {
				return ResourceManager.GetString("KeyTabShowBuffers", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show DDR 1.
		/// </summary>
		public static string KeyTabShowDdr1 {
			// DDR and GFX tab entries are numbered 1 and 2 only.
			get {
				return ResourceManager.GetString("KeyTabShowDdr1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show DDR 2.
		/// </summary>
		public static string KeyTabShowDdr2 {
			get {
				return ResourceManager.GetString("KeyTabShowDdr2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show GFX 1.
		/// </summary>
		public static string KeyTabShowGfx1 {
			get {
				return ResourceManager.GetString("KeyTabShowGfx1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show GFX 2.
		/// </summary>
		public static string KeyTabShowGfx2 {
			get {
				return ResourceManager.GetString("KeyTabShowGfx2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show PTZ.
		/// </summary>
		public static string KeyTabShowPtz {
			get {
				return ResourceManager.GetString("KeyTabShowPtz", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Editor Tab Show Sound.
		/// </summary>
		public static string KeyTabShowSound {
			get {
				return ResourceManager.GetString("KeyTabShowSound", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Down Fast.
		/// </summary>
		public static string KeyTbarDownFast {
			// The "Tbar" keys have neutral text that reads "Transition Fader". The key names and
			// the displayed wording differ, so search by key when tracing usage.
			get {
				return ResourceManager.GetString("KeyTbarDownFast", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Go To Top.
		/// </summary>
		public static string KeyTbarGoToTop {
			get {
				return ResourceManager.GetString("KeyTbarGoToTop", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Nudge Down.
		/// </summary>
		public static string KeyTbarNudgeDown {
			get {
				return ResourceManager.GetString("KeyTbarNudgeDown", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Nudge Up.
		/// </summary>
		public static string KeyTbarNudgeUp {
			get {
				return ResourceManager.GetString("KeyTbarNudgeUp", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Go To Halfway.
		/// </summary>
		public static string KeyTbarSetHalfway {
			// The key says "SetHalfway", while the text says "Go To Halfway". Only the key is used
			// for lookup.
			get {
				return ResourceManager.GetString("KeyTbarSetHalfway", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Media Tab Transition Fader Up Fast.
		/// </summary>
		public static string KeyTbarUpFast {
			get {
				return ResourceManager.GetString("KeyTbarUpFast", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate multiselect Bkgd.
		/// </summary>
		public static string KeyTransitionDelegateMultiselectBkgd {
			// Bkgd plus Dsk 1 to 4 make five delegate targets, and each exists in both a select
			// form and a multiselect form. All ten keys must stay in step if a target is added.
			get {
				return ResourceManager.GetString("KeyTransitionDelegateMultiselectBkgd", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate multiselect Dsk 1.
		/// </summary>
		public static string KeyTransitionDelegateMultiselectDsk1 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateMultiselectDsk1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate multiselect Dsk 2.
		/// </summary>
		public static string KeyTransitionDelegateMultiselectDsk2 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateMultiselectDsk2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate multiselect Dsk 3.
		/// </summary>
		public static string KeyTransitionDelegateMultiselectDsk3 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateMultiselectDsk3", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate multiselect Dsk 4.
		/// </summary>
		public static string KeyTransitionDelegateMultiselectDsk4 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateMultiselectDsk4", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate select Bkgd.
		/// </summary>
		public static string KeyTransitionDelegateSelectBkgd {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateSelectBkgd", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate select Dsk 1.
		/// </summary>
		public static string KeyTransitionDelegateSelectDsk1 {
			// Single-select counterpart of the multiselect entries above. It uses a separate key
			// with separate text.
			get {
				return ResourceManager.GetString("KeyTransitionDelegateSelectDsk1", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate select Dsk 2.
		/// </summary>
		public static string KeyTransitionDelegateSelectDsk2 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateSelectDsk2", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate select Dsk 3.
		/// </summary>
		public static string KeyTransitionDelegateSelectDsk3 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateSelectDsk3", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition delegate select Dsk 4.
		/// </summary>
		public static string KeyTransitionDelegateSelectDsk4 {
			get {
				return ResourceManager.GetString("KeyTransitionDelegateSelectDsk4", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Perform Auto.
		/// </summary>
		public static string KeyTransitionPerformAuto {
			// The Perform entries below are separate commands with separate keys, even where the
			// wording is close.
			get {
				return ResourceManager.GetString("KeyTransitionPerformAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Perform Fade To Black.
		/// </summary>
		public static string KeyTransitionPerformFadeToBlack {
			get {
				return ResourceManager.GetString("KeyTransitionPerformFadeToBlack", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Perform Reverse Auto.
		/// </summary>
		public static string KeyTransitionPerformReverseAuto {
			get {
				return ResourceManager.GetString("KeyTransitionPerformReverseAuto", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Perform Take.
		/// </summary>
		public static string KeyTransitionPerformTake {
			get {
				return ResourceManager.GetString("KeyTransitionPerformTake", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Set Fade.
		/// </summary>
		public static string KeyTransitionSetFade {
			get {
				return ResourceManager.GetString("KeyTransitionSetFade", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Set Last Non-Fade Effect.
		/// </summary>
		public static string KeyTransitionSetLastNonFadeEffect {
			// The hyphen in "Non-Fade" is part of the text only. The key joins the words without
			// it.
			get {
				return ResourceManager.GetString("KeyTransitionSetLastNonFadeEffect", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Set Next.
		/// </summary>
		public static string KeyTransitionSetNext {
			get {
				return ResourceManager.GetString("KeyTransitionSetNext", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Set Previous.
		/// </summary>
		public static string KeyTransitionSetPrevious {
			get {
				return ResourceManager.GetString("KeyTransitionSetPrevious", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Speed Decrease.
		/// </summary>
		public static string KeyTransitionSpeedDecrease {
			// The speed entries cover Decrease and Increase steps as well as the Slow, Medium and
			// Fast presets, each under its own key.
			get {
				return ResourceManager.GetString("KeyTransitionSpeedDecrease", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Speed Fast.
		/// </summary>
		public static string KeyTransitionSpeedFast {
			get {
				return ResourceManager.GetString("KeyTransitionSpeedFast", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Speed Increase.
		/// </summary>
		public static string KeyTransitionSpeedIncrease {
			get {
				return ResourceManager.GetString("KeyTransitionSpeedIncrease", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Speed Medium.
		/// </summary>
		public static string KeyTransitionSpeedMedium {
			get {
				return ResourceManager.GetString("KeyTransitionSpeedMedium", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Speed Slow.
		/// </summary>
		public static string KeyTransitionSpeedSlow {
			get {
				return ResourceManager.GetString("KeyTransitionSpeedSlow", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Toggle Ping-Pong.
		/// </summary>
		public static string KeyTransitionTogglePingPong {
			// The key joins "PingPong", while the text keeps the hyphen.
			get {
				return ResourceManager.GetString("KeyTransitionTogglePingPong", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Transition Toggle Reverse.
		/// </summary>
		public static string KeyTransitionToggleReverse {
			get {
				return ResourceManager.GetString("KeyTransitionToggleReverse", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Ixtezo Show Version.
		/// </summary>
		public static string KeyIxtezoShowVersion {
			// This is text for a shortcut label only. Showing the version itself is done
			// elsewhere.
			get {
				return ResourceManager.GetString("KeyIxtezoShowVersion", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Virtual Set Preset Editor Zoom In.
		/// </summary>
		public static string KeyVirtualSetPresetEditorZoomIn {
			get {
				return ResourceManager.GetString("KeyVirtualSetPresetEditorZoomIn", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key: Virtual Set Preset Editor Zoom Out.
		/// </summary>
		public static string KeyVirtualSetPresetEditorZoomOut {
			get {
				return ResourceManager.GetString("KeyVirtualSetPresetEditorZoomOut", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface A.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceA {
			// Interface workspaces run from A to F, and multiview workspaces run from A to I. The
			// two letter ranges differ, so a key built by letter resolves only inside its own
			// range.
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceA", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface B.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceB {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceB", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface C.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceC {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceC", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface D.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceD {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceD", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface E.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceE {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceE", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show interface F.
		/// </summary>
		public static string KeyWorkspaceShowInterfaceF {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowInterfaceF", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview A.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewA {
			// Nine multiview entries, A to I, against six interface entries.
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewA", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview B.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewB {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewB", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview C.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewC {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewC", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview D.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewD {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewD", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview E.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewE {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewE", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview F.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewF {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewF", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview G.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewG {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewG", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview H.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewH {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewH", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Key Workspace: show multiview I.
		/// </summary>
		public static string KeyWorkspaceShowMultiviewI {
			get {
				return ResourceManager.GetString("KeyWorkspaceShowMultiviewI", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Large file transfers may take a while to complete and cannot be cancelled once started. Are you sure you want to proceed?.
		/// </summary>
		public static string LargeFileTransfersMessage {
			// Long confirmation text. It ends with a question mark followed by a full stop in the
			// neutral form, which is stored as is. Line breaks, if any, come from the resource
			// value and not from this code.
			get {
				return ResourceManager.GetString("LargeFileTransfersMessage", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Last Name.
		/// </summary>
		public static string LastName {
			get {
				return ResourceManager.GetString("LastName", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Launchpad.
		/// </summary>
		public static string Launchpad {
			get {
				return ResourceManager.GetString("Launchpad", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Layers.
		/// </summary>
		public static string LayersMenuHeader {
			// The key ends in "MenuHeader", while the text is the single word "Layers". A language
			// may need different wording for a header than for the plain word.
			get {
				return ResourceManager.GetString("LayersMenuHeader", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Layout.
		/// </summary>
		public static string Layout {
			get {
				return ResourceManager.GetString("Layout", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to About &lt;product&gt;.
		/// </summary>
		public static string LBDocs_AboutProduct {
			// The doc comment shows an escaped placeholder inside angle brackets. The stored text
			// contains that literal token, so the caller must replace it with the product name
			// before display. This is not a string.Format placeholder, and string.Format leaves it
			// untouched.
			get {
				return ResourceManager.GetString("LBDocs_AboutProduct", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Restart &lt;product&gt;.
		/// </summary>
		public static string LBShutdown_RestartProduct {
			// Uses the same literal product token as LBDocs_AboutProduct. It needs the same
			// substitution by the caller.
			get {
				return ResourceManager.GetString("LBShutdown_RestartProduct", resourceCulture);
			}
		}

		/// <summary>
		///	 Looks up a localized string similar to Shut down &lt;product&gt;.
		/// </summary>
		public static string LBShutdown_ShutdownProduct {
			// Same product token. Translations must keep the token exactly as written, or the
			// caller's replacement will not find it.
			get {
				return ResourceManager.GetString("LBShutdown_ShutdownProduct", resourceCulture);
			}
		}
    }
}
