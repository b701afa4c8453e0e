namespace Framework.UI.Localization {
    public partial class Strings {
        
        public static string Play_All {
            get {
                return ResourceManager.GetString("Play_All", resourceCulture);
            }
        }
        
        public static string PlayAllCaps {
            get {
                return ResourceManager.GetString("PlayAllCaps", resourceCulture);
            }
        }
        
        public static string Playlist {
            get {
                return ResourceManager.GetString("Playlist", resourceCulture);
            }
        }
        
        public static string PlayListAllCaps {
            get {
                return ResourceManager.GetString("PlayListAllCaps", resourceCulture);
            }
        }
        
        public static string PlayListConfiguration {
            get {
                return ResourceManager.GetString("PlayListConfiguration", resourceCulture);
            }
        }
        
        public static string PlaylistDuration {
            get {
                return ResourceManager.GetString("PlaylistDuration", resourceCulture);
            }
        }
        
        public static string PlayMode {
            get {
                return ResourceManager.GetString("PlayMode", resourceCulture);
            }
        }
        
        public static string PlaySpeed {
            get {
                return ResourceManager.GetString("PlaySpeed", resourceCulture);
            }
        }
        
        public static string PlayStartTime {
            get {
                return ResourceManager.GetString("PlayStartTime", resourceCulture);
            }
        }
        
        public static string PleaseAssignANetworkSourceThatSupportsRemoteRecordingToOneOfIxteZoSquotesSwitcherInputsPeriod {
            get {
                return ResourceManager.GetString("PleaseAssignANetworkSourceThatSupportsRemoteRecordingToOneOfIxteZoSquotesSwitcherInputsPeriod", resourceCulture);
            }
        }
        
        public static string PleaseCheckYourInternetConnectionCommaAndClickRetryPeriodClickAdministratorModeToAccessNetworkConfigurationPeriodOrClickRegisterLaterToOperateInUnregisteredOparenwatermarkedCparenModePeriod {
            get {
                return ResourceManager.GetString("PleaseCheckYourInternetConnectionCommaAndClickRetryPeriodClickAdministratorModeToAccessNetworkConfigurationPeriodOrClickRegisterLaterToOperateInUnregisteredOparenwatermarkedCparenModePeriod", resourceCulture);
            }
        }
        
        public static string PleaseClickTheLinkBelowToCompleteTheOnlineRegistrationProcessForYourZennoNiaProductPeriodOrClickRegisterLaterToRunTheSystemInUnregisteredOparenwatermarkedCparenModePeriod {
            get {
                return ResourceManager.GetString("PleaseClickTheLinkBelowToCompleteTheOnlineRegistrationProcessForYourZennoNiaProductPeriodOrClickRegisterLaterToRunTheSystemInUnregisteredOparenwatermarkedCparenModePeriod", resourceCulture);
            }
        }
        
        public static string PleaseConnectToTheInternetCommaAndEnterTheInformationRequestedBelowPeriod {
            get {
                return ResourceManager.GetString("PleaseConnectToTheInternetCommaAndEnterTheInformationRequestedBelowPeriod", resourceCulture);
            }
        }
        
        public static string PleaseConnectToTheInternetCommaAndEnterTheInformationRequestedBelowPeriodOparenVideoOutputIsWatermarkedUntilRegistrationIsValidatedPeriodCparen {
            get {
                return ResourceManager.GetString("PleaseConnectToTheInternetCommaAndEnterTheInformationRequestedBelowPeriodOparenVideoOutputIsWatermarkedUntilRegistrationIsValidatedPeriodCparen", resourceCulture);
            }
        }
        
        public static string PleaseCreateANewSession {
            get {
                return ResourceManager.GetString("PleaseCreateANewSession", resourceCulture);
            }
        }
        
        public static string PleaseEnterAADTenentDomainAndRESTapiEndpointFromTheAzurePortalPagePeriodClickOnSignInToOpenTheBrowserPeriod {
            get {
                return ResourceManager.GetString("PleaseEnterAADTenentDomainAndRESTapiEndpointFromTheAzurePortalPagePeriodClickOnSignInToOpenTheBrowserPeriod", resourceCulture);
            }
        }
        
        public static string PleaseEnterAValidDriveLetterDThroughZPeriod {
            get {
                return ResourceManager.GetString("PleaseEnterAValidDriveLetterDThroughZPeriod", resourceCulture);
            }
        }
        
        public static string PleaseEnterYourNameAndEmailBelowToRegisterForUpdateNotificationsAndContinueTheInstallationPeriod {
            get {
                return ResourceManager.GetString("PleaseEnterYourNameAndEmailBelowToRegisterForUpdateNotificationsAndContinueTheInstallationPeriod", resourceCulture);
            }
        }
        
        public static string PleaseLowerQualitySettingOrReduceLengthPeriod {
            get {
                return ResourceManager.GetString("PleaseLowerQualitySettingOrReduceLengthPeriod", resourceCulture);
            }
        }
        
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        public static string PleaseWaitAs {
            get {
                return ResourceManager.GetString("PleaseWaitAs", resourceCulture);
            }
        }
        
        public static string PleaseWaitAsInstallsYourRestoredSession {
            get {
                return ResourceManager.GetString("PleaseWaitAsInstallsYourRestoredSession", resourceCulture);
            }
        }
        
        public static string PleaseWaitEllipsis {
            get {
                return ResourceManager.GetString("PleaseWaitEllipsis", resourceCulture);
            }
        }
        
        public static string PluginFailedToDownload {
            get {
                return ResourceManager.GetString("PluginFailedToDownload", resourceCulture);
            }
        }
        
        public static string Pluginnamelabel {
            get {
                return ResourceManager.GetString("Pluginnamelabel", resourceCulture);
            }
        }
        
        public static string PM {
            get {
                return ResourceManager.GetString("PM", resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string PortColon {
            get {
                return ResourceManager.GetString("PortColon", resourceCulture);
            }
        }
        
        public static string Pos {
            get {
                return ResourceManager.GetString("Pos", resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        public static string PositionAllCaps {
            get {
                return ResourceManager.GetString("PositionAllCaps", resourceCulture);
            }
        }
        
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        public static string Preset {
            get {
                return ResourceManager.GetString("Preset", resourceCulture);
            }
        }
        
        public static string PresetAllCaps {
            get {
                return ResourceManager.GetString("PresetAllCaps", resourceCulture);
            }
        }
        
        public static string PresetKey {
            get {
                return ResourceManager.GetString("PresetKey", resourceCulture);
            }
        }
        
        public static string PresetName {
            get {
                return ResourceManager.GetString("PresetName", resourceCulture);
            }
        }
        
        public static string PresetNamecolon {
            get {
                return ResourceManager.GetString("PresetNamecolon", resourceCulture);
            }
        }
        
        public static string Presets {
            get {
                return ResourceManager.GetString("Presets", resourceCulture);
            }
        }
        
        public static string PresetsMalformedPeriodPleaseCreateANewSessionOrCallCustomerSupportPeriod {
            get {
                return ResourceManager.GetString("PresetsMalformedPeriodPleaseCreateANewSessionOrCallCustomerSupportPeriod", resourceCulture);
            }
        }
        
        public static string PrevAllCaps {
            get {
                return ResourceManager.GetString("PrevAllCaps", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewAllCaps {
            get {
                return ResourceManager.GetString("PreviewAllCaps", resourceCulture);
            }
        }
        
        public static string PreviewScopes {
            get {
                return ResourceManager.GetString("PreviewScopes", resourceCulture);
            }
        }
        
        public static string PreviewTally {
            get {
                return ResourceManager.GetString("PreviewTally", resourceCulture);
            }
        }
        
        public static string PreviewURL {
            get {
                return ResourceManager.GetString("PreviewURL", resourceCulture);
            }
        }
        
        public static string PreviewWindow {
            get {
                return ResourceManager.GetString("PreviewWindow", resourceCulture);
            }
        }
        
        public static string PreviousTitle {
            get {
                return ResourceManager.GetString("PreviousTitle", resourceCulture);
            }
        }
        
        public static string PREVIZ {
            get {
                return ResourceManager.GetString("PREVIZ", resourceCulture);
            }
        }
        
        public static string PrevizAllCaps {
            get {
                return ResourceManager.GetString("PrevizAllCaps", resourceCulture);
            }
        }
        
        public static string PrevRow {
            get {
                return ResourceManager.GetString("PrevRow", resourceCulture);
            }
        }
        
        public static string Primary {
            get {
                return ResourceManager.GetString("Primary", resourceCulture);
            }
        }
        
        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        public static string Privacy {
            get {
                return ResourceManager.GetString("Privacy", resourceCulture);
            }
        }
        
        public static string PrivacyColon {
            get {
                return ResourceManager.GetString("PrivacyColon", resourceCulture);
            }
        }
        
        public static string ProcAllCaps {
            get {
                return ResourceManager.GetString("ProcAllCaps", resourceCulture);
            }
        }
        
        public static string Procamp {
            get {
                return ResourceManager.GetString("Procamp", resourceCulture);
            }
        }
        
        public static string ProcampAllCaps {
            get {
                return ResourceManager.GetString("ProcampAllCaps", resourceCulture);
            }
        }
        
        public static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        
        public static string ProcessingFlashFiles {
            get {
                return ResourceManager.GetString("ProcessingFlashFiles", resourceCulture);
            }
        }
        
        public static string ProductConfigError {
            get {
                return ResourceManager.GetString("ProductConfigError", resourceCulture);
            }
        }
        
        public static string ProductionEnd {
            get {
                return ResourceManager.GetString("ProductionEnd", resourceCulture);
            }
        }
        
        public static string ProductionStart {
            get {
                return ResourceManager.GetString("ProductionStart", resourceCulture);
            }
        }
        
        public static string ProductionTime {
            get {
                return ResourceManager.GetString("ProductionTime", resourceCulture);
            }
        }
        
        public static string ProductionTime001 {
            get {
                return ResourceManager.GetString("ProductionTime001", resourceCulture);
            }
        }
        
        public static string ProductionTimes {
            get {
                return ResourceManager.GetString("ProductionTimes", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string ProfileName {
            get {
                return ResourceManager.GetString("ProfileName", resourceCulture);
            }
        }
        
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }
        
        public static string ProgramAllCaps {
            get {
                return ResourceManager.GetString("ProgramAllCaps", resourceCulture);
            }
        }
        
        public static string ProgramCleanAllCaps {
            get {
                return ResourceManager.GetString("ProgramCleanAllCaps", resourceCulture);
            }
        }
        
        public static string ProgramOut {
            get {
                return ResourceManager.GetString("ProgramOut", resourceCulture);
            }
        }
        
        public static string ProgramOutAllCaps {
            get {
                return ResourceManager.GetString("ProgramOutAllCaps", resourceCulture);
            }
        }
        
        public static string ProgramTally {
            get {
                return ResourceManager.GetString("ProgramTally", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string ProjectHasChanged {
            get {
                return ResourceManager.GetString("ProjectHasChanged", resourceCulture);
            }
        }
        
        public static string ProjectionMethod {
            get {
                return ResourceManager.GetString("ProjectionMethod", resourceCulture);
            }
        }
        
        public static string ProjectMustBeSaved {
            get {
                return ResourceManager.GetString("ProjectMustBeSaved", resourceCulture);
            }
        }
        
        public static string ProjectMustBeSavedBeforeCreatingAnInstallerPeriod {
            get {
                return ResourceManager.GetString("ProjectMustBeSavedBeforeCreatingAnInstallerPeriod", resourceCulture);
            }
        }
        
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        public static string ProjectName01 {
            get {
                return ResourceManager.GetString("ProjectName01", resourceCulture);
            }
        }
        
        public static string ProjectNameContainsInvalidCharactersPeriod {
            get {
                return ResourceManager.GetString("ProjectNameContainsInvalidCharactersPeriod", resourceCulture);
            }
        }
        
        public static string ProjectNotSupportedOnThisPlatform {
            get {
                return ResourceManager.GetString("ProjectNotSupportedOnThisPlatform", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string Properties_Ell {
            get {
                return ResourceManager.GetString("Properties_Ell", resourceCulture);
            }
        }
        
        public static string PropertiesEllipsis {
            get {
                return ResourceManager.GetString("PropertiesEllipsis", resourceCulture);
            }
        }
        
        public static string ProRes {
            get {
                return ResourceManager.GetString("ProRes", resourceCulture);
            }
        }
        
        public static string PsdAllCaps {
            get {
                return ResourceManager.GetString("PsdAllCaps", resourceCulture);
            }
        }
        
        public static string PtzAllCaps {
            get {
                return ResourceManager.GetString("PtzAllCaps", resourceCulture);
            }
        }
        
        public static string PtzControl {
            get {
                return ResourceManager.GetString("PtzControl", resourceCulture);
            }
        }
        
        public static string PTZDataLinkHeaderPattern {
            get {
                return ResourceManager.GetString("PTZDataLinkHeaderPattern", resourceCulture);
            }
        }
        
        public static string Publish {
            get {
                return ResourceManager.GetString("Publish", resourceCulture);
            }
        }
        
        public static string PublishQueue {
            get {
                return ResourceManager.GetString("PublishQueue", resourceCulture);
            }
        }
        
        public static string Pulsebutton {
            get {
                return ResourceManager.GetString("Pulsebutton", resourceCulture);
            }
        }
        
        public static string PurchaseAsc {
            get {
                return ResourceManager.GetString("PurchaseAsc", resourceCulture);
            }
        }
        
        public static string PurchaseVse {
            get {
                return ResourceManager.GetString("PurchaseVse", resourceCulture);
            }
        }
        
        public static string QlOneAllCaps {
            get {
                return ResourceManager.GetString("QlOneAllCaps", resourceCulture);
            }
        }
        
        public static string QlTwoAllCaps {
            get {
                return ResourceManager.GetString("QlTwoAllCaps", resourceCulture);
            }
        }
        
        public static string Quality {
            get {
                return ResourceManager.GetString("Quality", resourceCulture);
            }
        }
        
        public static string Query {
            get {
                return ResourceManager.GetString("Query", resourceCulture);
            }
        }
        
        public static string Queue {
            get {
                return ResourceManager.GetString("Queue", resourceCulture);
            }
        }
        
        public static string Quit {
            get {
                return ResourceManager.GetString("Quit", resourceCulture);
            }
        }
        
        public static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        public static string Ratio {
            get {
                return ResourceManager.GetString("Ratio", resourceCulture);
            }
        }
        
        public static string ReadMe01 {
            get {
                return ResourceManager.GetString("ReadMe01", resourceCulture);
            }
        }
        
        public static string ReadMeFileNotFoundPeriod {
            get {
                return ResourceManager.GetString("ReadMeFileNotFoundPeriod", resourceCulture);
            }
        }
        
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string Receive {
            get {
                return ResourceManager.GetString("Receive", resourceCulture);
            }
        }
        
        public static string ReceiveFromIPAddresses {
            get {
                return ResourceManager.GetString("ReceiveFromIPAddresses", resourceCulture);
            }
        }
        
        public static string ReceiveGroups {
            get {
                return ResourceManager.GetString("ReceiveGroups", resourceCulture);
            }
        }
        
        public static string Recent {
            get {
                return ResourceManager.GetString("Recent", resourceCulture);
            }
        }
        
        public static string RecentFive {
            get {
                return ResourceManager.GetString("RecentFive", resourceCulture);
            }
        }
        
        public static string RecentFolders {
            get {
                return ResourceManager.GetString("RecentFolders", resourceCulture);
            }
        }
        
        public static string RecentFour {
            get {
                return ResourceManager.GetString("RecentFour", resourceCulture);
            }
        }
        
        public static string RecentOne {
            get {
                return ResourceManager.GetString("RecentOne", resourceCulture);
            }
        }
        
        public static string RecentThree {
            get {
                return ResourceManager.GetString("RecentThree", resourceCulture);
            }
        }
        
        public static string RecentTwo {
            get {
                return ResourceManager.GetString("RecentTwo", resourceCulture);
            }
        }
        
        public static string Reciepient {
            get {
                return ResourceManager.GetString("Reciepient", resourceCulture);
            }
        }
        
        public static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        public static string Record_AddToDRRPlaylistCheckbox800 {
            get {
                return ResourceManager.GetString("Record_AddToDRRPlaylistCheckbox800", resourceCulture);
            }
        }
        
        public static string Record_DoNotShow {
            get {
                return ResourceManager.GetString("Record_DoNotShow", resourceCulture);
            }
        }
        
        public static string Record_Tab {
            get {
                return ResourceManager.GetString("Record_Tab", resourceCulture);
            }
        }
        
        public static string Record_WarningText {
            get {
                return ResourceManager.GetString("Record_WarningText", resourceCulture);
            }
        }
        
        public static string RecordAllCaps {
            get {
                return ResourceManager.GetString("RecordAllCaps", resourceCulture);
            }
        }
        
        public static string RecordConfiguration {
            get {
                return ResourceManager.GetString("RecordConfiguration", resourceCulture);
            }
        }
        
        public static string RecordConfiguration01 {
            get {
                return ResourceManager.GetString("RecordConfiguration01", resourceCulture);
            }
        }
        
        public static string RecordDirectory {
            get {
                return ResourceManager.GetString("RecordDirectory", resourceCulture);
            }
        }
        
        public static string RecordFilenameIsInvalid {
            get {
                return ResourceManager.GetString("RecordFilenameIsInvalid", resourceCulture);
            }
        }
        
        public static string RecordingConfigFileErrorPeriod {
            get {
                return ResourceManager.GetString("RecordingConfigFileErrorPeriod", resourceCulture);
            }
        }
        
        public static string RecordingToTheSystemDriveIsNotSupportedPeriod {
            get {
                return ResourceManager.GetString("RecordingToTheSystemDriveIsNotSupportedPeriod", resourceCulture);
            }
        }
        
        public static string RecordMode {
            get {
                return ResourceManager.GetString("RecordMode", resourceCulture);
            }
        }
        
        public static string RecordName {
            get {
                return ResourceManager.GetString("RecordName", resourceCulture);
            }
        }
        
        public static string RecordSlashgrabPath {
            get {
                return ResourceManager.GetString("RecordSlashgrabPath", resourceCulture);
            }
        }
        
        public static string RecordSlashGrabPathAllCaps {
            get {
                return ResourceManager.GetString("RecordSlashGrabPathAllCaps", resourceCulture);
            }
        }
        
        public static string RecordSlashReplayAllCaps {
            get {
                return ResourceManager.GetString("RecordSlashReplayAllCaps", resourceCulture);
            }
        }
        
        public static string RecordSlashStream {
            get {
                return ResourceManager.GetString("RecordSlashStream", resourceCulture);
            }
        }
        
        public static string RecordWarningMessageTxt {
            get {
                return ResourceManager.GetString("RecordWarningMessageTxt", resourceCulture);
            }
        }
        
        public static string Rectangle {
            get {
                return ResourceManager.GetString("Rectangle", resourceCulture);
            }
        }
        
        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }
        
        public static string RedChannel {
            get {
                return ResourceManager.GetString("RedChannel", resourceCulture);
            }
        }
        
        public static string RedMaskColon {
            get {
                return ResourceManager.GetString("RedMaskColon", resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        public static string RedundantOparenFourChannelCparen {
            get {
                return ResourceManager.GetString("RedundantOparenFourChannelCparen", resourceCulture);
            }
        }
        
        public static string ReferenceType {
            get {
                return ResourceManager.GetString("ReferenceType", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshRateOparensecCparen {
            get {
                return ResourceManager.GetString("RefreshRateOparensecCparen", resourceCulture);
            }
        }
        
        public static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        public static string RegionAndLanguage {
            get {
                return ResourceManager.GetString("RegionAndLanguage", resourceCulture);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string Register3Play {
            get {
                return ResourceManager.GetString("Register3Play", resourceCulture);
            }
        }
        
        public static string RegisterLater {
            get {
                return ResourceManager.GetString("RegisterLater", resourceCulture);
            }
        }
        
        public static string RegisterTalkShow {
            get {
                return ResourceManager.GetString("RegisterTalkShow", resourceCulture);
            }
        }
        
        public static string RegisterIxteZo {
            get {
                return ResourceManager.GetString("RegisterIxteZo", resourceCulture);
            }
        }
        
        public static string RegisterIxtezoAscii8482 {
            get {
                return ResourceManager.GetString("RegisterIxtezoAscii8482", resourceCulture);
            }
        }
        
        public static string RegisterVSE {
            get {
                return ResourceManager.GetString("RegisterVSE", resourceCulture);
            }
        }
        
        public static string Registration {
            get {
                return ResourceManager.GetString("Registration", resourceCulture);
            }
        }
        
        public static string RegistrationCodeInvalidPeriod {
            get {
                return ResourceManager.GetString("RegistrationCodeInvalidPeriod", resourceCulture);
            }
        }
        
        public static string RegistrationCodeRequiredPeriod {
            get {
                return ResourceManager.GetString("RegistrationCodeRequiredPeriod", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_RegWebsiteButton {
            get {
                return ResourceManager.GetString("RegistrationWindow_RegWebsiteButton", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text_Run_0 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text_Run_0", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text_Run_00 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text_Run_00", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text_Run_1 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text_Run_1", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text_Run_2 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text_Run_2", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text1_Run_6 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text1_Run_6", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Step_Text1_Run_7 {
            get {
                return ResourceManager.GetString("RegistrationWindow_Step_Text1_Run_7", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_TextBlock_1_Run_4_3Play {
            get {
                return ResourceManager.GetString("RegistrationWindow_TextBlock_1_Run_4_3Play", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_TextBlock_1_Run_4_TalkShow {
            get {
                return ResourceManager.GetString("RegistrationWindow_TextBlock_1_Run_4_TalkShow", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_TextBlock_1_Run_4_IxteZo {
            get {
                return ResourceManager.GetString("RegistrationWindow_TextBlock_1_Run_4_IxteZo", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_TextBlock_1_Run_4_VSE {
            get {
                return ResourceManager.GetString("RegistrationWindow_TextBlock_1_Run_4_VSE", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_TextBlock_1_Run_5 {
            get {
                return ResourceManager.GetString("RegistrationWindow_TextBlock_1_Run_5", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_textBlock4 {
            get {
                return ResourceManager.GetString("RegistrationWindow_textBlock4", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_textBlock5_3Play {
            get {
                return ResourceManager.GetString("RegistrationWindow_textBlock5_3Play", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_textBlock5_TalkShow {
            get {
                return ResourceManager.GetString("RegistrationWindow_textBlock5_TalkShow", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_textBlock5_IxteZo {
            get {
                return ResourceManager.GetString("RegistrationWindow_textBlock5_IxteZo", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_textBlock5_VSE {
            get {
                return ResourceManager.GetString("RegistrationWindow_textBlock5_VSE", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Title {
            get {
                return ResourceManager.GetString("RegistrationWindow_Title", resourceCulture);
            }
        }
        
        public static string RegistrationWindow_Window_Label {
            get {
                return ResourceManager.GetString("RegistrationWindow_Window_Label", resourceCulture);
            }
        }
        
        public static string Rehearse {
            get {
                return ResourceManager.GetString("Rehearse", resourceCulture);
            }
        }
        
        public static string Release {
            get {
                return ResourceManager.GetString("Release", resourceCulture);
            }
        }
        
        public static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        public static string RemoteRecorders {
            get {
                return ResourceManager.GetString("RemoteRecorders", resourceCulture);
            }
        }
        
        public static string Remotestreammain {
            get {
                return ResourceManager.GetString("Remotestreammain", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveFromList {
            get {
                return ResourceManager.GetString("RemoveFromList", resourceCulture);
            }
        }
        
        public static string RemoveTransition {
            get {
                return ResourceManager.GetString("RemoveTransition", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string Rename_CM {
            get {
                return ResourceManager.GetString("Rename_CM", resourceCulture);
            }
        }
        
        public static string RenameFolder {
            get {
                return ResourceManager.GetString("RenameFolder", resourceCulture);
            }
        }
        
        public static string RenameInput {
            get {
                return ResourceManager.GetString("RenameInput", resourceCulture);
            }
        }
        
        public static string RenameSystem {
            get {
                return ResourceManager.GetString("RenameSystem", resourceCulture);
            }
        }
        
        public static string RenamingSession {
            get {
                return ResourceManager.GetString("RenamingSession", resourceCulture);
            }
        }
        
        public static string Rendertransformorigin {
            get {
                return ResourceManager.GetString("Rendertransformorigin", resourceCulture);
            }
        }
        
        public static string RenewLater {
            get {
                return ResourceManager.GetString("RenewLater", resourceCulture);
            }
        }
        
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        public static string Replay {
            get {
                return ResourceManager.GetString("Replay", resourceCulture);
            }
        }
        
        public static string RequestSupport {
            get {
                return ResourceManager.GetString("RequestSupport", resourceCulture);
            }
        }
        
        public static string Reserved {
            get {
                return ResourceManager.GetString("Reserved", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string Reset_Shortcut {
            get {
                return ResourceManager.GetString("Reset_Shortcut", resourceCulture);
            }
        }
        
        public static string ResetAdvancedColor {
            get {
                return ResourceManager.GetString("ResetAdvancedColor", resourceCulture);
            }
        }
        
        public static string ResetAll {
            get {
                return ResourceManager.GetString("ResetAll", resourceCulture);
            }
        }
        
        public static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", resourceCulture);
            }
        }
        
        public static string Resolution01 {
            get {
                return ResourceManager.GetString("Resolution01", resourceCulture);
            }
        }
        
        public static string Resolution02 {
            get {
                return ResourceManager.GetString("Resolution02", resourceCulture);
            }
        }
        
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        public static string Restart_Confirm_Message {
            get {
                return ResourceManager.GetString("Restart_Confirm_Message", resourceCulture);
            }
        }
        
        public static string RestartIxteZo {
            get {
                return ResourceManager.GetString("RestartIxteZo", resourceCulture);
            }
        }
        
        public static string RestartIxteZo01 {
            get {
                return ResourceManager.GetString("RestartIxteZo01", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string Restore_Affirm {
            get {
                return ResourceManager.GetString("Restore_Affirm", resourceCulture);
            }
        }
        
        public static string Restore_Message_ControlPanel {
            get {
                return ResourceManager.GetString("Restore_Message_ControlPanel", resourceCulture);
            }
        }
        
        public static string Restore_MessageP1 {
            get {
                return ResourceManager.GetString("Restore_MessageP1", resourceCulture);
            }
        }
        
        public static string Restore_MessageP2 {
            get {
                return ResourceManager.GetString("Restore_MessageP2", resourceCulture);
            }
        }
        
        public static string Restore_MessageReg1 {
            get {
                return ResourceManager.GetString("Restore_MessageReg1", resourceCulture);
            }
        }
        
        public static string RestoreBackupSessionEllipsis {
            get {
                return ResourceManager.GetString("RestoreBackupSessionEllipsis", resourceCulture);
            }
        }
        
        public static string RestoreDefaults {
            get {
                return ResourceManager.GetString("RestoreDefaults", resourceCulture);
            }
        }
        
        public static string RestoreNow {
            get {
                return ResourceManager.GetString("RestoreNow", resourceCulture);
            }
        }
        
        public static string RestoreSession {
            get {
                return ResourceManager.GetString("RestoreSession", resourceCulture);
            }
        }
        
        public static string RestoreSessionFailedPeriod {
            get {
                return ResourceManager.GetString("RestoreSessionFailedPeriod", resourceCulture);
            }
        }
        
        public static string RestreamPeriodio {
            get {
                return ResourceManager.GetString("RestreamPeriodio", resourceCulture);
            }
        }
        
        public static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        public static string ReturnAllCaps {
            get {
                return ResourceManager.GetString("ReturnAllCaps", resourceCulture);
            }
        }
        
        public static string ReturnMonitor {
            get {
                return ResourceManager.GetString("ReturnMonitor", resourceCulture);
            }
        }
        
        public static string Snapshot {
            get {
                return ResourceManager.GetString("Snapshot", resourceCulture);
            }
        }
    }
}
