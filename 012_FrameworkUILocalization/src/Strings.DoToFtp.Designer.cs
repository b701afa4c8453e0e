namespace Framework.UI.Localization {
    
    
    public partial class Strings {
        
        public static string DoYouWantToOpenTheBrowserToLogOut {
            get {
                return ResourceManager.GetString("DoYouWantToOpenTheBrowserToLogOut", resourceCulture);
            }
        }
        
        public static string DpiXColonAllCaps {
            get {
                return ResourceManager.GetString("DpiXColonAllCaps", resourceCulture);
            }
        }
        
        public static string DpiYColonAllCaps {
            get {
                return ResourceManager.GetString("DpiYColonAllCaps", resourceCulture);
            }
        }
        
        public static string DriveFatalErrorMessage {
            get {
                return ResourceManager.GetString("DriveFatalErrorMessage", resourceCulture);
            }
        }
        
        public static string DriveLetter {
            get {
                return ResourceManager.GetString("DriveLetter", resourceCulture);
            }
        }
        
        public static string DriveNotReadyMessage {
            get {
                return ResourceManager.GetString("DriveNotReadyMessage", resourceCulture);
            }
        }
        
        public static string DrivePreFatalMessage {
            get {
                return ResourceManager.GetString("DrivePreFatalMessage", resourceCulture);
            }
        }
        
        public static string Driver {
            get {
                return ResourceManager.GetString("Driver", resourceCulture);
            }
        }
        
        public static string Drives01 {
            get {
                return ResourceManager.GetString("Drives01", resourceCulture);
            }
        }
        
        public static string DriveSpaceWarning {
            get {
                return ResourceManager.GetString("DriveSpaceWarning", resourceCulture);
            }
        }
        
        public static string DriveSuffixManyFeaturesOf {
            get {
                return ResourceManager.GetString("DriveSuffixManyFeaturesOf", resourceCulture);
            }
        }
        
        public static string DsiAllCaps {
            get {
                return ResourceManager.GetString("DsiAllCaps", resourceCulture);
            }
        }
        
        public static string DSK1 {
            get {
                return ResourceManager.GetString("DSK1", resourceCulture);
            }
        }
        
        public static string DSK2 {
            get {
                return ResourceManager.GetString("DSK2", resourceCulture);
            }
        }
        
        public static string DskAllCaps {
            get {
                return ResourceManager.GetString("DskAllCaps", resourceCulture);
            }
        }
        
        public static string DskFourAllCaps {
            get {
                return ResourceManager.GetString("DskFourAllCaps", resourceCulture);
            }
        }
        
        public static string DskThreeAllCaps {
            get {
                return ResourceManager.GetString("DskThreeAllCaps", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        public static string Duration01 {
            get {
                return ResourceManager.GetString("Duration01", resourceCulture);
            }
        }
        
        public static string DurationLimitExceeded {
            get {
                return ResourceManager.GetString("DurationLimitExceeded", resourceCulture);
            }
        }
        
        public static string DurationTooLong {
            get {
                return ResourceManager.GetString("DurationTooLong", resourceCulture);
            }
        }
        
        public static string EBtn_Active_Label {
            get {
                return ResourceManager.GetString("EBtn_Active_Label", resourceCulture);
            }
        }
        
        public static string EBtn_Inactive_Label {
            get {
                return ResourceManager.GetString("EBtn_Inactive_Label", resourceCulture);
            }
        }
        
        public static string Edges {
            get {
                return ResourceManager.GetString("Edges", resourceCulture);
            }
        }
        
        public static string EdgeStyle {
            get {
                return ResourceManager.GetString("EdgeStyle", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditDatabaseKey {
            get {
                return ResourceManager.GetString("EditDatabaseKey", resourceCulture);
            }
        }
        
        public static string EditMediadsWebpages {
            get {
                return ResourceManager.GetString("EditMediadsWebpages", resourceCulture);
            }
        }
        
        public static string EditRssSource {
            get {
                return ResourceManager.GetString("EditRssSource", resourceCulture);
            }
        }
        
        public static string EditStyle {
            get {
                return ResourceManager.GetString("EditStyle", resourceCulture);
            }
        }
        
        public static string EditTagsAllCaps {
            get {
                return ResourceManager.GetString("EditTagsAllCaps", resourceCulture);
            }
        }
        
        public static string EditTitle {
            get {
                return ResourceManager.GetString("EditTitle", resourceCulture);
            }
        }
        
        public static string EffectName {
            get {
                return ResourceManager.GetString("EffectName", resourceCulture);
            }
        }
        
        public static string Effects {
            get {
                return ResourceManager.GetString("Effects", resourceCulture);
            }
        }
        
        public static string Effects300Frames {
            get {
                return ResourceManager.GetString("Effects300Frames", resourceCulture);
            }
        }
        
        public static string EffectsAllCaps {
            get {
                return ResourceManager.GetString("EffectsAllCaps", resourceCulture);
            }
        }
        
        public static string EffectType {
            get {
                return ResourceManager.GetString("EffectType", resourceCulture);
            }
        }
        
        public static string EffectvolumeAscii95Toggle {
            get {
                return ResourceManager.GetString("EffectvolumeAscii95Toggle", resourceCulture);
            }
        }
        
        public static string EightCh {
            get {
                return ResourceManager.GetString("EightCh", resourceCulture);
            }
        }
        
        public static string Eject {
            get {
                return ResourceManager.GetString("Eject", resourceCulture);
            }
        }
        
        public static string Ellipsis {
            get {
                return ResourceManager.GetString("Ellipsis", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        public static string EmptyPreset {
            get {
                return ResourceManager.GetString("EmptyPreset", resourceCulture);
            }
        }
        
        public static string EmptySession {
            get {
                return ResourceManager.GetString("EmptySession", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnableCrop {
            get {
                return ResourceManager.GetString("EnableCrop", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableGenlock {
            get {
                return ResourceManager.GetString("EnableGenlock", resourceCulture);
            }
        }
        
        public static string EnableLiveMatte {
            get {
                return ResourceManager.GetString("EnableLiveMatte", resourceCulture);
            }
        }
        
        public static string EnablePositioning {
            get {
                return ResourceManager.GetString("EnablePositioning", resourceCulture);
            }
        }
        
        public static string EnableProcAmp {
            get {
                return ResourceManager.GetString("EnableProcAmp", resourceCulture);
            }
        }
        
        public static string EnableReverseKey {
            get {
                return ResourceManager.GetString("EnableReverseKey", resourceCulture);
            }
        }
        
        public static string EnableSsl {
            get {
                return ResourceManager.GetString("EnableSsl", resourceCulture);
            }
        }
        
        public static string EnableTermination {
            get {
                return ResourceManager.GetString("EnableTermination", resourceCulture);
            }
        }
        
        public static string EnableThisSwitchToSquoteListenSquoteForLinearTimecodeSupppliedByTheSelectedSourcePeriodWhenAValidLtcSourceIsDetectedCommaIxtezoSquoteSTimeDisplayIsShownInBluePeriod {
            get {
                return ResourceManager.GetString("EnableThisSwitchToSquoteListenSquoteForLinearTimecodeSupppliedByTheSelectedSourcePeriodWhenAValidLtcSourceIsDetectedCommaIxtezoSquoteSTimeDisplayIsShownInBluePeriod", resourceCulture);
            }
        }
        
        public static string Encoder {
            get {
                return ResourceManager.GetString("Encoder", resourceCulture);
            }
        }
        
        public static string Encoder_Settings {
            get {
                return ResourceManager.GetString("Encoder_Settings", resourceCulture);
            }
        }
        
        public static string EncoderSettingsErrorPeridoMayBeBitrateCommaWidthCommaOrHeight {
            get {
                return ResourceManager.GetString("EncoderSettingsErrorPeridoMayBeBitrateCommaWidthCommaOrHeight", resourceCulture);
            }
        }
        
        public static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        public static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }
        
        public static string EndsAt {
            get {
                return ResourceManager.GetString("EndsAt", resourceCulture);
            }
        }
        
        public static string Engineering01 {
            get {
                return ResourceManager.GetString("Engineering01", resourceCulture);
            }
        }
        
        public static string Engineering02 {
            get {
                return ResourceManager.GetString("Engineering02", resourceCulture);
            }
        }
        
        public static string Enteraddress {
            get {
                return ResourceManager.GetString("Enteraddress", resourceCulture);
            }
        }
        
        public static string EnterFeatureKey {
            get {
                return ResourceManager.GetString("EnterFeatureKey", resourceCulture);
            }
        }
        
        public static string Enternetworkname {
            get {
                return ResourceManager.GetString("Enternetworkname", resourceCulture);
            }
        }
        
        public static string EnterProjectName {
            get {
                return ResourceManager.GetString("EnterProjectName", resourceCulture);
            }
        }
        
        public static string EnterProjectName01 {
            get {
                return ResourceManager.GetString("EnterProjectName01", resourceCulture);
            }
        }
        
        public static string Enterquery {
            get {
                return ResourceManager.GetString("Enterquery", resourceCulture);
            }
        }
        
        public static string Enterrefresh {
            get {
                return ResourceManager.GetString("Enterrefresh", resourceCulture);
            }
        }
        
        public static string EnterSessionName {
            get {
                return ResourceManager.GetString("EnterSessionName", resourceCulture);
            }
        }
        
        public static string EnterTheURLBelowIntoTheWebBrowserOfAnotherDeviceOnTheNetworkToAccessAHostOfPowerfulWebControlAppsPeriod {
            get {
                return ResourceManager.GetString("EnterTheURLBelowIntoTheWebBrowserOfAnotherDeviceOnTheNetworkToAccessAHostOfPowerfulWebControlAppsPeriod", resourceCulture);
            }
        }
        
        public static string EnterYour15Digit {
            get {
                return ResourceManager.GetString("EnterYour15Digit", resourceCulture);
            }
        }
        
        public static string EnterYourOneFiveDigit {
            get {
                return ResourceManager.GetString("EnterYourOneFiveDigit", resourceCulture);
            }
        }
        
        public static string Equalizer {
            get {
                return ResourceManager.GetString("Equalizer", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorCreatingSessionPeriodPleaseCheck {
            get {
                return ResourceManager.GetString("ErrorCreatingSessionPeriodPleaseCheck", resourceCulture);
            }
        }
        
        public static string ErrorLoggingInPeriodPleaseCheckCredentials {
            get {
                return ResourceManager.GetString("ErrorLoggingInPeriodPleaseCheckCredentials", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string EULA_Title {
            get {
                return ResourceManager.GetString("EULA_Title", resourceCulture);
            }
        }
        
        public static string EULA_Window_Label {
            get {
                return ResourceManager.GetString("EULA_Window_Label", resourceCulture);
            }
        }
        
        public static string EventId {
            get {
                return ResourceManager.GetString("EventId", resourceCulture);
            }
        }
        
        public static string ExampleAscii48One {
            get {
                return ResourceManager.GetString("ExampleAscii48One", resourceCulture);
            }
        }
        
        public static string ExampleAscii48Three {
            get {
                return ResourceManager.GetString("ExampleAscii48Three", resourceCulture);
            }
        }
        
        public static string ExampleAscii48Two {
            get {
                return ResourceManager.GetString("ExampleAscii48Two", resourceCulture);
            }
        }
        
        public static string Examples {
            get {
                return ResourceManager.GetString("Examples", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string Exit_Title {
            get {
                return ResourceManager.GetString("Exit_Title", resourceCulture);
            }
        }
        
        public static string ExitToWindows {
            get {
                return ResourceManager.GetString("ExitToWindows", resourceCulture);
            }
        }
        
        public static string ExitWarningActionAll {
            get {
                return ResourceManager.GetString("ExitWarningActionAll", resourceCulture);
            }
        }
        
        public static string ExitWarningActionRecording {
            get {
                return ResourceManager.GetString("ExitWarningActionRecording", resourceCulture);
            }
        }
        
        public static string ExitWarningActionSocialMedia {
            get {
                return ResourceManager.GetString("ExitWarningActionSocialMedia", resourceCulture);
            }
        }
        
        public static string ExitWarningActionStreaming {
            get {
                return ResourceManager.GetString("ExitWarningActionStreaming", resourceCulture);
            }
        }
        
        public static string ExitWarningMultipleOperations {
            get {
                return ResourceManager.GetString("ExitWarningMultipleOperations", resourceCulture);
            }
        }
        
        public static string ExitWarningThisOperation {
            get {
                return ResourceManager.GetString("ExitWarningThisOperation", resourceCulture);
            }
        }
        
        public static string Expander {
            get {
                return ResourceManager.GetString("Expander", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportAllCaps {
            get {
                return ResourceManager.GetString("ExportAllCaps", resourceCulture);
            }
        }
        
        public static string ExportComplete {
            get {
                return ResourceManager.GetString("ExportComplete", resourceCulture);
            }
        }
        
        public static string Exportdatagrid {
            get {
                return ResourceManager.GetString("Exportdatagrid", resourceCulture);
            }
        }
        
        public static string Exportellipsis {
            get {
                return ResourceManager.GetString("Exportellipsis", resourceCulture);
            }
        }
        
        public static string Exporting {
            get {
                return ResourceManager.GetString("Exporting", resourceCulture);
            }
        }
        
        public static string ExportingVirtualSet {
            get {
                return ResourceManager.GetString("ExportingVirtualSet", resourceCulture);
            }
        }
        
        public static string ExportMacroOparenSCparen {
            get {
                return ResourceManager.GetString("ExportMacroOparenSCparen", resourceCulture);
            }
        }
        
        public static string ExportMedia {
            get {
                return ResourceManager.GetString("ExportMedia", resourceCulture);
            }
        }
        
        public static string ExportMediaDialog_Title {
            get {
                return ResourceManager.GetString("ExportMediaDialog_Title", resourceCulture);
            }
        }
        
        public static string ExportMediaEllipsis {
            get {
                return ResourceManager.GetString("ExportMediaEllipsis", resourceCulture);
            }
        }
        
        public static string ExportMediaFile {
            get {
                return ResourceManager.GetString("ExportMediaFile", resourceCulture);
            }
        }
        
        public static string ExportPreset {
            get {
                return ResourceManager.GetString("ExportPreset", resourceCulture);
            }
        }
        
        public static string ExportProperties {
            get {
                return ResourceManager.GetString("ExportProperties", resourceCulture);
            }
        }
        
        public static string ExportSchedulerList {
            get {
                return ResourceManager.GetString("ExportSchedulerList", resourceCulture);
            }
        }
        
        public static string ExportTags {
            get {
                return ResourceManager.GetString("ExportTags", resourceCulture);
            }
        }
        
        public static string ExportTagsAllCaps {
            get {
                return ResourceManager.GetString("ExportTagsAllCaps", resourceCulture);
            }
        }
        
        public static string ExportTo {
            get {
                return ResourceManager.GetString("ExportTo", resourceCulture);
            }
        }
        
        public static string ExportToClipListAllCaps {
            get {
                return ResourceManager.GetString("ExportToClipListAllCaps", resourceCulture);
            }
        }
        
        public static string ExportToLive {
            get {
                return ResourceManager.GetString("ExportToLive", resourceCulture);
            }
        }
        
        public static string ExtendPlay {
            get {
                return ResourceManager.GetString("ExtendPlay", resourceCulture);
            }
        }
        
        public static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        public static string ExternalAudio {
            get {
                return ResourceManager.GetString("ExternalAudio", resourceCulture);
            }
        }
        
        public static string ExternalHardwareAudioDevice {
            get {
                return ResourceManager.GetString("ExternalHardwareAudioDevice", resourceCulture);
            }
        }
        
        public static string ExternalMonitors {
            get {
                return ResourceManager.GetString("ExternalMonitors", resourceCulture);
            }
        }
        
        public static string ExternalRecorders {
            get {
                return ResourceManager.GetString("ExternalRecorders", resourceCulture);
            }
        }
        
        public static string ExternalRecordersInfo {
            get {
                return ResourceManager.GetString("ExternalRecordersInfo", resourceCulture);
            }
        }
        
        public static string ExtraDisplay {
            get {
                return ResourceManager.GetString("ExtraDisplay", resourceCulture);
            }
        }
        
        public static string Eyedropper {
            get {
                return ResourceManager.GetString("Eyedropper", resourceCulture);
            }
        }
        
        public static string FacebookPageColon {
            get {
                return ResourceManager.GetString("FacebookPageColon", resourceCulture);
            }
        }
        
        public static string Fade {
            get {
                return ResourceManager.GetString("Fade", resourceCulture);
            }
        }
        
        public static string FadeOffScreen {
            get {
                return ResourceManager.GetString("FadeOffScreen", resourceCulture);
            }
        }
        
        public static string FailDashSafe {
            get {
                return ResourceManager.GetString("FailDashSafe", resourceCulture);
            }
        }
        
        public static string FailedToImportProperlyPeriod {
            get {
                return ResourceManager.GetString("FailedToImportProperlyPeriod", resourceCulture);
            }
        }
        
        public static string FailedToSaveProperlyPeriod {
            get {
                return ResourceManager.GetString("FailedToSaveProperlyPeriod", resourceCulture);
            }
        }
        
        public static string Failsafe {
            get {
                return ResourceManager.GetString("Failsafe", resourceCulture);
            }
        }
        
        public static string FailsafeCameraConfiguration {
            get {
                return ResourceManager.GetString("FailsafeCameraConfiguration", resourceCulture);
            }
        }
        
        public static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        public static string FastImport {
            get {
                return ResourceManager.GetString("FastImport", resourceCulture);
            }
        }
        
        public static string FcThreeTestApp {
            get {
                return ResourceManager.GetString("FcThreeTestApp", resourceCulture);
            }
        }
        
        public static string Feather {
            get {
                return ResourceManager.GetString("Feather", resourceCulture);
            }
        }
        
        public static string FieldOfView {
            get {
                return ResourceManager.GetString("FieldOfView", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string File1 {
            get {
                return ResourceManager.GetString("File1", resourceCulture);
            }
        }
        
        public static string File2 {
            get {
                return ResourceManager.GetString("File2", resourceCulture);
            }
        }
        
        public static string File3 {
            get {
                return ResourceManager.GetString("File3", resourceCulture);
            }
        }
        
        public static string File4 {
            get {
                return ResourceManager.GetString("File4", resourceCulture);
            }
        }
        
        public static string File5 {
            get {
                return ResourceManager.GetString("File5", resourceCulture);
            }
        }
        
        public static string FileBrowser {
            get {
                return ResourceManager.GetString("FileBrowser", resourceCulture);
            }
        }
        
        public static string FileBrowser_AddLocation_Button {
            get {
                return ResourceManager.GetString("FileBrowser_AddLocation_Button", resourceCulture);
            }
        }
        
        public static string FileBrowser_Cancel_Button {
            get {
                return ResourceManager.GetString("FileBrowser_Cancel_Button", resourceCulture);
            }
        }
        
        public static string FileBrowser_Label_1 {
            get {
                return ResourceManager.GetString("FileBrowser_Label_1", resourceCulture);
            }
        }
        
        public static string FileBrowser_Label_2 {
            get {
                return ResourceManager.GetString("FileBrowser_Label_2", resourceCulture);
            }
        }
        
        public static string FileBrowser_Ok_Button {
            get {
                return ResourceManager.GetString("FileBrowser_Ok_Button", resourceCulture);
            }
        }
        
        public static string FileBrowser_TextBlock_3 {
            get {
                return ResourceManager.GetString("FileBrowser_TextBlock_3", resourceCulture);
            }
        }
        
        public static string FileBrowser_Title {
            get {
                return ResourceManager.GetString("FileBrowser_Title", resourceCulture);
            }
        }
        
        public static string FileBrowser_txtFilter {
            get {
                return ResourceManager.GetString("FileBrowser_txtFilter", resourceCulture);
            }
        }
        
        public static string FileDoesNotExistEmark {
            get {
                return ResourceManager.GetString("FileDoesNotExistEmark", resourceCulture);
            }
        }
        
        public static string FileFormatColon {
            get {
                return ResourceManager.GetString("FileFormatColon", resourceCulture);
            }
        }
        
        public static string FileInfo {
            get {
                return ResourceManager.GetString("FileInfo", resourceCulture);
            }
        }
        
        public static string FileList {
            get {
                return ResourceManager.GetString("FileList", resourceCulture);
            }
        }
        
        public static string FileMustContainAudioPeriod {
            get {
                return ResourceManager.GetString("FileMustContainAudioPeriod", resourceCulture);
            }
        }
        
        public static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }
        
        public static string FileNotFoundPeriodUsingDefaultsPeriod {
            get {
                return ResourceManager.GetString("FileNotFoundPeriodUsingDefaultsPeriod", resourceCulture);
            }
        }
        
        public static string FilesImportedSuccessfully {
            get {
                return ResourceManager.GetString("FilesImportedSuccessfully", resourceCulture);
            }
        }
        
        public static string FilesOnDisk {
            get {
                return ResourceManager.GetString("FilesOnDisk", resourceCulture);
            }
        }
        
        public static string FileSpaceName {
            get {
                return ResourceManager.GetString("FileSpaceName", resourceCulture);
            }
        }
        
        public static string FileType {
            get {
                return ResourceManager.GetString("FileType", resourceCulture);
            }
        }
        
        public static string FileType_LiveSets {
            get {
                return ResourceManager.GetString("FileType_LiveSets", resourceCulture);
            }
        }
        
        public static string FileType_MyMedia {
            get {
                return ResourceManager.GetString("FileType_MyMedia", resourceCulture);
            }
        }
        
        public static string FileType_OverlayEffects {
            get {
                return ResourceManager.GetString("FileType_OverlayEffects", resourceCulture);
            }
        }
        
        public static string FileType_Stills {
            get {
                return ResourceManager.GetString("FileType_Stills", resourceCulture);
            }
        }
        
        public static string FileType_Titles {
            get {
                return ResourceManager.GetString("FileType_Titles", resourceCulture);
            }
        }
        
        public static string FileType_Transitions {
            get {
                return ResourceManager.GetString("FileType_Transitions", resourceCulture);
            }
        }
        
        public static string FillArea {
            get {
                return ResourceManager.GetString("FillArea", resourceCulture);
            }
        }
        
        public static string FillColor {
            get {
                return ResourceManager.GetString("FillColor", resourceCulture);
            }
        }
        
        public static string FillMode {
            get {
                return ResourceManager.GetString("FillMode", resourceCulture);
            }
        }
        
        public static string FillType {
            get {
                return ResourceManager.GetString("FillType", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FirefoxRequired {
            get {
                return ResourceManager.GetString("FirefoxRequired", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string FirstTimeRegistration {
            get {
                return ResourceManager.GetString("FirstTimeRegistration", resourceCulture);
            }
        }
        
        public static string FiveSeconds {
            get {
                return ResourceManager.GetString("FiveSeconds", resourceCulture);
            }
        }
        
        public static string FixMeEmark {
            get {
                return ResourceManager.GetString("FixMeEmark", resourceCulture);
            }
        }
        
        public static string Flare {
            get {
                return ResourceManager.GetString("Flare", resourceCulture);
            }
        }
        
        public static string Flares {
            get {
                return ResourceManager.GetString("Flares", resourceCulture);
            }
        }
        
        public static string Flash {
            get {
                return ResourceManager.GetString("Flash", resourceCulture);
            }
        }
        
        public static string Flash_Server {
            get {
                return ResourceManager.GetString("Flash_Server", resourceCulture);
            }
        }
        
        public static string Flash_Server_Auto_Config {
            get {
                return ResourceManager.GetString("Flash_Server_Auto_Config", resourceCulture);
            }
        }
        
        public static string FlashConverterDialog_Dialog_Text {
            get {
                return ResourceManager.GetString("FlashConverterDialog_Dialog_Text", resourceCulture);
            }
        }
        
        public static string FlashConverterDialog_Title {
            get {
                return ResourceManager.GetString("FlashConverterDialog_Title", resourceCulture);
            }
        }
        
        public static string Flip {
            get {
                return ResourceManager.GetString("Flip", resourceCulture);
            }
        }
        
        public static string FlipCamera {
            get {
                return ResourceManager.GetString("FlipCamera", resourceCulture);
            }
        }
        
        public static string FlipViewHorizontal {
            get {
                return ResourceManager.GetString("FlipViewHorizontal", resourceCulture);
            }
        }
        
        public static string FlushAllDatalinkKeys {
            get {
                return ResourceManager.GetString("FlushAllDatalinkKeys", resourceCulture);
            }
        }
        
        public static string FlyOff {
            get {
                return ResourceManager.GetString("FlyOff", resourceCulture);
            }
        }
        
        public static string FlyOn {
            get {
                return ResourceManager.GetString("FlyOn", resourceCulture);
            }
        }
        
        public static string FMLE32_Cancel {
            get {
                return ResourceManager.GetString("FMLE32_Cancel", resourceCulture);
            }
        }
        
        public static string FMLE32_do_not_show {
            get {
                return ResourceManager.GetString("FMLE32_do_not_show", resourceCulture);
            }
        }
        
        public static string FMLE32_OK {
            get {
                return ResourceManager.GetString("FMLE32_OK", resourceCulture);
            }
        }
        
        public static string FMLE32_required {
            get {
                return ResourceManager.GetString("FMLE32_required", resourceCulture);
            }
        }
        
        public static string FMLE32_required_long_msg {
            get {
                return ResourceManager.GetString("FMLE32_required_long_msg", resourceCulture);
            }
        }
        
        public static string Focus {
            get {
                return ResourceManager.GetString("Focus", resourceCulture);
            }
        }
        
        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        public static string Folders {
            get {
                return ResourceManager.GetString("Folders", resourceCulture);
            }
        }
        
        public static string Follow {
            get {
                return ResourceManager.GetString("Follow", resourceCulture);
            }
        }
        
        public static string FollowDashboardRecord {
            get {
                return ResourceManager.GetString("FollowDashboardRecord", resourceCulture);
            }
        }
        
        public static string FollowHeadphonesSource {
            get {
                return ResourceManager.GetString("FollowHeadphonesSource", resourceCulture);
            }
        }
        
        public static string FollowPreview {
            get {
                return ResourceManager.GetString("FollowPreview", resourceCulture);
            }
        }
        
        public static string FollowProgramVideo {
            get {
                return ResourceManager.GetString("FollowProgramVideo", resourceCulture);
            }
        }
        
        public static string FollowVideoSource {
            get {
                return ResourceManager.GetString("FollowVideoSource", resourceCulture);
            }
        }
        
        public static string FollowVideoSourceFormat {
            get {
                return ResourceManager.GetString("FollowVideoSourceFormat", resourceCulture);
            }
        }
        
        public static string Fontsize {
            get {
                return ResourceManager.GetString("Fontsize", resourceCulture);
            }
        }
        
        public static string FontStyle {
            get {
                return ResourceManager.GetString("FontStyle", resourceCulture);
            }
        }
        
        public static string FontWindow {
            get {
                return ResourceManager.GetString("FontWindow", resourceCulture);
            }
        }
        
        public static string FOparenOneAscii48Ascii48PercCparenAllCaps {
            get {
                return ResourceManager.GetString("FOparenOneAscii48Ascii48PercCparenAllCaps", resourceCulture);
            }
        }
        
        public static string Foreground {
            get {
                return ResourceManager.GetString("Foreground", resourceCulture);
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string Format2 {
            get {
                return ResourceManager.GetString("Format2", resourceCulture);
            }
        }
        
        public static string Formats {
            get {
                return ResourceManager.GetString("Formats", resourceCulture);
            }
        }
        
        public static string FoundWithinSessionColon {
            get {
                return ResourceManager.GetString("FoundWithinSessionColon", resourceCulture);
            }
        }
        
        public static string FourCh {
            get {
                return ResourceManager.GetString("FourCh", resourceCulture);
            }
        }
        
        public static string FourKAllCaps {
            get {
                return ResourceManager.GetString("FourKAllCaps", resourceCulture);
            }
        }
        
        public static string FourThreeSafe {
            get {
                return ResourceManager.GetString("FourThreeSafe", resourceCulture);
            }
        }
        
        public static string FourThreeSafeArea {
            get {
                return ResourceManager.GetString("FourThreeSafeArea", resourceCulture);
            }
        }
        
        public static string FramebufferAnimations {
            get {
                return ResourceManager.GetString("FramebufferAnimations", resourceCulture);
            }
        }
        
        public static string Framecolon {
            get {
                return ResourceManager.GetString("Framecolon", resourceCulture);
            }
        }
        
        public static string FrameDashsync {
            get {
                return ResourceManager.GetString("FrameDashsync", resourceCulture);
            }
        }
        
        public static string Framerate {
            get {
                return ResourceManager.GetString("Framerate", resourceCulture);
            }
        }
        
        public static string FrameRate01 {
            get {
                return ResourceManager.GetString("FrameRate01", resourceCulture);
            }
        }
        
        public static string Frames {
            get {
                return ResourceManager.GetString("Frames", resourceCulture);
            }
        }
        
        public static string Frames01 {
            get {
                return ResourceManager.GetString("Frames01", resourceCulture);
            }
        }
        
        public static string Frames02 {
            get {
                return ResourceManager.GetString("Frames02", resourceCulture);
            }
        }
        
        public static string FrameSeqPeriod {
            get {
                return ResourceManager.GetString("FrameSeqPeriod", resourceCulture);
            }
        }
        
        public static string FrameSequence {
            get {
                return ResourceManager.GetString("FrameSequence", resourceCulture);
            }
        }
        
        public static string FrameSyncInfo {
            get {
                return ResourceManager.GetString("FrameSyncInfo", resourceCulture);
            }
        }
        
        public static string Freq01 {
            get {
                return ResourceManager.GetString("Freq01", resourceCulture);
            }
        }
        
        public static string FrmBfr {
            get {
                return ResourceManager.GetString("FrmBfr", resourceCulture);
            }
        }
        
        public static string FromSource {
            get {
                return ResourceManager.GetString("FromSource", resourceCulture);
            }
        }
        
        public static string FTB {
            get {
                return ResourceManager.GetString("FTB", resourceCulture);
            }
        }
        
        public static string FTP_Authorization_Text {
            get {
                return ResourceManager.GetString("FTP_Authorization_Text", resourceCulture);
            }
        }
        
        public static string FTP_Config_ConnectedTo {
            get {
                return ResourceManager.GetString("FTP_Config_ConnectedTo", resourceCulture);
            }
        }
        
        public static string FTP_Read_Only_Text {
            get {
                return ResourceManager.GetString("FTP_Read_Only_Text", resourceCulture);
            }
        }
    }
}
