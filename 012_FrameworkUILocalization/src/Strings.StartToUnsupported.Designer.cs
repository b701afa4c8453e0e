namespace Framework.UI.Localization {
    
    public partial class Strings {
        
        /// <summary>
        /// Every property here is a read-only wrapper that looks up one entry at the moment it is
        /// read. Only the string literal must match the entry name; the property name is free, but
        /// throughout this class the two are kept identical, so a search for either finds the
        /// other. Nothing is cached in the property. After resourceCulture or the thread's UI
        /// culture changes, the next read returns the new language. A value a caller has already
        /// read and stored keeps the old one. When resourceCulture is null, GetString uses
        /// CultureInfo.CurrentUICulture of the calling thread, so two threads with different UI
        /// cultures can get different text from the same property. ResourceManager keeps loaded
        /// resource sets, so repeated reads do not reopen the resources. The getters return the raw
        /// entry text. If an entry holds composite-format placeholders, the caller must pass it
        /// through string.Format itself.
        /// </summary>
        public static string StartSession {
            get {
                // GetString checks the requested culture first, then its parents, then the neutral
                // resources. For example, a request for de-AT with only a de satellite returns the
                // German text. With neither de-AT nor de present, it returns the neutral entry. If
                // no culture in that chain holds the key, the result is null and nothing is
                // thrown. A missing entry therefore shows up at the caller as an empty label or a
                // null dereference, not here. MissingManifestResourceException is thrown only when
                // no neutral resource set can be found at all, and any getter in this class can
                // raise it.
                return ResourceManager.GetString("StartSession", resourceCulture);
            }
        }
        
        public static string StateChange {
            get {
                return ResourceManager.GetString("StateChange", resourceCulture);
            }
        }
        
        public static string StateSlashRegion {
            get {
                return ResourceManager.GetString("StateSlashRegion", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Stereo {
            get {
                return ResourceManager.GetString("Stereo", resourceCulture);
            }
        }
        
        public static string Still {
            get {
                return ResourceManager.GetString("Still", resourceCulture);
            }
        }
        
        public static string StillFrame {
            get {
                return ResourceManager.GetString("StillFrame", resourceCulture);
            }
        }
        
        public static string StillImageDuration {
            get {
                return ResourceManager.GetString("StillImageDuration", resourceCulture);
            }
        }
        
        public static string Stills {
            get {
                return ResourceManager.GetString("Stills", resourceCulture);
            }
        }
        
        public static string StillsAndTitles {
            get {
                return ResourceManager.GetString("StillsAndTitles", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stop_All, StopAllAllCaps and StopAllCaps are three separate entries, each looked up by
        /// its exact name. With the default ResourceManager.IgnoreCase of false, names match
        /// ordinally and case-sensitively, so "StopAll" or "stop_All" would not find any of them.
        /// Renaming the property alone leaves the lookup unchanged. Editing the literal alone
        /// breaks it unless the resource entry is renamed in every culture.
        /// </summary>
        public static string Stop_All {
            get {
                return ResourceManager.GetString("Stop_All", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing in this getter changes letter case. Any upper-case form comes from the entry
        /// each culture supplies, so a culture that lacks this key falls back to the parent's text
        /// whatever its casing.
        /// </summary>
        public static string StopAllAllCaps {
            get {
                return ResourceManager.GetString("StopAllAllCaps", resourceCulture);
            }
        }
        
        public static string StopAllCaps {
            get {
                return ResourceManager.GetString("StopAllCaps", resourceCulture);
            }
        }
        
        public static string StopAllMacros {
            get {
                return ResourceManager.GetString("StopAllMacros", resourceCulture);
            }
        }
        
        public static string StopBits {
            get {
                return ResourceManager.GetString("StopBits", resourceCulture);
            }
        }
        
        public static string StorageVolumes {
            get {
                return ResourceManager.GetString("StorageVolumes", resourceCulture);
            }
        }
        
        public static string Stream {
            get {
                return ResourceManager.GetString("Stream", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key starts with a lower-case letter and is matched exactly. "Stream_aux" or
        /// "StreamAux" would return null, not this entry.
        /// </summary>
        public static string stream_aux {
            get {
                return ResourceManager.GetString("stream_aux", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with stream_aux as a separate entry. The two share no text through code, so each
        /// culture must define both.
        /// </summary>
        public static string stream_main {
            get {
                return ResourceManager.GetString("stream_main", resourceCulture);
            }
        }
        
        public static string StreamAllCaps {
            get {
                return ResourceManager.GetString("StreamAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// No punctuation is added here. The name only selects the entry, and each culture's entry
        /// decides which characters come back. Callers that append their own separator should
        /// account for that.
        /// </summary>
        public static string StreamColon {
            get {
                return ResourceManager.GetString("StreamColon", resourceCulture);
            }
        }
        
        public static string StreamConfiguration {
            get {
                return ResourceManager.GetString("StreamConfiguration", resourceCulture);
            }
        }
        
        public static string StreamID {
            get {
                return ResourceManager.GetString("StreamID", resourceCulture);
            }
        }
        
        public static string Streaming_Profile {
            get {
                return ResourceManager.GetString("Streaming_Profile", resourceCulture);
            }
        }
        
        public static string StreamingChannel {
            get {
                return ResourceManager.GetString("StreamingChannel", resourceCulture);
            }
        }
        
        public static string StreamingColon {
            get {
                return ResourceManager.GetString("StreamingColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// The whole message is one entry rather than shorter entries joined by the caller. This
        /// lets each language choose its own word order. Building it from StreamingColon plus
        /// another entry would fix the English order for every culture.
        /// </summary>
        public static string StreamingColonProblemAccessingTheDNSPeriod {
            get {
                return ResourceManager.GetString("StreamingColonProblemAccessingTheDNSPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// A different entry from UnknownError. Changing one culture's text for either does not
        /// change the other.
        /// </summary>
        public static string StreamingColonUnknownErrorPeriod {
            get {
                return ResourceManager.GetString("StreamingColonUnknownErrorPeriod", resourceCulture);
            }
        }
        
        public static string StreamingConfiguration {
            get {
                return ResourceManager.GetString("StreamingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key must stay spelled exactly as the entry name. Correcting letters in the literal
        /// alone makes the lookup return null in every culture.
        /// </summary>
        public static string StreamingDroppedUnexpectedlyCommaRestartingElipsis {
            get {
                return ResourceManager.GetString("StreamingDroppedUnexpectedlyCommaRestartingElipsis", resourceCulture);
            }
        }
        
        public static string StreamingEncodings {
            get {
                return ResourceManager.GetString("StreamingEncodings", resourceCulture);
            }
        }
        
        public static string StreamingPane {
            get {
                return ResourceManager.GetString("StreamingPane", resourceCulture);
            }
        }
        
        public static string StreamingPluginInstalled {
            get {
                return ResourceManager.GetString("StreamingPluginInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from StreamingPluginInstalled. Each culture must define both, because one is
        /// never derived from the other.
        /// </summary>
        public static string StreamingPluginNeedsRestart {
            get {
                return ResourceManager.GetString("StreamingPluginNeedsRestart", resourceCulture);
            }
        }
        
        public static string StreamingRecordConfiguration {
            get {
                return ResourceManager.GetString("StreamingRecordConfiguration", resourceCulture);
            }
        }
        
        public static string StreamingResolutionHasBeenLimitedToSession {
            get {
                return ResourceManager.GetString("StreamingResolutionHasBeenLimitedToSession", resourceCulture);
            }
        }
        
        public static string StreamingWithThisProviderIsNotSupportedWithInternetExplorer {
            get {
                return ResourceManager.GetString("StreamingWithThisProviderIsNotSupportedWithInternetExplorer", resourceCulture);
            }
        }
        
        public static string StreampanelUseStreamButton {
            get {
                return ResourceManager.GetString("StreampanelUseStreamButton", resourceCulture);
            }
        }
        
        public static string StreamSetup {
            get {
                return ResourceManager.GetString("StreamSetup", resourceCulture);
            }
        }
        
        /// <summary>
        /// The StreamSetup_ keys are separate entries sharing only a name prefix. The prefix has no
        /// meaning to ResourceManager, which never matches on a partial key.
        /// </summary>
        public static string StreamSetup_AutoConfig {
            get {
                return ResourceManager.GetString("StreamSetup_AutoConfig", resourceCulture);
            }
        }
        
        public static string StreamSetup_Back_Button {
            get {
                return ResourceManager.GetString("StreamSetup_Back_Button", resourceCulture);
            }
        }
        
        public static string StreamSetup_Forward_Button {
            get {
                return ResourceManager.GetString("StreamSetup_Forward_Button", resourceCulture);
            }
        }
        
        public static string StreamSetup_Ready {
            get {
                return ResourceManager.GetString("StreamSetup_Ready", resourceCulture);
            }
        }
        
        public static string StreamSlashEncodeAllCaps {
            get {
                return ResourceManager.GetString("StreamSlashEncodeAllCaps", resourceCulture);
            }
        }
        
        public static string StreamSlashRecordAllCaps {
            get {
                return ResourceManager.GetString("StreamSlashRecordAllCaps", resourceCulture);
            }
        }
        
        public static string StreamType {
            get {
                return ResourceManager.GetString("StreamType", resourceCulture);
            }
        }
        
        public static string StreetAddress {
            get {
                return ResourceManager.GetString("StreetAddress", resourceCulture);
            }
        }
        
        public static string Stretch {
            get {
                return ResourceManager.GetString("Stretch", resourceCulture);
            }
        }
        
        public static string Style {
            get {
                return ResourceManager.GetString("Style", resourceCulture);
            }
        }
        
        public static string Styles {
            get {
                return ResourceManager.GetString("Styles", resourceCulture);
            }
        }
        
        public static string SubscriptionRenewal {
            get {
                return ResourceManager.GetString("SubscriptionRenewal", resourceCulture);
            }
        }
        
        public static string SubscriptionRequired {
            get {
                return ResourceManager.GetString("SubscriptionRequired", resourceCulture);
            }
        }
        
        public static string Subtract12Hours {
            get {
                return ResourceManager.GetString("Subtract12Hours", resourceCulture);
            }
        }
        
        public static string SupplementalOutputDevice {
            get {
                return ResourceManager.GetString("SupplementalOutputDevice", resourceCulture);
            }
        }
        
        public static string Surface {
            get {
                return ResourceManager.GetString("Surface", resourceCulture);
            }
        }
        
        public static string SurfaceConfiguration {
            get {
                return ResourceManager.GetString("SurfaceConfiguration", resourceCulture);
            }
        }
        
        public static string SwapPrimaryMonitor {
            get {
                return ResourceManager.GetString("SwapPrimaryMonitor", resourceCulture);
            }
        }
        
        public static string SwitcherButton {
            get {
                return ResourceManager.GetString("SwitcherButton", resourceCulture);
            }
        }
        
        public static string SwitcherMemory {
            get {
                return ResourceManager.GetString("SwitcherMemory", resourceCulture);
            }
        }
        
        public static string SwitcherMonitors {
            get {
                return ResourceManager.GetString("SwitcherMonitors", resourceCulture);
            }
        }
        
        public static string SymbAdd {
            get {
                return ResourceManager.GetString("SymbAdd", resourceCulture);
            }
        }
        
        public static string SymbBackslash {
            get {
                return ResourceManager.GetString("SymbBackslash", resourceCulture);
            }
        }
        
        public static string SymbBlank {
            get {
                return ResourceManager.GetString("SymbBlank", resourceCulture);
            }
        }
        
        public static string SymbBlue {
            get {
                return ResourceManager.GetString("SymbBlue", resourceCulture);
            }
        }
        
        public static string SymbBold {
            get {
                return ResourceManager.GetString("SymbBold", resourceCulture);
            }
        }
        
        public static string SymbBrightness {
            get {
                return ResourceManager.GetString("SymbBrightness", resourceCulture);
            }
        }
        
        public static string SymbCloseButton {
            get {
                return ResourceManager.GetString("SymbCloseButton", resourceCulture);
            }
        }
        
        public static string SymbFast {
            get {
                return ResourceManager.GetString("SymbFast", resourceCulture);
            }
        }
        
        public static string SymbGreen {
            get {
                return ResourceManager.GetString("SymbGreen", resourceCulture);
            }
        }
        
        public static string SymbHue {
            get {
                return ResourceManager.GetString("SymbHue", resourceCulture);
            }
        }
        
        public static string SymbItalic {
            get {
                return ResourceManager.GetString("SymbItalic", resourceCulture);
            }
        }
        
        public static string SymbMedium {
            get {
                return ResourceManager.GetString("SymbMedium", resourceCulture);
            }
        }
        
        public static string SymbQuestionMark {
            get {
                return ResourceManager.GetString("SymbQuestionMark", resourceCulture);
            }
        }
        
        public static string SymbRed {
            get {
                return ResourceManager.GetString("SymbRed", resourceCulture);
            }
        }
        
        public static string SymbSaturation {
            get {
                return ResourceManager.GetString("SymbSaturation", resourceCulture);
            }
        }
        
        public static string SymbSlow {
            get {
                return ResourceManager.GetString("SymbSlow", resourceCulture);
            }
        }
        
        public static string SymbTrademark {
            get {
                return ResourceManager.GetString("SymbTrademark", resourceCulture);
            }
        }
        
        public static string SymbUnderline {
            get {
                return ResourceManager.GetString("SymbUnderline", resourceCulture);
            }
        }
        
        public static string SymbXAxis {
            get {
                return ResourceManager.GetString("SymbXAxis", resourceCulture);
            }
        }
        
        public static string SymbYAxis {
            get {
                return ResourceManager.GetString("SymbYAxis", resourceCulture);
            }
        }
        
        public static string SymbZAxis {
            get {
                return ResourceManager.GetString("SymbZAxis", resourceCulture);
            }
        }
        
        public static string SymRemove {
            get {
                return ResourceManager.GetString("SymRemove", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class the simple name System binds to this string property before it binds
        /// to the System namespace. Code placed in any part of Strings must therefore write
        /// global::System.Globalization.CultureInfo, not System.Globalization.CultureInfo. The
        /// shorter form resolves to a member access on a string and does not compile.
        /// </summary>
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        public static string SystemConfiguration {
            get {
                return ResourceManager.GetString("SystemConfiguration", resourceCulture);
            }
        }
        
        public static string SystemUtilities {
            get {
                return ResourceManager.GetString("SystemUtilities", resourceCulture);
            }
        }
        
        public static string Tab {
            get {
                return ResourceManager.GetString("Tab", resourceCulture);
            }
        }
        
        public static string TabsFollowAllDelegates {
            get {
                return ResourceManager.GetString("TabsFollowAllDelegates", resourceCulture);
            }
        }
        
        public static string TabsFollowPreviewforAllInputs {
            get {
                return ResourceManager.GetString("TabsFollowPreviewforAllInputs", resourceCulture);
            }
        }
        
        public static string TabsFollowPreviewforVirtualInputs {
            get {
                return ResourceManager.GetString("TabsFollowPreviewforVirtualInputs", resourceCulture);
            }
        }
        
        public static string Tagline3P1 {
            get {
                return ResourceManager.GetString("Tagline3P1", resourceCulture);
            }
        }
        
        public static string TaglineIxteZo {
            get {
                return ResourceManager.GetString("TaglineIxteZo", resourceCulture);
            }
        }
        
        public static string TaglineVMC1 {
            get {
                return ResourceManager.GetString("TaglineVMC1", resourceCulture);
            }
        }
        
        public static string TagsAllCaps {
            get {
                return ResourceManager.GetString("TagsAllCaps", resourceCulture);
            }
        }
        
        public static string Take {
            get {
                return ResourceManager.GetString("Take", resourceCulture);
            }
        }
        
        public static string TakeAllCaps {
            get {
                return ResourceManager.GetString("TakeAllCaps", resourceCulture);
            }
        }
        
        public static string Talk {
            get {
                return ResourceManager.GetString("Talk", resourceCulture);
            }
        }
        
        public static string TalkAllCaps {
            get {
                return ResourceManager.GetString("TalkAllCaps", resourceCulture);
            }
        }
        
        public static string TalkBack {
            get {
                return ResourceManager.GetString("TalkBack", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the mixed case of "dBFS" exactly. "Talkback_DBFS" would not match.
        /// </summary>
        public static string Talkback_dBFS {
            get {
                return ResourceManager.GetString("Talkback_dBFS", resourceCulture);
            }
        }
        
        public static string TalkBackAll {
            get {
                return ResourceManager.GetString("TalkBackAll", resourceCulture);
            }
        }
        
        /// <summary>
        /// TalkbackAllCaps and TalkBack differ in the case of one letter besides the suffix.
        /// Because matching is case-sensitive, each name must be written as shown.
        /// </summary>
        public static string TalkbackAllCaps {
            get {
                return ResourceManager.GetString("TalkbackAllCaps", resourceCulture);
            }
        }
        
        public static string TalkBackInput {
            get {
                return ResourceManager.GetString("TalkBackInput", resourceCulture);
            }
        }
        
        public static string Talkshowmain {
            get {
                return ResourceManager.GetString("Talkshowmain", resourceCulture);
            }
        }
        
        public static string Tally {
            get {
                return ResourceManager.GetString("Tally", resourceCulture);
            }
        }
        
        public static string TallyBorders {
            get {
                return ResourceManager.GetString("TallyBorders", resourceCulture);
            }
        }
        
        public static string TallyFromIxtezo {
            get {
                return ResourceManager.GetString("TallyFromIxtezo", resourceCulture);
            }
        }
        
        public static string TallyOparenonAirCparen {
            get {
                return ResourceManager.GetString("TallyOparenonAirCparen", resourceCulture);
            }
        }
        
        public static string TallyOverlay {
            get {
                return ResourceManager.GetString("TallyOverlay", resourceCulture);
            }
        }
        
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits are part of the key. "Target1" or "Target01" would be different names and
        /// return null unless such entries exist.
        /// </summary>
        public static string Target001 {
            get {
                return ResourceManager.GetString("Target001", resourceCulture);
            }
        }
        
        public static string TargetFcThreeNameColon {
            get {
                return ResourceManager.GetString("TargetFcThreeNameColon", resourceCulture);
            }
        }
        
        public static string TCXD850CS {
            get {
                return ResourceManager.GetString("TCXD850CS", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string Templateddialogmodel {
            get {
                return ResourceManager.GetString("Templateddialogmodel", resourceCulture);
            }
        }
        
        public static string TestConnection {
            get {
                return ResourceManager.GetString("TestConnection", resourceCulture);
            }
        }
        
        public static string Testing {
            get {
                return ResourceManager.GetString("Testing", resourceCulture);
            }
        }
        
        public static string Testwindow {
            get {
                return ResourceManager.GetString("Testwindow", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class, the simple names TextBlock and Textbox resolve to these string
        /// properties before any type of the same name. Code added to Strings that needs such a
        /// type must qualify it with its namespace.
        /// </summary>
        public static string TextBlock {
            get {
                return ResourceManager.GetString("TextBlock", resourceCulture);
            }
        }
        
        public static string Textbox {
            get {
                return ResourceManager.GetString("Textbox", resourceCulture);
            }
        }
        
        public static string Textwrapping {
            get {
                return ResourceManager.GetString("Textwrapping", resourceCulture);
            }
        }
        
        public static string TheEffectWasNotCreatedPeriod {
            get {
                return ResourceManager.GetString("TheEffectWasNotCreatedPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lower-case first letter in both property and key. The case-sensitive match means
        /// "TheImpliedWarrantyOf" would not find this entry.
        /// </summary>
        public static string theImpliedWarrantyOf {
            get {
                return ResourceManager.GetString("theImpliedWarrantyOf", resourceCulture);
            }
        }
        
        public static string TheZennoNiaDigitalMediaStorageVolumeNamedBelowHasBeenDetectedColon {
            get {
                return ResourceManager.GetString("TheZennoNiaDigitalMediaStorageVolumeNamedBelowHasBeenDetectedColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the underscore and mixed case exactly as written. The getter returns the
        /// entry text unformatted, so any substitution into it is left to the caller.
        /// </summary>
        public static string ThePreset_isSetForMBRPeriodTheFormatShouldBeQuoteStream1SemicolonStream2QuotePeriod {
            get {
                return ResourceManager.GetString("ThePreset_isSetForMBRPeriodTheFormatShouldBeQuoteStream1SemicolonStream2QuotePeriod", resourceCulture);
            }
        }
        
        public static string ThePreset_isSetForMBRPeriodTheStreaimIDMustContainPercentIOrAPairOfIDsSeparatedWithACommaPeriod {
            get {
                return ResourceManager.GetString("ThePreset_isSetForMBRPeriodTheStreaimIDMustContainPercentIOrAPairOfIDsSeparatedWithACommaPeriod", resourceCulture);
            }
        }
        
        public static string ThereAreALotOfFilesInThisLocationPeriodThisMaytakeAWhileCommaDoYouWantToContinueQmark {
            get {
                return ResourceManager.GetString("ThereAreALotOfFilesInThisLocationPeriodThisMaytakeAWhileCommaDoYouWantToContinueQmark", resourceCulture);
            }
        }
        
        public static string ThereAreNoRecordersRunning {
            get {
                return ResourceManager.GetString("ThereAreNoRecordersRunning", resourceCulture);
            }
        }
        
        public static string TheRegistrationCodeForThisSerialNumberHasExpiredPeriodPleaseContactTheProviderOfYourSerialNumberAndRegistrationCodePeriod {
            get {
                return ResourceManager.GetString("TheRegistrationCodeForThisSerialNumberHasExpiredPeriodPleaseContactTheProviderOfYourSerialNumberAndRegistrationCodePeriod", resourceCulture);
            }
        }
        
        public static string TheSelectedForwardAudioFileCanNotBeFoundPeriod {
            get {
                return ResourceManager.GetString("TheSelectedForwardAudioFileCanNotBeFoundPeriod", resourceCulture);
            }
        }
        
        public static string TheSelectedReverseAudioFileCanNotBeFoundPeriod {
            get {
                return ResourceManager.GetString("TheSelectedReverseAudioFileCanNotBeFoundPeriod", resourceCulture);
            }
        }
        
        public static string ThisMachine {
            get {
                return ResourceManager.GetString("ThisMachine", resourceCulture);
            }
        }
        
        public static string ThisNameIsAlreadyInUsePeriod {
            get {
                return ResourceManager.GetString("ThisNameIsAlreadyInUsePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// One entry holds the full instruction text. Splitting it across several keys would force
        /// the English sentence order on every culture.
        /// </summary>
        public static string ThisStreamingServiceSupportsAutomaticConfigurationPeriodClickVisitWebsiteToLogIntoYourAccountCommaOrCreateOnePeriodThenSimplyFollowDirectionsToCompleteTheProcessPeriod {
            get {
                return ResourceManager.GetString("ThisStreamingServiceSupportsAutomaticConfigurationPeriodClickVisitWebsiteToLogIntoYourAccountCommaOrCreateOnePeriodThenSimplyFollowDirectionsToCompleteTheProcessPeriod", resourceCulture);
            }
        }
        
        public static string ThisIxtezo {
            get {
                return ResourceManager.GetString("ThisIxtezo", resourceCulture);
            }
        }
        
        public static string ThreeAscii48Seconds {
            get {
                return ResourceManager.GetString("ThreeAscii48Seconds", resourceCulture);
            }
        }
        
        public static string ThreePlayLivePanelAdvertisement {
            get {
                return ResourceManager.GetString("ThreePlayLivePanelAdvertisement", resourceCulture);
            }
        }
        
        public static string ThreePlaymain {
            get {
                return ResourceManager.GetString("ThreePlaymain", resourceCulture);
            }
        }
        
        public static string ThreePlayRestoreMode {
            get {
                return ResourceManager.GetString("ThreePlayRestoreMode", resourceCulture);
            }
        }
        
        public static string ThreePlayUserGuide {
            get {
                return ResourceManager.GetString("ThreePlayUserGuide", resourceCulture);
            }
        }
        
        public static string ThreePlayVirtualControlSurfaceDescription {
            get {
                return ResourceManager.GetString("ThreePlayVirtualControlSurfaceDescription", resourceCulture);
            }
        }
        
        public static string Threshold {
            get {
                return ResourceManager.GetString("Threshold", resourceCulture);
            }
        }
        
        public static string Thumbnail {
            get {
                return ResourceManager.GetString("Thumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Time, Timecode, Timeout and TimeRange are independent entries. A shared prefix does not
        /// make one a fallback for another.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string Timecode {
            get {
                return ResourceManager.GetString("Timecode", resourceCulture);
            }
        }
        
        public static string TimecodeConfig_AdvanceCheckbox {
            get {
                return ResourceManager.GetString("TimecodeConfig_AdvanceCheckbox", resourceCulture);
            }
        }
        
        public static string TimecodeConfiguration {
            get {
                return ResourceManager.GetString("TimecodeConfiguration", resourceCulture);
            }
        }
        
        public static string TimecodeOnly {
            get {
                return ResourceManager.GetString("TimecodeOnly", resourceCulture);
            }
        }
        
        public static string TimecodeRecordedToFiles {
            get {
                return ResourceManager.GetString("TimecodeRecordedToFiles", resourceCulture);
            }
        }
        
        public static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        /// Whatever unit wording the name suggests comes from the entry text. The getter does not
        /// add units or convert values.
        /// </summary>
        public static string TimeoutOparenmsCparen {
            get {
                return ResourceManager.GetString("TimeoutOparenmsCparen", resourceCulture);
            }
        }
        
        public static string TimeRange {
            get {
                return ResourceManager.GetString("TimeRange", resourceCulture);
            }
        }
        
        public static string TimeRecordedColon {
            get {
                return ResourceManager.GetString("TimeRecordedColon", resourceCulture);
            }
        }
        
        public static string TimeWarpTW42 {
            get {
                return ResourceManager.GetString("TimeWarpTW42", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TitleExport {
            get {
                return ResourceManager.GetString("TitleExport", resourceCulture);
            }
        }
        
        public static string Titles {
            get {
                return ResourceManager.GetString("Titles", resourceCulture);
            }
        }
        
        public static string TitleSafe {
            get {
                return ResourceManager.GetString("TitleSafe", resourceCulture);
            }
        }
        
        public static string TitleSaveAndDuplicate {
            get {
                return ResourceManager.GetString("TitleSaveAndDuplicate", resourceCulture);
            }
        }
        
        public static string Tlkover {
            get {
                return ResourceManager.GetString("Tlkover", resourceCulture);
            }
        }
        
        public static string TM {
            get {
                return ResourceManager.GetString("TM", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long message kept as a single entry, so a translator can reorder the clauses. The key
        /// text must stay identical to the property name for the two to be found together.
        /// </summary>
        public static string ToAccessYourVirtualThreePlayControlSurfaceCommaOpenTheFollowingUrlInAWebBrowserAddressOnADeviceConnectedToTheSameLocalNetworkAsThreePlayPeriod {
            get {
                return ResourceManager.GetString("ToAccessYourVirtualThreePlayControlSurfaceCommaOpenTheFollowingUrlInAWebBrowserAddressOnADeviceConnectedToTheSameLocalNetworkAsThreePlayPeriod", resourceCulture);
            }
        }
        
        public static string ToContinueOperatingThisProductInRegisteredModeCommaPleaseVisitTheOnlineZennoNiaStoreToAttachASubscriptionToYourProductPeriod {
            get {
                // The key is two string literals joined with "+", which C# folds into one
                // constant, so the lookup sees a single unbroken name. Any re-split must keep
                // every character and add nothing at the join. For example, "...StoreToA" +
                // "ttachASubscription..." becomes "...StoreToAttachASubscription...". A space or
                // line break left inside either literal becomes part of the key, and the lookup
                // then returns null.
                return ResourceManager.GetString("ToContinueOperatingThisProductInRegisteredModeCommaPleaseVisitTheOnlineZennoNiaStoreToA" +
                        "ttachASubscriptionToYourProductPeriod", resourceCulture);
            }
        }
        
        public static string ToContinueOperatingThisProductInRegisteredModeCommaPleaseVisitTheOnlineZennoNiaStoreToExtendYourSubscriptionPeriod {
            get {
                // Same rule as the split key above. "...StoreToE" + "xtendYourSubscriptionPeriod"
                // must join to "...StoreToExtendYourSubscriptionPeriod", the same text as the
                // property name. A stray character at the join changes the key and leaves the
                // property returning null.
                return ResourceManager.GetString("ToContinueOperatingThisProductInRegisteredModeCommaPleaseVisitTheOnlineZennoNiaStoreToE" +
                        "xtendYourSubscriptionPeriod", resourceCulture);
            }
        }
        
        public static string Togglebutton {
            get {
                return ResourceManager.GetString("Togglebutton", resourceCulture);
            }
        }
        
        public static string Tolerance {
            get {
                return ResourceManager.GetString("Tolerance", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as written, including every run of letters in its middle.
        /// Changing any character, even one that looks like a spelling choice, breaks the match
        /// unless the entry is renamed in every resource file.
        /// </summary>
        public static string ToMountThisVolumeAutomaticallyCommaEnterYouUserNameAndPasswordCommaAmpPoundXaScolonChooseAShareCommaSelectADriveLetterToIdentifyTheVolumeCommaThenClickOkPeriod {
            get {
                return ResourceManager.GetString("ToMountThisVolumeAutomaticallyCommaEnterYouUserNameAndPasswordCommaAmpPoundXaScolonChooseAShareCommaSelectADriveLetterToIdentifyTheVolumeCommaThenClickOkPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each ToolTip_ key carries a lower-case suffix after the underscore, and the match is
        /// case-sensitive. "ToolTip_Facebook" would return null. A further key in this family needs
        /// both a property here and an entry in the neutral resources. Otherwise the fallback chain
        /// ends in null for every culture that lacks it.
        /// </summary>
        public static string ToolTip_facebook {
            get {
                return ResourceManager.GetString("ToolTip_facebook", resourceCulture);
            }
        }
        
        /// <summary>
        /// Kept as its own entry. Callers that fall back to it when a service-specific tooltip is
        /// null must make that choice themselves, since GetString does not substitute one key for
        /// another.
        /// </summary>
        public static string ToolTip_Generic {
            get {
                return ResourceManager.GetString("ToolTip_Generic", resourceCulture);
            }
        }
        
        public static string ToolTip_msazure {
            get {
                return ResourceManager.GetString("ToolTip_msazure", resourceCulture);
            }
        }
        
        public static string ToolTip_showcaster {
            get {
                return ResourceManager.GetString("ToolTip_showcaster", resourceCulture);
            }
        }
        
        public static string ToolTip_twitchtv {
            get {
                return ResourceManager.GetString("ToolTip_twitchtv", resourceCulture);
            }
        }
        
        public static string ToolTip_ustream {
            get {
                return ResourceManager.GetString("ToolTip_ustream", resourceCulture);
            }
        }
        
        public static string ToolTip_youtube {
            get {
                return ResourceManager.GetString("ToolTip_youtube", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the entry text only. The caller supplies any count or detail, since nothing is
        /// formatted here.
        /// </summary>
        public static string TooManyInstancesCurrentlyRunningPeriod {
            get {
                return ResourceManager.GetString("TooManyInstancesCurrentlyRunningPeriod", resourceCulture);
            }
        }
        
        public static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        public static string TraceAllCaps {
            get {
                return ResourceManager.GetString("TraceAllCaps", resourceCulture);
            }
        }
        
        public static string Tracker {
            get {
                return ResourceManager.GetString("Tracker", resourceCulture);
            }
        }
        
        public static string TrackerUsesPtzMotion {
            get {
                return ResourceManager.GetString("TrackerUsesPtzMotion", resourceCulture);
            }
        }
        
        public static string Tracking {
            get {
                return ResourceManager.GetString("Tracking", resourceCulture);
            }
        }
        
        public static string TrackingMarkers {
            get {
                return ResourceManager.GetString("TrackingMarkers", resourceCulture);
            }
        }
        
        public static string Transcode {
            get {
                return ResourceManager.GetString("Transcode", resourceCulture);
            }
        }
        
        /// <summary>
        /// Independent of Transcode. A culture missing this key falls back to its parent's text,
        /// not to the Transcode entry.
        /// </summary>
        public static string TranscodeError {
            get {
                return ResourceManager.GetString("TranscodeError", resourceCulture);
            }
        }
        
        public static string Transition {
            get {
                return ResourceManager.GetString("Transition", resourceCulture);
            }
        }
        
        public static string TransitionIn {
            get {
                return ResourceManager.GetString("TransitionIn", resourceCulture);
            }
        }
        
        public static string TransitionOut {
            get {
                return ResourceManager.GetString("TransitionOut", resourceCulture);
            }
        }
        
        public static string Transitions {
            get {
                return ResourceManager.GetString("Transitions", resourceCulture);
            }
        }
        
        public static string TransitionVolume {
            get {
                return ResourceManager.GetString("TransitionVolume", resourceCulture);
            }
        }
        
        public static string Translux {
            get {
                return ResourceManager.GetString("Translux", resourceCulture);
            }
        }
        
        public static string TransportMode {
            get {
                return ResourceManager.GetString("TransportMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with Target001, the numeric suffix belongs to the key and must match the entry name
        /// character for character.
        /// </summary>
        public static string IxteZo01 {
            get {
                return ResourceManager.GetString("IxteZo01", resourceCulture);
            }
        }
        
        public static string IxtezoHd {
            get {
                return ResourceManager.GetString("IxtezoHd", resourceCulture);
            }
        }
        
        public static string IxtezoHelp {
            get {
                return ResourceManager.GetString("IxtezoHelp", resourceCulture);
            }
        }
        
        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }
        
        public static string Triggers {
            get {
                return ResourceManager.GetString("Triggers", resourceCulture);
            }
        }
        
        public static string Trim {
            get {
                return ResourceManager.GetString("Trim", resourceCulture);
            }
        }
        
        public static string TryThemOutRightNowByClickingTheWebToolsButtonPeriod {
            get {
                return ResourceManager.GetString("TryThemOutRightNowByClickingTheWebToolsButtonPeriod", resourceCulture);
            }
        }
        
        public static string TTLS {
            get {
                return ResourceManager.GetString("TTLS", resourceCulture);
            }
        }
        
        public static string TxtAllCaps {
            get {
                return ResourceManager.GetString("TxtAllCaps", resourceCulture);
            }
        }
        
        public static string TxtNvidiaDisplayWarningMessage {
            get {
                return ResourceManager.GetString("TxtNvidiaDisplayWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class, an unqualified Type means this string property, not System.Type.
        /// Members added here that need the reflection type must write global::System.Type or use
        /// typeof, which is unaffected by the property.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string UDashOffset {
            get {
                return ResourceManager.GetString("UDashOffset", resourceCulture);
            }
        }
        
        public static string UDashScale {
            get {
                return ResourceManager.GetString("UDashScale", resourceCulture);
            }
        }
        
        public static string UdpAllCaps {
            get {
                return ResourceManager.GetString("UdpAllCaps", resourceCulture);
            }
        }
        
        public static string Uiframe {
            get {
                return ResourceManager.GetString("Uiframe", resourceCulture);
            }
        }
        
        public static string Ultra {
            get {
                return ResourceManager.GetString("Ultra", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key ends in the letters shown and is matched as written, so editing its ending in
        /// code alone breaks the lookup.
        /// </summary>
        public static string UnableToConnectYourRestreamAccountCommaPleaseTryAgainExclaimation {
            get {
                return ResourceManager.GetString("UnableToConnectYourRestreamAccountCommaPleaseTryAgainExclaimation", resourceCulture);
            }
        }
        
        public static string UnableToLaunchRTMPProcess {
            get {
                return ResourceManager.GetString("UnableToLaunchRTMPProcess", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UngroupThisRow {
            get {
                return ResourceManager.GetString("UngroupThisRow", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter can itself throw MissingManifestResourceException when no neutral resources
        /// load. An error path that reads it while handling another failure can raise a second
        /// exception.
        /// </summary>
        public static string UnhandledException {
            get {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }
        
        public static string Uninstall {
            get {
                return ResourceManager.GetString("Uninstall", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up on every read like the rest. If this entry is missing for all cultures, the
        /// result is null, so using it as a default for another null lookup still needs a null
        /// check.
        /// </summary>
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        public static string UnknownFree {
            get {
                return ResourceManager.GetString("UnknownFree", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string Unload {
            get {
                return ResourceManager.GetString("Unload", resourceCulture);
            }
        }
        
        public static string Unsupported {
            get {
                return ResourceManager.GetString("Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Unsupported family shares a prefix but no text. Each getter returns null on its own
        /// if its entry is absent from every culture.
        /// </summary>
        public static string UnsupportedFile {
            get {
                return ResourceManager.GetString("UnsupportedFile", resourceCulture);
            }
        }
        
        public static string UnsupportedProject {
            get {
                return ResourceManager.GetString("UnsupportedProject", resourceCulture);
            }
        }
        
        public static string UnsupportedVideoCard {
            get {
                return ResourceManager.GetString("UnsupportedVideoCard", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns raw text only. Any detail about the rejected input has to be added by the
        /// caller.
        /// </summary>
        public static string UnsupportedYoutubeFormat {
            get {
                return ResourceManager.GetString("UnsupportedYoutubeFormat", resourceCulture);
            }
        }
    }
}
