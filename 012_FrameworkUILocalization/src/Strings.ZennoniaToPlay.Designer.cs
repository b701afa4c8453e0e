namespace Framework.UI.Localization {
    public partial class Strings {
        
        public static string ZennoniaTechincalSupport {
            get {
                return ResourceManager.GetString("ZennoniaTechincalSupport", resourceCulture);
            }
        }
        
        public static string ZennoniaTechnicalSupport {
            get {
                return ResourceManager.GetString("ZennoniaTechnicalSupport", resourceCulture);
            }
        }
        
        public static string ZennoNiaIxteZo {
            get {
                return ResourceManager.GetString("ZennoNiaIxteZo", resourceCulture);
            }
        }
        
        public static string ZennoniaVideoMixEngine {
            get {
                return ResourceManager.GetString("ZennoniaVideoMixEngine", resourceCulture);
            }
        }
        
        public static string ZennoNiaVirtualSetEditor {
            get {
                return ResourceManager.GetString("ZennoNiaVirtualSetEditor", resourceCulture);
            }
        }
        
        public static string ZennoniaVmcOneOut {
            get {
                return ResourceManager.GetString("ZennoniaVmcOneOut", resourceCulture);
            }
        }
        
        public static string NewTheCubeConnection {
            get {
                return ResourceManager.GetString("NewTheCubeConnection", resourceCulture);
            }
        }
        
        public static string NewTwitchTvConnection {
            get {
                return ResourceManager.GetString("NewTwitchTvConnection", resourceCulture);
            }
        }
        
        public static string NewUStreamConnection {
            get {
                return ResourceManager.GetString("NewUStreamConnection", resourceCulture);
            }
        }
        
        public static string NewWMPullConnection {
            get {
                return ResourceManager.GetString("NewWMPullConnection", resourceCulture);
            }
        }
        
        public static string NewWMPushConnection {
            get {
                return ResourceManager.GetString("NewWMPushConnection", resourceCulture);
            }
        }
        
        public static string NewWowzaConnection {
            get {
                return ResourceManager.GetString("NewWowzaConnection", resourceCulture);
            }
        }
        
        public static string NewWowzaEngConnection {
            get {
                return ResourceManager.GetString("NewWowzaEngConnection", resourceCulture);
            }
        }
        
        public static string NewYouTubeConnection {
            get {
                return ResourceManager.GetString("NewYouTubeConnection", resourceCulture);
            }
        }
        
        public static string NextTitle {
            get {
                return ResourceManager.GetString("NextTitle", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string No_Channels {
            get {
                return ResourceManager.GetString("No_Channels", resourceCulture);
            }
        }
        
        public static string No_Events {
            get {
                return ResourceManager.GetString("No_Events", resourceCulture);
            }
        }
        
        public static string No001 {
            get {
                return ResourceManager.GetString("No001", resourceCulture);
            }
        }
        
        public static string NoAvailableDrives {
            get {
                return ResourceManager.GetString("NoAvailableDrives", resourceCulture);
            }
        }
        
        public static string NoAvailableDrives01 {
            get {
                return ResourceManager.GetString("NoAvailableDrives01", resourceCulture);
            }
        }
        
        public static string NoDrivesToEject {
            get {
                return ResourceManager.GetString("NoDrivesToEject", resourceCulture);
            }
        }
        
        public static string NoEffect {
            get {
                return ResourceManager.GetString("NoEffect", resourceCulture);
            }
        }
        
        public static string NoEncoderOutput {
            get {
                return ResourceManager.GetString("NoEncoderOutput", resourceCulture);
            }
        }
        
        public static string NoGroup {
            get {
                return ResourceManager.GetString("NoGroup", resourceCulture);
            }
        }
        
        public static string NoGroupTagsFoundPeriodMustHaveAtLeastOnePeriodUsingDefaultsPeriod {
            get {
                return ResourceManager.GetString("NoGroupTagsFoundPeriodMustHaveAtLeastOnePeriodUsingDefaultsPeriod", resourceCulture);
            }
        }
        
        public static string NoiseGate {
            get {
                return ResourceManager.GetString("NoiseGate", resourceCulture);
            }
        }
        
        public static string NoLivetextProjectsInSession {
            get {
                return ResourceManager.GetString("NoLivetextProjectsInSession", resourceCulture);
            }
        }
        
        public static string NoMatchingRecordFormatsFoundPeriodUsingDefaultsPeriod {
            get {
                return ResourceManager.GetString("NoMatchingRecordFormatsFoundPeriodUsingDefaultsPeriod", resourceCulture);
            }
        }
        
        public static string NoMirroringClientsFound {
            get {
                return ResourceManager.GetString("NoMirroringClientsFound", resourceCulture);
            }
        }
        
        public static string NoMonitor {
            get {
                return ResourceManager.GetString("NoMonitor", resourceCulture);
            }
        }
        
        public static string NoMonitor001 {
            get {
                return ResourceManager.GetString("NoMonitor001", resourceCulture);
            }
        }
        
        public static string Non_Applicable {
            get {
                return ResourceManager.GetString("Non_Applicable", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoneDetected {
            get {
                return ResourceManager.GetString("NoneDetected", resourceCulture);
            }
        }
        
        public static string NoneOparenSystemClockCparen {
            get {
                return ResourceManager.GetString("NoneOparenSystemClockCparen", resourceCulture);
            }
        }
        
        public static string NoneSelected {
            get {
                return ResourceManager.GetString("NoneSelected", resourceCulture);
            }
        }
        
        public static string NoProjectLoadedPeriod {
            get {
                return ResourceManager.GetString("NoProjectLoadedPeriod", resourceCulture);
            }
        }
        
        public static string NoRecentItems {
            get {
                return ResourceManager.GetString("NoRecentItems", resourceCulture);
            }
        }
        
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        public static string NormalProfileCompatibilityMode {
            get {
                return ResourceManager.GetString("NormalProfileCompatibilityMode", resourceCulture);
            }
        }
        
        public static string NoSessionFileFoundInBackupArchivePeriod {
            get {
                return ResourceManager.GetString("NoSessionFileFoundInBackupArchivePeriod", resourceCulture);
            }
        }
        
        public static string NoSessions01 {
            get {
                return ResourceManager.GetString("NoSessions01", resourceCulture);
            }
        }
        
        public static string NoSpaceFoundOnDrive {
            get {
                return ResourceManager.GetString("NoSpaceFoundOnDrive", resourceCulture);
            }
        }
        
        public static string NoSpeededitProjectsInSession {
            get {
                return ResourceManager.GetString("NoSpeededitProjectsInSession", resourceCulture);
            }
        }
        
        public static string NoStarredMacros {
            get {
                return ResourceManager.GetString("NoStarredMacros", resourceCulture);
            }
        }
        
        public static string Not_Flash_Profile {
            get {
                return ResourceManager.GetString("Not_Flash_Profile", resourceCulture);
            }
        }
        
        public static string NotAllRecordersRunning {
            get {
                return ResourceManager.GetString("NotAllRecordersRunning", resourceCulture);
            }
        }
        
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceOnDriveToCompleteSessionArchiveOperationPeriod {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDriveToCompleteSessionArchiveOperationPeriod", resourceCulture);
            }
        }
        
        public static string NothingToStreamPleaseCheckYourSelectedStreamSettings {
            get {
                return ResourceManager.GetString("NothingToStreamPleaseCheckYourSelectedStreamSettings", resourceCulture);
            }
        }
        
        public static string NotificationDialog_Dialog_Alert1 {
            get {
                return ResourceManager.GetString("NotificationDialog_Dialog_Alert1", resourceCulture);
            }
        }
        
        public static string NotificationDialog_Dialog_Message {
            get {
                return ResourceManager.GetString("NotificationDialog_Dialog_Message", resourceCulture);
            }
        }
        
        public static string NotificationDialog_Dialog_Title {
            get {
                return ResourceManager.GetString("NotificationDialog_Dialog_Title", resourceCulture);
            }
        }
        
        public static string NotificationDialog_Do_Not_Show {
            get {
                return ResourceManager.GetString("NotificationDialog_Do_Not_Show", resourceCulture);
            }
        }
        
        public static string NotRegistered {
            get {
                return ResourceManager.GetString("NotRegistered", resourceCulture);
            }
        }
        
        public static string NoIxtezosFound {
            get {
                return ResourceManager.GetString("NoIxtezosFound", resourceCulture);
            }
        }
        
        public static string NovationLaunchpadConfig {
            get {
                return ResourceManager.GetString("NovationLaunchpadConfig", resourceCulture);
            }
        }
        
        public static string Num1 {
            get {
                return ResourceManager.GetString("Num1", resourceCulture);
            }
        }
        
        public static string Num10 {
            get {
                return ResourceManager.GetString("Num10", resourceCulture);
            }
        }
        
        public static string Num11 {
            get {
                return ResourceManager.GetString("Num11", resourceCulture);
            }
        }
        
        public static string Num12 {
            get {
                return ResourceManager.GetString("Num12", resourceCulture);
            }
        }
        
        public static string Num13 {
            get {
                return ResourceManager.GetString("Num13", resourceCulture);
            }
        }
        
        public static string Num14 {
            get {
                return ResourceManager.GetString("Num14", resourceCulture);
            }
        }
        
        public static string Num15 {
            get {
                return ResourceManager.GetString("Num15", resourceCulture);
            }
        }
        
        public static string Num16 {
            get {
                return ResourceManager.GetString("Num16", resourceCulture);
            }
        }
        
        public static string Num17 {
            get {
                return ResourceManager.GetString("Num17", resourceCulture);
            }
        }
        
        public static string Num18 {
            get {
                return ResourceManager.GetString("Num18", resourceCulture);
            }
        }
        
        public static string Num19 {
            get {
                return ResourceManager.GetString("Num19", resourceCulture);
            }
        }
        
        public static string Num2 {
            get {
                return ResourceManager.GetString("Num2", resourceCulture);
            }
        }
        
        public static string Num20 {
            get {
                return ResourceManager.GetString("Num20", resourceCulture);
            }
        }
        
        public static string Num21 {
            get {
                return ResourceManager.GetString("Num21", resourceCulture);
            }
        }
        
        public static string Num22 {
            get {
                return ResourceManager.GetString("Num22", resourceCulture);
            }
        }
        
        public static string Num23 {
            get {
                return ResourceManager.GetString("Num23", resourceCulture);
            }
        }
        
        public static string Num24 {
            get {
                return ResourceManager.GetString("Num24", resourceCulture);
            }
        }
        
        public static string Num25 {
            get {
                return ResourceManager.GetString("Num25", resourceCulture);
            }
        }
        
        public static string Num26 {
            get {
                return ResourceManager.GetString("Num26", resourceCulture);
            }
        }
        
        public static string Num27 {
            get {
                return ResourceManager.GetString("Num27", resourceCulture);
            }
        }
        
        public static string Num28 {
            get {
                return ResourceManager.GetString("Num28", resourceCulture);
            }
        }
        
        public static string Num29 {
            get {
                return ResourceManager.GetString("Num29", resourceCulture);
            }
        }
        
        public static string Num3 {
            get {
                return ResourceManager.GetString("Num3", resourceCulture);
            }
        }
        
        public static string Num30 {
            get {
                return ResourceManager.GetString("Num30", resourceCulture);
            }
        }
        
        public static string Num31 {
            get {
                return ResourceManager.GetString("Num31", resourceCulture);
            }
        }
        
        public static string Num32 {
            get {
                return ResourceManager.GetString("Num32", resourceCulture);
            }
        }
        
        public static string Num33 {
            get {
                return ResourceManager.GetString("Num33", resourceCulture);
            }
        }
        
        public static string Num34 {
            get {
                return ResourceManager.GetString("Num34", resourceCulture);
            }
        }
        
        public static string Num35 {
            get {
                return ResourceManager.GetString("Num35", resourceCulture);
            }
        }
        
        public static string Num36 {
            get {
                return ResourceManager.GetString("Num36", resourceCulture);
            }
        }
        
        public static string Num37 {
            get {
                return ResourceManager.GetString("Num37", resourceCulture);
            }
        }
        
        public static string Num38 {
            get {
                return ResourceManager.GetString("Num38", resourceCulture);
            }
        }
        
        public static string Num39 {
            get {
                return ResourceManager.GetString("Num39", resourceCulture);
            }
        }
        
        public static string Num4 {
            get {
                return ResourceManager.GetString("Num4", resourceCulture);
            }
        }
        
        public static string Num40 {
            get {
                return ResourceManager.GetString("Num40", resourceCulture);
            }
        }
        
        public static string Num41 {
            get {
                return ResourceManager.GetString("Num41", resourceCulture);
            }
        }
        
        public static string Num42 {
            get {
                return ResourceManager.GetString("Num42", resourceCulture);
            }
        }
        
        public static string Num43 {
            get {
                return ResourceManager.GetString("Num43", resourceCulture);
            }
        }
        
        public static string Num44 {
            get {
                return ResourceManager.GetString("Num44", resourceCulture);
            }
        }
        
        public static string Num5 {
            get {
                return ResourceManager.GetString("Num5", resourceCulture);
            }
        }
        
        public static string Num6 {
            get {
                return ResourceManager.GetString("Num6", resourceCulture);
            }
        }
        
        public static string Num7 {
            get {
                return ResourceManager.GetString("Num7", resourceCulture);
            }
        }
        
        public static string Num8 {
            get {
                return ResourceManager.GetString("Num8", resourceCulture);
            }
        }
        
        public static string Num9 {
            get {
                return ResourceManager.GetString("Num9", resourceCulture);
            }
        }
        
        public static string ODBCDriver {
            get {
                return ResourceManager.GetString("ODBCDriver", resourceCulture);
            }
        }
        
        public static string OesAllCaps {
            get {
                return ResourceManager.GetString("OesAllCaps", resourceCulture);
            }
        }
        
        public static string Offset {
            get {
                return ResourceManager.GetString("Offset", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OkAllCaps {
            get {
                return ResourceManager.GetString("OkAllCaps", resourceCulture);
            }
        }
        
        public static string OKDialog_Dialog_Message {
            get {
                return ResourceManager.GetString("OKDialog_Dialog_Message", resourceCulture);
            }
        }
        
        public static string OnAllCaps {
            get {
                return ResourceManager.GetString("OnAllCaps", resourceCulture);
            }
        }
        
        public static string OneAscii48Seconds {
            get {
                return ResourceManager.GetString("OneAscii48Seconds", resourceCulture);
            }
        }
        
        public static string OneButtonMarking {
            get {
                return ResourceManager.GetString("OneButtonMarking", resourceCulture);
            }
        }
        
        public static string OneKhzToneLevel {
            get {
                return ResourceManager.GetString("OneKhzToneLevel", resourceCulture);
            }
        }
        
        public static string OneMinute {
            get {
                return ResourceManager.GetString("OneMinute", resourceCulture);
            }
        }
        
        public static string OneOrMoreSocialMediaPluginsHaveNotCompletedAuthenticationPeriodThereMayBeAProblemWithYourNetworkConnectionOrYourSocialMediaConfigurationPeriodYouMayBeUnableToUseSomeSocialMediaFeaturesPeriodDoYouWantToContinueAndStartThisSessionQmark {
            get {
                return ResourceManager.GetString("OneOrMoreSocialMediaPluginsHaveNotCompletedAuthenticationPeriodThereMayBeAProblemWithYourNetworkConnectionOrYourSocialMediaConfigurationPeriodYouMayBeUnableToUseSomeSocialMediaFeaturesPeriodDoYouWantToContinueAndStartThisSessionQmark", resourceCulture);
            }
        }
        
        public static string OneSecond {
            get {
                return ResourceManager.GetString("OneSecond", resourceCulture);
            }
        }
        
        public static string OnlineHelp {
            get {
                return ResourceManager.GetString("OnlineHelp", resourceCulture);
            }
        }
        
        public static string OnPgm {
            get {
                return ResourceManager.GetString("OnPgm", resourceCulture);
            }
        }
        
        public static string Onyxbutton {
            get {
                return ResourceManager.GetString("Onyxbutton", resourceCulture);
            }
        }
        
        public static string Onyxtogglebutton {
            get {
                return ResourceManager.GetString("Onyxtogglebutton", resourceCulture);
            }
        }
        
        public static string Opacity {
            get {
                return ResourceManager.GetString("Opacity", resourceCulture);
            }
        }
        
        public static string OparenfoundOnYourRegistrationCardAndAlsoOnYourZennoNiaProductCaseCparen {
            get {
                return ResourceManager.GetString("OparenfoundOnYourRegistrationCardAndAlsoOnYourZennoNiaProductCaseCparen", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenBrowser {
            get {
                return ResourceManager.GetString("OpenBrowser", resourceCulture);
            }
        }
        
        public static string Openellipsis {
            get {
                return ResourceManager.GetString("Openellipsis", resourceCulture);
            }
        }
        
        public static string OpenFile {
            get {
                return ResourceManager.GetString("OpenFile", resourceCulture);
            }
        }
        
        public static string OpenProject {
            get {
                return ResourceManager.GetString("OpenProject", resourceCulture);
            }
        }
        
        public static string OpenRecent {
            get {
                return ResourceManager.GetString("OpenRecent", resourceCulture);
            }
        }
        
        public static string OperationCouldNotBeCompletedPeriodOutOfDiskSpacePeriod {
            get {
                return ResourceManager.GetString("OperationCouldNotBeCompletedPeriodOutOfDiskSpacePeriod", resourceCulture);
            }
        }
        
        public static string OptionsConfigureKeyboardShortcuts {
            get {
                return ResourceManager.GetString("OptionsConfigureKeyboardShortcuts", resourceCulture);
            }
        }
        
        public static string OptionsDisableAllHotspots {
            get {
                return ResourceManager.GetString("OptionsDisableAllHotspots", resourceCulture);
            }
        }
        
        public static string OptionsDisableNonOutputHotspots {
            get {
                return ResourceManager.GetString("OptionsDisableNonOutputHotspots", resourceCulture);
            }
        }
        
        public static string OptionsEnableMeAutoplayOut {
            get {
                return ResourceManager.GetString("OptionsEnableMeAutoplayOut", resourceCulture);
            }
        }
        
        public static string OptionsHotspotsMenu {
            get {
                return ResourceManager.GetString("OptionsHotspotsMenu", resourceCulture);
            }
        }
        
        public static string OptionsLockMouseToPrimaryMonitor {
            get {
                return ResourceManager.GetString("OptionsLockMouseToPrimaryMonitor", resourceCulture);
            }
        }
        
        public static string OptionsMenu {
            get {
                return ResourceManager.GetString("OptionsMenu", resourceCulture);
            }
        }
        
        public static string OptionsMirrorControl {
            get {
                return ResourceManager.GetString("OptionsMirrorControl", resourceCulture);
            }
        }
        
        public static string OptionsPairCS {
            get {
                return ResourceManager.GetString("OptionsPairCS", resourceCulture);
            }
        }
        
        public static string OptionsSystemsMenu {
            get {
                return ResourceManager.GetString("OptionsSystemsMenu", resourceCulture);
            }
        }
        
        public static string OptionsTabsFollow {
            get {
                return ResourceManager.GetString("OptionsTabsFollow", resourceCulture);
            }
        }
        
        public static string OptionsTabsFollowAllDelegates {
            get {
                return ResourceManager.GetString("OptionsTabsFollowAllDelegates", resourceCulture);
            }
        }
        
        public static string OptionsTabsFollowPreview {
            get {
                return ResourceManager.GetString("OptionsTabsFollowPreview", resourceCulture);
            }
        }
        
        public static string OptionsTabsFollowVirtualInputs {
            get {
                return ResourceManager.GetString("OptionsTabsFollowVirtualInputs", resourceCulture);
            }
        }
        
        public static string Orange {
            get {
                return ResourceManager.GetString("Orange", resourceCulture);
            }
        }
        
        public static string OrangeAllCaps {
            get {
                return ResourceManager.GetString("OrangeAllCaps", resourceCulture);
            }
        }
        
        public static string OrClickRegisterLaterToOperatInUnregisteredOparenwatermarkedCparenModePeriod {
            get {
                return ResourceManager.GetString("OrClickRegisterLaterToOperatInUnregisteredOparenwatermarkedCparenModePeriod", resourceCulture);
            }
        }
        
        public static string Original {
            get {
                return ResourceManager.GetString("Original", resourceCulture);
            }
        }
        
        public static string orYouMaySeeItAt {
            get {
                return ResourceManager.GetString("orYouMaySeeItAt", resourceCulture);
            }
        }
        
        public static string Out {
            get {
                return ResourceManager.GetString("Out", resourceCulture);
            }
        }
        
        public static string OutAllCaps {
            get {
                return ResourceManager.GetString("OutAllCaps", resourceCulture);
            }
        }
        
        public static string Outdoor {
            get {
                return ResourceManager.GetString("Outdoor", resourceCulture);
            }
        }
        
        public static string OutEightAllCaps {
            get {
                return ResourceManager.GetString("OutEightAllCaps", resourceCulture);
            }
        }
        
        public static string OutFiveAllCaps {
            get {
                return ResourceManager.GetString("OutFiveAllCaps", resourceCulture);
            }
        }
        
        public static string OutFourAllCaps {
            get {
                return ResourceManager.GetString("OutFourAllCaps", resourceCulture);
            }
        }
        
        public static string OutGroup1AllCaps {
            get {
                return ResourceManager.GetString("OutGroup1AllCaps", resourceCulture);
            }
        }
        
        public static string OutGroup2AllCaps {
            get {
                return ResourceManager.GetString("OutGroup2AllCaps", resourceCulture);
            }
        }
        
        public static string OutOneAllCaps {
            get {
                return ResourceManager.GetString("OutOneAllCaps", resourceCulture);
            }
        }
        
        public static string OutPoint {
            get {
                return ResourceManager.GetString("OutPoint", resourceCulture);
            }
        }
        
        public static string OutPointPadding {
            get {
                return ResourceManager.GetString("OutPointPadding", resourceCulture);
            }
        }
        
        public static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        public static string Output_Tab {
            get {
                return ResourceManager.GetString("Output_Tab", resourceCulture);
            }
        }
        
        public static string Output1 {
            get {
                return ResourceManager.GetString("Output1", resourceCulture);
            }
        }
        
        public static string Output2 {
            get {
                return ResourceManager.GetString("Output2", resourceCulture);
            }
        }
        
        public static string OutputA {
            get {
                return ResourceManager.GetString("OutputA", resourceCulture);
            }
        }
        
        public static string OutputAlphaMatte {
            get {
                return ResourceManager.GetString("OutputAlphaMatte", resourceCulture);
            }
        }
        
        public static string OutputASlashBSlashDisplays {
            get {
                return ResourceManager.GetString("OutputASlashBSlashDisplays", resourceCulture);
            }
        }
        
        public static string OutputB {
            get {
                return ResourceManager.GetString("OutputB", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Alpha_FormatString {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Alpha_FormatString", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_AlphaMatte {
            get {
                return ResourceManager.GetString("OutputConfigPanel_AlphaMatte", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Cameras {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Cameras", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Follow1 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Follow1", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Follow2 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Follow2", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Follow3 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Follow3", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Follow4 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Follow4", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_FollowHDMI {
            get {
                return ResourceManager.GetString("OutputConfigPanel_FollowHDMI", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_FrameBuffers {
            get {
                return ResourceManager.GetString("OutputConfigPanel_FrameBuffers", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_ME_Preview {
            get {
                return ResourceManager.GetString("OutputConfigPanel_ME_Preview", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_ME_Program {
            get {
                return ResourceManager.GetString("OutputConfigPanel_ME_Program", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_MediaPlayers {
            get {
                return ResourceManager.GetString("OutputConfigPanel_MediaPlayers", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_MixEffects {
            get {
                return ResourceManager.GetString("OutputConfigPanel_MixEffects", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Network {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Network", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_Network_DeInterlace {
            get {
                return ResourceManager.GetString("OutputConfigPanel_Network_DeInterlace", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_ProgramClean {
            get {
                return ResourceManager.GetString("OutputConfigPanel_ProgramClean", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_SDI_Follow1 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_SDI_Follow1", resourceCulture);
            }
        }
        
        public static string OutputConfigPanel_SDI_Follow2 {
            get {
                return ResourceManager.GetString("OutputConfigPanel_SDI_Follow2", resourceCulture);
            }
        }
        
        public static string OutputConfiguration {
            get {
                return ResourceManager.GetString("OutputConfiguration", resourceCulture);
            }
        }
        
        public static string OutputFormat {
            get {
                return ResourceManager.GetString("OutputFormat", resourceCulture);
            }
        }
        
        public static string OutputGroups {
            get {
                return ResourceManager.GetString("OutputGroups", resourceCulture);
            }
        }
        
        public static string OutputMemo {
            get {
                return ResourceManager.GetString("OutputMemo", resourceCulture);
            }
        }
        
        public static string OutputResolution {
            get {
                return ResourceManager.GetString("OutputResolution", resourceCulture);
            }
        }
        
        public static string Outputs {
            get {
                return ResourceManager.GetString("Outputs", resourceCulture);
            }
        }
        
        public static string Outputtorecord {
            get {
                return ResourceManager.GetString("Outputtorecord", resourceCulture);
            }
        }
        
        public static string OutSevenAllCaps {
            get {
                return ResourceManager.GetString("OutSevenAllCaps", resourceCulture);
            }
        }
        
        public static string OutSixAllCaps {
            get {
                return ResourceManager.GetString("OutSixAllCaps", resourceCulture);
            }
        }
        
        public static string OutThreeAllCaps {
            get {
                return ResourceManager.GetString("OutThreeAllCaps", resourceCulture);
            }
        }
        
        public static string OutTwoAllCaps {
            get {
                return ResourceManager.GetString("OutTwoAllCaps", resourceCulture);
            }
        }
        
        public static string Overlay {
            get {
                return ResourceManager.GetString("Overlay", resourceCulture);
            }
        }
        
        public static string OverlayAnimation {
            get {
                return ResourceManager.GetString("OverlayAnimation", resourceCulture);
            }
        }
        
        public static string OverlayAudio {
            get {
                return ResourceManager.GetString("OverlayAudio", resourceCulture);
            }
        }
        
        public static string OverlayEffects {
            get {
                return ResourceManager.GetString("OverlayEffects", resourceCulture);
            }
        }
        
        public static string Overlays {
            get {
                return ResourceManager.GetString("Overlays", resourceCulture);
            }
        }
        
        public static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", resourceCulture);
            }
        }
        
        public static string P3200K {
            get {
                return ResourceManager.GetString("P3200K", resourceCulture);
            }
        }
        
        public static string P5600K {
            get {
                return ResourceManager.GetString("P5600K", resourceCulture);
            }
        }
        
        public static string Padding {
            get {
                return ResourceManager.GetString("Padding", resourceCulture);
            }
        }
        
        public static string PageName {
            get {
                return ResourceManager.GetString("PageName", resourceCulture);
            }
        }
        
        public static string PageOne {
            get {
                return ResourceManager.GetString("PageOne", resourceCulture);
            }
        }
        
        public static string PageUrl {
            get {
                return ResourceManager.GetString("PageUrl", resourceCulture);
            }
        }
        
        public static string Pan {
            get {
                return ResourceManager.GetString("Pan", resourceCulture);
            }
        }
        
        public static string LorvolinCameraConfiguration {
            get {
                return ResourceManager.GetString("LorvolinCameraConfiguration", resourceCulture);
            }
        }
        
        public static string PanSlashTilt {
            get {
                return ResourceManager.GetString("PanSlashTilt", resourceCulture);
            }
        }
        
        public static string Parallax {
            get {
                return ResourceManager.GetString("Parallax", resourceCulture);
            }
        }
        
        public static string Parity {
            get {
                return ResourceManager.GetString("Parity", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PasswordColon {
            get {
                return ResourceManager.GetString("PasswordColon", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string PasteCopyrightSymbolAscii169 {
            get {
                return ResourceManager.GetString("PasteCopyrightSymbolAscii169", resourceCulture);
            }
        }
        
        public static string PasteRegisteredTrademarkSymbolAscii174 {
            get {
                return ResourceManager.GetString("PasteRegisteredTrademarkSymbolAscii174", resourceCulture);
            }
        }
        
        public static string PasteTrademarkSymbolAscii8482 {
            get {
                return ResourceManager.GetString("PasteTrademarkSymbolAscii8482", resourceCulture);
            }
        }
        
        public static string PathAllCaps {
            get {
                return ResourceManager.GetString("PathAllCaps", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string PAWB_A {
            get {
                return ResourceManager.GetString("PAWB_A", resourceCulture);
            }
        }
        
        public static string PAWB_B {
            get {
                return ResourceManager.GetString("PAWB_B", resourceCulture);
            }
        }
        
        public static string PeriodTheResolutionMinimumHeightIs {
            get {
                return ResourceManager.GetString("PeriodTheResolutionMinimumHeightIs", resourceCulture);
            }
        }
        
        public static string PeriodThisMayAffectVideoPerformancePeriod {
            get {
                return ResourceManager.GetString("PeriodThisMayAffectVideoPerformancePeriod", resourceCulture);
            }
        }
        
        public static string PgmAllCaps {
            get {
                return ResourceManager.GetString("PgmAllCaps", resourceCulture);
            }
        }
        
        public static string PgmRow {
            get {
                return ResourceManager.GetString("PgmRow", resourceCulture);
            }
        }
        
        public static string Phase {
            get {
                return ResourceManager.GetString("Phase", resourceCulture);
            }
        }
        
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        public static string PickColor {
            get {
                return ResourceManager.GetString("PickColor", resourceCulture);
            }
        }
        
        public static string PictureInPicture {
            get {
                return ResourceManager.GetString("PictureInPicture", resourceCulture);
            }
        }
        
        public static string PingPong {
            get {
                return ResourceManager.GetString("PingPong", resourceCulture);
            }
        }
        
        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
    }
}
