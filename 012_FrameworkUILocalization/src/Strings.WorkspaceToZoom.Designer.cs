namespace Framework.UI.Localization {
    public partial class Strings {

        public static string WorkspaceThreePlus4x6 {
            get {
                return ResourceManager.GetString("WorkspaceThreePlus4x6", resourceCulture);
            }
        }
        
        public static string WorkspaceThreex4PlusPrevCommaPgm {
            get {
                return ResourceManager.GetString("WorkspaceThreex4PlusPrevCommaPgm", resourceCulture);
            }
        }
        
        public static string WouldYouLikeToContinueQmark {
            get {
                return ResourceManager.GetString("WouldYouLikeToContinueQmark", resourceCulture);
            }
        }
        
        public static string WouldYouLikeToSaveChanges {
            get {
                return ResourceManager.GetString("WouldYouLikeToSaveChanges", resourceCulture);
            }
        }
        
        public static string WouldYouLikeToSaveChangesQmark {
            get {
                return ResourceManager.GetString("WouldYouLikeToSaveChangesQmark", resourceCulture);
            }
        }
        
        public static string WowzaStreamingEngineManager {
            get {
                return ResourceManager.GetString("WowzaStreamingEngineManager", resourceCulture);
            }
        }
        
        public static string WpfNdiSendExample {
            get {
                return ResourceManager.GetString("WpfNdiSendExample", resourceCulture);
            }
        }
        
        public static string WpfTestWindow {
            get {
                return ResourceManager.GetString("WpfTestWindow", resourceCulture);
            }
        }
        
        public static string WritingFile {
            get {
                return ResourceManager.GetString("WritingFile", resourceCulture);
            }
        }
        
        public static string X {
            get {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }
        
        public static string X02 {
            get {
                return ResourceManager.GetString("X02", resourceCulture);
            }
        }
        
        public static string XD_ControlPanel_Exit_Message {
            get {
                return ResourceManager.GetString("XD_ControlPanel_Exit_Message", resourceCulture);
            }
        }
        
        public static string XDControlPanel {
            get {
                return ResourceManager.GetString("XDControlPanel", resourceCulture);
            }
        }
        
        public static string XDControlPanel_EjectFailed1 {
            get {
                return ResourceManager.GetString("XDControlPanel_EjectFailed1", resourceCulture);
            }
        }
        
        public static string XDControlPanel_EjectSuccess1 {
            get {
                return ResourceManager.GetString("XDControlPanel_EjectSuccess1", resourceCulture);
            }
        }
        
        public static string XDControlPanel_NTSC_Standard_Checkbox {
            get {
                return ResourceManager.GetString("XDControlPanel_NTSC_Standard_Checkbox", resourceCulture);
            }
        }
        
        public static string XDControlPanel_NTSCJ_Standard_Checkbox {
            get {
                return ResourceManager.GetString("XDControlPanel_NTSCJ_Standard_Checkbox", resourceCulture);
            }
        }
        
        public static string XDControlPanel_PAL_Standard_Checkbox {
            get {
                return ResourceManager.GetString("XDControlPanel_PAL_Standard_Checkbox", resourceCulture);
            }
        }
        
        public static string XDControlPanel_TextBlock_16 {
            get {
                return ResourceManager.GetString("XDControlPanel_TextBlock_16", resourceCulture);
            }
        }
        
        public static string Yellow {
            get {
                return ResourceManager.GetString("Yellow", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouAreAttempingToDownloadAnInstallerThatIsNotFlashMediaLiveEncoder3Period2Period {
            get {
                return ResourceManager.GetString("YouAreAttempingToDownloadAnInstallerThatIsNotFlashMediaLiveEncoder3Period2Period", resourceCulture);
            }
        }
        
        public static string YouCannotUndoThisOperationPeriod {
            get {
                return ResourceManager.GetString("YouCannotUndoThisOperationPeriod", resourceCulture);
            }
        }
        
        public static string YouMayClickRenewLaterToContinueInUnDashregisteredOparenwatermarkedCparenModePeriod {
            get {
                return ResourceManager.GetString("YouMayClickRenewLaterToContinueInUnDashregisteredOparenwatermarkedCparenModePeriod", resourceCulture);
            }
        }
        
        public static string YouMayClickRenewLaterToContinueInUnDashregisteredOparenwatermarkedCparenModePeriodViewReversionNotesToReviewTheDetailsOfRestoringStandardTheSystemSquotesFeaturesPeriod {
            get {
                return ResourceManager.GetString("YouMayClickRenewLaterToContinueInUnDashregisteredOparenwatermarkedCparenModePeriodV" +
                        "iewReversionNotesToReviewTheDetailsOfRestoringStandardTheSystemSquotesFeaturesPe" +
                        "riod", resourceCulture);
            }
        }
        
        public static string YouMustSelectAnOverlaySequencePeriod {
            get {
                return ResourceManager.GetString("YouMustSelectAnOverlaySequencePeriod", resourceCulture);
            }
        }
        
        public static string YouMustSelectAWarpSequencePeriod {
            get {
                return ResourceManager.GetString("YouMustSelectAWarpSequencePeriod", resourceCulture);
            }
        }
        
        public static string YourComputerConfigurationIsNotConfiguredCorrectlyPeriod {
            get {
                return ResourceManager.GetString("YourComputerConfigurationIsNotConfiguredCorrectlyPeriod", resourceCulture);
            }
        }
        
        public static string YourHardwareDoesNotSeemToBeFunctioningProperlyPeriodPleaseContactZennoNiaTechnicalSupportPeriod {
            get {
                return ResourceManager.GetString("YourHardwareDoesNotSeemToBeFunctioningProperlyPeriodPleaseContactZennoNiaTechnicalSup" +
                        "portPeriod", resourceCulture);
            }
        }
        
        public static string YourInformation {
            get {
                return ResourceManager.GetString("YourInformation", resourceCulture);
            }
        }
        
        public static string YourProductIsNotRegisteredCommaThisFeatureIsDisabledPeriod {
            get {
                return ResourceManager.GetString("YourProductIsNotRegisteredCommaThisFeatureIsDisabledPeriod", resourceCulture);
            }
        }
        
        public static string YourScreensResolutionIsTooHighPeriodTheResolutionMaximumIs {
            get {
                return ResourceManager.GetString("YourScreensResolutionIsTooHighPeriodTheResolutionMaximumIs", resourceCulture);
            }
        }
        
        public static string YourScreensResolutionIsTooHighPeriodTheResolutionMaximumIs1920x1200PeriodThisMayAffectVideoPerformancePeriod {
            get {
                return ResourceManager.GetString("YourScreensResolutionIsTooHighPeriodTheResolutionMaximumIs1920x1200PeriodThisMayAffe" +
                        "ctVideoPerformancePeriod", resourceCulture);
            }
        }
        
        public static string YourScreensResolutionIsTooLowPeriodTheResolutionMinimumWidthIs {
            get {
                return ResourceManager.GetString("YourScreensResolutionIsTooLowPeriodTheResolutionMinimumWidthIs", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Animals {
            get {
                return ResourceManager.GetString("YouTube_Category_Animals", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Autos {
            get {
                return ResourceManager.GetString("YouTube_Category_Autos", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Comedy {
            get {
                return ResourceManager.GetString("YouTube_Category_Comedy", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Education {
            get {
                return ResourceManager.GetString("YouTube_Category_Education", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Entertainment {
            get {
                return ResourceManager.GetString("YouTube_Category_Entertainment", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Film {
            get {
                return ResourceManager.GetString("YouTube_Category_Film", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Games {
            get {
                return ResourceManager.GetString("YouTube_Category_Games", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Howto {
            get {
                return ResourceManager.GetString("YouTube_Category_Howto", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Music {
            get {
                return ResourceManager.GetString("YouTube_Category_Music", resourceCulture);
            }
        }
        
        public static string YouTube_Category_News {
            get {
                return ResourceManager.GetString("YouTube_Category_News", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Nonprofit {
            get {
                return ResourceManager.GetString("YouTube_Category_Nonprofit", resourceCulture);
            }
        }
        
        public static string YouTube_Category_People {
            get {
                return ResourceManager.GetString("YouTube_Category_People", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Sports {
            get {
                return ResourceManager.GetString("YouTube_Category_Sports", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Tech {
            get {
                return ResourceManager.GetString("YouTube_Category_Tech", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Travel {
            get {
                return ResourceManager.GetString("YouTube_Category_Travel", resourceCulture);
            }
        }
        
        public static string YouTube_Category_Videoblog {
            get {
                return ResourceManager.GetString("YouTube_Category_Videoblog", resourceCulture);
            }
        }
        
        public static string YouTube_Privacy_Private {
            get {
                return ResourceManager.GetString("YouTube_Privacy_Private", resourceCulture);
            }
        }
        
        public static string YouTube_Privacy_Public {
            get {
                return ResourceManager.GetString("YouTube_Privacy_Public", resourceCulture);
            }
        }
        
        public static string YouTube_Privacy_Unlisted {
            get {
                return ResourceManager.GetString("YouTube_Privacy_Unlisted", resourceCulture);
            }
        }
        
        public static string ZipDialog_Dialog_Text {
            get {
                return ResourceManager.GetString("ZipDialog_Dialog_Text", resourceCulture);
            }
        }
        
        public static string ZipDialog_Title {
            get {
                return ResourceManager.GetString("ZipDialog_Title", resourceCulture);
            }
        }
        
        public static string ZipDialog_Window_Label {
            get {
                return ResourceManager.GetString("ZipDialog_Window_Label", resourceCulture);
            }
        }
        
        public static string ZipItEmark {
            get {
                return ResourceManager.GetString("ZipItEmark", resourceCulture);
            }
        }
        
        public static string ZippingEllipsis {
            get {
                return ResourceManager.GetString("ZippingEllipsis", resourceCulture);
            }
        }
        
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        public static string ZoomAllCaps {
            get {
                return ResourceManager.GetString("ZoomAllCaps", resourceCulture);
            }
        }
    }
}
