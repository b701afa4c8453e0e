/*
 * Exposes user-interface text as static string properties, each of which fetches one entry from
 * the class's shared ResourceManager by a fixed key, using the resourceCulture field as read at
 * that moment. Strings is a partial class, so these getters join the rest of the same type at
 * compile time and share its ResourceManager and resourceCulture members. No getter caches its
 * result: every read makes a new GetString call, so a change to resourceCulture shows up on the
 * next read of any property. Callers read a value as, for example, Strings.LoadFailed, without
 * creating an instance.
 */
namespace Framework.UI.Localization {
    public partial class Strings {
        
        /// <summary>
        /// Each getter passes a key literal spelled exactly like its property name. ResourceManager
        /// compares keys case-sensitively unless its IgnoreCase flag is set, so the literal has to
        /// keep this exact spelling and casing. The key is checked only at run time, so a typo
        /// still compiles and shows up only as a failed lookup.
        /// </summary>
        public static string LBUtilities_RegisterProduct {
            get {
                // GetString returns null rather than throwing when the resource sets it searches
                // hold no entry for the key, so callers of any property here can receive null if
                // an entry is absent from the table.
                return ResourceManager.GetString("LBUtilities_RegisterProduct", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter hands resourceCulture straight to GetString. When that field is null, the
        /// library uses the current thread's UI culture instead, so the text shown then follows
        /// whatever culture the running thread has at the moment of the call.
        /// </summary>
        public static string LBUtilities_Restore {
            get {
                return ResourceManager.GetString("LBUtilities_Restore", resourceCulture);
            }
        }
        
        /// <summary>
        /// When the chosen culture has no entry for a key, the lookup moves through parent cultures
        /// down to the neutral resources. A translation that lacks this key therefore shows the
        /// neutral text rather than an empty string.
        /// </summary>
        public static string LBUtilities_UpdateProduct {
            get {
                return ResourceManager.GetString("LBUtilities_UpdateProduct", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key such as LC11 says nothing about its text in code; the value shown is
        /// whatever the resource table holds under exactly that key, and the literal must not be
        /// reformatted.
        /// </summary>
        public static string LC11 {
            get {
                return ResourceManager.GetString("LC11", resourceCulture);
            }
        }
        
        /// <summary>
        /// Left and LeftOnDiskColon are separate entries. The colon in the second is part of its
        /// stored text, not something code appends to Left, so each translation sets its own
        /// punctuation for the labelled form.
        /// </summary>
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Colon suffix marks a key whose stored text carries its own trailing punctuation; a
        /// caller should not add a colon of its own to this value or the label would show two.
        /// </summary>
        public static string LeftOnDiskColon {
            get {
                return ResourceManager.GetString("LeftOnDiskColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single-word keys like this one share the same getter pattern; renaming the property
        /// without changing the literal, or the reverse, leaves the two out of step with no
        /// compiler warning.
        /// </summary>
        public static string Legacy {
            get {
                return ResourceManager.GetString("Legacy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Entries in this class run in case-insensitive alphabetical order of their keys, so a new
        /// accessor for a key in this range is found by sorting its name among these neighbours.
        /// </summary>
        public static string LensFlares {
            get {
                return ResourceManager.GetString("LensFlares", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter holds no fallback text of its own: if neither the requested culture nor the
        /// neutral resources define the key, the value returned to the caller is null.
        /// </summary>
        public static string Less {
            get {
                return ResourceManager.GetString("Less", resourceCulture);
            }
        }
        
        /// <summary>
        /// Level and the entry after it are distinct keys even though one name begins with the
        /// other; GetString matches whole keys, never prefixes.
        /// </summary>
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps its internal capitals as written; since matching is case-sensitive,
        /// changing any letter's case in the literal would make the lookup miss.
        /// </summary>
        public static string LeveldBFS {
            get {
                return ResourceManager.GetString("LeveldBFS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Longer or legal text is fetched the same way as a one-word label; the getter does not
        /// trim, split or format the stored string in any way.
        /// </summary>
        public static string LicenseAgreement {
            get {
                return ResourceManager.GetString("LicenseAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Period suffix marks a key whose stored sentence already ends with its full stop, so
        /// callers should use the text as it is rather than add punctuation.
        /// </summary>
        public static string LicenseFileNotFoundPeriod {
            get {
                return ResourceManager.GetString("LicenseFileNotFoundPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every property here is read-only and static; there is no setter, so changing the
        /// displayed text means editing the resource table, not this class.
        /// </summary>
        public static string LimitToRegion {
            get {
                return ResourceManager.GetString("LimitToRegion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Line and LineQuad are separate entries looked up independently; nothing in code derives
        /// one from the other.
        /// </summary>
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string LineQuad {
            get {
                return ResourceManager.GetString("LineQuad", resourceCulture);
            }
        }
        
        /// <summary>
        /// Link, LinkedIn… and LinkToDashboard sort case-insensitively as linke before linkt, which
        /// is why the long key sits between the two short ones.
        /// </summary>
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and the key passed below must agree character for character; the
        /// getter does nothing to check this, so any divergence surfaces only as a null result at
        /// run time.
        /// </summary>
        public static string LinkedInRefersToMediaHostedExternallyPeriodSelectAQualifiedPublishPresetBelowToContinuePeriod {
            get {
                // The key is split across two literals joined with +. Both parts are constants, so
                // C# folds them into one string at compile time and GetString receives the full
                // key ending in ContinuePeriod; the join adds no space or other character.
                return ResourceManager.GetString("LinkedInRefersToMediaHostedExternallyPeriodSelectAQualifiedPublishPresetBelowToContinue" +
                        "Period", resourceCulture);
            }
        }
        
        /// <summary>
        /// LinkToDashboard follows the long split key in sort order; the split literal above has no
        /// effect on ordering or on lookup.
        /// </summary>
        public static string LinkToDashboard {
            get {
                return ResourceManager.GetString("LinkToDashboard", resourceCulture);
            }
        }
        
        /// <summary>
        /// AllCaps keys are stored as separate entries rather than produced by calling ToUpper on
        /// the plain text, so each language sets its own capitalised form and upper-casing rules
        /// that differ by culture stay in the translation.
        /// </summary>
        public static string ListAllCaps {
            get {
                return ResourceManager.GetString("ListAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys that mirror control names are ordinary entries; the getter does not inspect or link
        /// to any control, it only returns the stored text.
        /// </summary>
        public static string ListBoxItem {
            get {
                return ResourceManager.GetString("ListBoxItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// Listen, Listening and ListenOnly are three unrelated lookups; the getter never builds
        /// one from another by adding endings in code.
        /// </summary>
        public static string Listen {
            get {
                return ResourceManager.GetString("Listen", resourceCulture);
            }
        }
        
        public static string Listening {
            get {
                return ResourceManager.GetString("Listening", resourceCulture);
            }
        }
        
        public static string ListenOnly {
            get {
                return ResourceManager.GetString("ListenOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// A Colon-suffixed key again carries its own trailing punctuation; a caller that places
        /// this label before a value should not add another colon.
        /// </summary>
        public static string ListenToFcThreeNameColon {
            get {
                return ResourceManager.GetString("ListenToFcThreeNameColon", resourceCulture);
            }
        }
        
        public static string Live {
            get {
                return ResourceManager.GetString("Live", resourceCulture);
            }
        }
        
        /// <summary>
        /// LiveAllCaps is a separate entry from Live; if only Live is translated for a language,
        /// this one falls back on its own, so the two can show in different languages at once.
        /// </summary>
        public static string LiveAllCaps {
            get {
                return ResourceManager.GetString("LiveAllCaps", resourceCulture);
            }
        }
        
        public static string LiveMatte {
            get {
                return ResourceManager.GetString("LiveMatte", resourceCulture);
            }
        }
        
        /// <summary>
        /// Liveschedule sits between LiveMatte and LiveSets because the order ignores case:
        /// livematte, liveschedule and livesets compare by their lowercase letters.
        /// </summary>
        public static string Liveschedule {
            get {
                return ResourceManager.GetString("Liveschedule", resourceCulture);
            }
        }
        
        public static string LiveSets {
            get {
                return ResourceManager.GetString("LiveSets", resourceCulture);
            }
        }
        
        public static string LiveText {
            get {
                return ResourceManager.GetString("LiveText", resourceCulture);
            }
        }
        
        /// <summary>
        /// LiveTextEditorProjects and LivetextProjects differ in the casing of text as well as in
        /// length; each literal must match its own entry, and a case-sensitive search in code finds
        /// only one of them.
        /// </summary>
        public static string LiveTextEditorProjects {
            get {
                return ResourceManager.GetString("LiveTextEditorProjects", resourceCulture);
            }
        }
        
        /// <summary>
        /// This literal keeps the lowercase t in text; changing it to match LiveTextEditorProjects
        /// would make it a key the table does not hold.
        /// </summary>
        public static string LivetextProjects {
            get {
                return ResourceManager.GetString("LivetextProjects", resourceCulture);
            }
        }
        
        public static string LiveVideo {
            get {
                return ResourceManager.GetString("LiveVideo", resourceCulture);
            }
        }
        
        /// <summary>
        /// Load and the Load-prefixed keys below are separate lookups; GetString compares full
        /// keys, so no entry here ever stands in for another.
        /// </summary>
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadCanceled and LoadCanceledPeriod are a pair in which only the second's stored text
        /// ends in a full stop; picking the wrong one changes the punctuation the user sees.
        /// </summary>
        public static string LoadCanceled {
            get {
                return ResourceManager.GetString("LoadCanceled", resourceCulture);
            }
        }
        
        public static string LoadCanceledPeriod {
            get {
                return ResourceManager.GetString("LoadCanceledPeriod", resourceCulture);
            }
        }
        
        public static string LoadDefault {
            get {
                return ResourceManager.GetString("LoadDefault", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadFailed and LoadFailedPeriod follow the same pair rule; each has its own translation,
        /// so they may differ in more than the final punctuation in some languages.
        /// </summary>
        public static string LoadFailed {
            get {
                return ResourceManager.GetString("LoadFailed", resourceCulture);
            }
        }
        
        public static string LoadFailedPeriod {
            get {
                return ResourceManager.GetString("LoadFailedPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// This long key is one literal, while the next accessor splits its key across two; both
        /// forms give GetString one whole constant string, so the choice has no effect at run time.
        /// </summary>
        public static string LoadFromBoilerplateFailedPeriodPleaseCreateANewSessionOrCallCustomerSupportPeriod {
            get {
                return ResourceManager.GetString("LoadFromBoilerplateFailedPeriodPleaseCreateANewSessionOrCallCustomerSupportPeriod", resourceCulture);
            }
        }
        
        public static string LoadFromLastWorkingSessionFailedPeriodPleaseCreateANewSessionOrCallCustomerSupportPeriod {
            get {
                // Here the split falls inside the last word, as Perio plus d. The folded constant
                // still equals the property name exactly; any space or line break added inside the
                // quotes would become part of the key.
                return ResourceManager.GetString("LoadFromLastWorkingSessionFailedPeriodPleaseCreateANewSessionOrCallCustomerSupportPerio" +
                        "d", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadImage and LoadImage001 are separate keys. The numeric suffix is part of the name, so
        /// the two entries may hold different text and must not be merged into one property.
        /// </summary>
        public static string LoadImage {
            get {
                return ResourceManager.GetString("LoadImage", resourceCulture);
            }
        }
        
        public static string LoadImage001 {
            get {
                return ResourceManager.GetString("LoadImage001", resourceCulture);
            }
        }
        
        public static string LoadingAllCaps {
            get {
                return ResourceManager.GetString("LoadingAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Ellipsis suffix marks stored text that already ends with its ellipsis; the getter
        /// adds none, and callers should not append dots of their own.
        /// </summary>
        public static string LoadingEllipsis {
            get {
                return ResourceManager.GetString("LoadingEllipsis", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadingEllipsisAllCaps combines both suffixes, so its stored text carries both the
        /// capitals and the trailing ellipsis as translated.
        /// </summary>
        public static string LoadingEllipsisAllCaps {
            get {
                return ResourceManager.GetString("LoadingEllipsisAllCaps", resourceCulture);
            }
        }
        
        public static string LoadingSequence {
            get {
                return ResourceManager.GetString("LoadingSequence", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadList sorts after LoadingSequence because the comparison ignores case: loadi comes
        /// before loadl.
        /// </summary>
        public static string LoadList {
            get {
                return ResourceManager.GetString("LoadList", resourceCulture);
            }
        }
        
        public static string LoadStillsPlaylist {
            get {
                return ResourceManager.GetString("LoadStillsPlaylist", resourceCulture);
            }
        }
        
        /// <summary>
        /// Local, LocalOnly and LocalRecorders each pass their own literal; a lookup for one never
        /// returns the text of another that begins the same way.
        /// </summary>
        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        public static string LocalOnly {
            get {
                return ResourceManager.GetString("LocalOnly", resourceCulture);
            }
        }
        
        public static string LocalRecorders {
            get {
                return ResourceManager.GetString("LocalRecorders", resourceCulture);
            }
        }
        
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        public static string Locations {
            get {
                return ResourceManager.GetString("Locations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lock and LockPresets are distinct entries; a caller labelling a preset lock must use the
        /// latter key to get its specific translation.
        /// </summary>
        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        public static string LockPresets {
            get {
                return ResourceManager.GetString("LockPresets", resourceCulture);
            }
        }
        
        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        public static string Logo {
            get {
                return ResourceManager.GetString("Logo", resourceCulture);
            }
        }
        
        public static string LogOut {
            get {
                return ResourceManager.GetString("LogOut", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOneAllCaps and LTwoAllCaps spell their number as a word in the key; the literal is used
        /// as it stands and must not be rewritten with digits.
        /// </summary>
        public static string LOneAllCaps {
            get {
                return ResourceManager.GetString("LOneAllCaps", resourceCulture);
            }
        }
        
        public static string Loop {
            get {
                return ResourceManager.GetString("Loop", resourceCulture);
            }
        }
        
        /// <summary>
        /// Low, LowBandwidth and LowRes follow the same pattern of one getter per key, with nothing
        /// shared between them beyond the ResourceManager and culture.
        /// </summary>
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string LowBandwidth {
            get {
                return ResourceManager.GetString("LowBandwidth", resourceCulture);
            }
        }
        
        public static string LowRes {
            get {
                return ResourceManager.GetString("LowRes", resourceCulture);
            }
        }
        
        /// <summary>
        /// LtcAllCaps sorts before LTwoAllCaps because ltc comes before ltw when case is ignored.
        /// </summary>
        public static string LtcAllCaps {
            get {
                return ResourceManager.GetString("LtcAllCaps", resourceCulture);
            }
        }
        
        public static string LTwoAllCaps {
            get {
                return ResourceManager.GetString("LTwoAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lumakey and LumaLimit differ in the case of the k and L after Luma; each literal is
        /// matched exactly as written.
        /// </summary>
        public static string Lumakey {
            get {
                return ResourceManager.GetString("Lumakey", resourceCulture);
            }
        }
        
        public static string LumaLimit {
            get {
                return ResourceManager.GetString("LumaLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// MACAddress keeps its run of capitals; it sorts before Macro because maca comes before
        /// macr when case is ignored.
        /// </summary>
        public static string MACAddress {
            get {
                return ResourceManager.GetString("MACAddress", resourceCulture);
            }
        }
        
        public static string Macro {
            get {
                return ResourceManager.GetString("Macro", resourceCulture);
            }
        }
        
        public static string MacroAllCaps {
            get {
                return ResourceManager.GetString("MacroAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// MacroConfiguration and MacroConfigurationEditor are separate entries; the longer key is
        /// not built by appending text to the shorter one.
        /// </summary>
        public static string MacroConfiguration {
            get {
                return ResourceManager.GetString("MacroConfiguration", resourceCulture);
            }
        }
        
        public static string MacroConfigurationEditor {
            get {
                return ResourceManager.GetString("MacroConfigurationEditor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Dash suffix marks stored text that ends with its own dash; a caller that follows
        /// this label with further text should not insert another.
        /// </summary>
        public static string MacroEditorDash {
            get {
                return ResourceManager.GetString("MacroEditorDash", resourceCulture);
            }
        }
        
        public static string MacroList {
            get {
                return ResourceManager.GetString("MacroList", resourceCulture);
            }
        }
        
        public static string Macros {
            get {
                return ResourceManager.GetString("Macros", resourceCulture);
            }
        }
        
        public static string Main {
            get {
                return ResourceManager.GetString("Main", resourceCulture);
            }
        }
        
        public static string MainAllCaps {
            get {
                return ResourceManager.GetString("MainAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mainform, Mainwindow and MainWindow_QR_TextBlock_1 differ in casing and underscores;
        /// underscores are ordinary characters in a resource key, so each literal must keep them
        /// exactly.
        /// </summary>
        public static string Mainform {
            get {
                return ResourceManager.GetString("Mainform", resourceCulture);
            }
        }
        
        public static string Mainwindow {
            get {
                return ResourceManager.GetString("Mainwindow", resourceCulture);
            }
        }
        
        /// <summary>
        /// MainWindow_QR_TextBlock_1 and _2 are two numbered entries; code that chooses between
        /// them picks the property directly, since each holds its own text.
        /// </summary>
        public static string MainWindow_QR_TextBlock_1 {
            get {
                return ResourceManager.GetString("MainWindow_QR_TextBlock_1", resourceCulture);
            }
        }
        
        public static string MainWindow_QR_TextBlock_2 {
            get {
                return ResourceManager.GetString("MainWindow_QR_TextBlock_2", resourceCulture);
            }
        }
        
        public static string MakeupGain {
            get {
                return ResourceManager.GetString("MakeupGain", resourceCulture);
            }
        }
        
        public static string Manage {
            get {
                return ResourceManager.GetString("Manage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys that read like names of other programs are still only display text; the getter
        /// returns the stored string and starts nothing.
        /// </summary>
        public static string ManagedNdiReceiveExample {
            get {
                return ResourceManager.GetString("ManagedNdiReceiveExample", resourceCulture);
            }
        }
        
        public static string ManagedNdiRouterExample {
            get {
                return ResourceManager.GetString("ManagedNdiRouterExample", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string Margin {
            get {
                return ResourceManager.GetString("Margin", resourceCulture);
            }
        }
        
        public static string Markers {
            get {
                return ResourceManager.GetString("Markers", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkIn and MarkOut sort after Markers because marke comes before marki and marko when
        /// case is ignored.
        /// </summary>
        public static string MarkIn {
            get {
                return ResourceManager.GetString("MarkIn", resourceCulture);
            }
        }
        
        public static string MarkOut {
            get {
                return ResourceManager.GetString("MarkOut", resourceCulture);
            }
        }
        
        public static string Mask {
            get {
                return ResourceManager.GetString("Mask", resourceCulture);
            }
        }
        
        public static string MaskedByVideo {
            get {
                return ResourceManager.GetString("MaskedByVideo", resourceCulture);
            }
        }
        
        public static string Master {
            get {
                return ResourceManager.GetString("Master", resourceCulture);
            }
        }
        
        public static string MasterAllCaps {
            get {
                return ResourceManager.GetString("MasterAllCaps", resourceCulture);
            }
        }
        
        public static string Matte {
            get {
                return ResourceManager.GetString("Matte", resourceCulture);
            }
        }
        
        /// <summary>
        /// Me1 through Me8 are eight separate properties. Code that picks one by number has to
        /// select the property itself or call GetString with the same literal, for example Me3 for
        /// the third.
        /// </summary>
        public static string Me1 {
            get {
                return ResourceManager.GetString("Me1", resourceCulture);
            }
        }
        
        public static string Me2 {
            get {
                return ResourceManager.GetString("Me2", resourceCulture);
            }
        }
        
        public static string Me3 {
            get {
                return ResourceManager.GetString("Me3", resourceCulture);
            }
        }
        
        public static string Me4 {
            get {
                return ResourceManager.GetString("Me4", resourceCulture);
            }
        }
        
        public static string Me5 {
            get {
                return ResourceManager.GetString("Me5", resourceCulture);
            }
        }
        
        public static string Me6 {
            get {
                return ResourceManager.GetString("Me6", resourceCulture);
            }
        }
        
        public static string Me7 {
            get {
                return ResourceManager.GetString("Me7", resourceCulture);
            }
        }
        
        public static string Me8 {
            get {
                return ResourceManager.GetString("Me8", resourceCulture);
            }
        }
        
        public static string Media {
            get {
                return ResourceManager.GetString("Media", resourceCulture);
            }
        }
        
        /// <summary>
        /// Media1 and Media2 are distinct keys from Media; each number is part of the key, not an
        /// index into one entry.
        /// </summary>
        public static string Media1 {
            get {
                return ResourceManager.GetString("Media1", resourceCulture);
            }
        }
        
        public static string Media2 {
            get {
                return ResourceManager.GetString("Media2", resourceCulture);
            }
        }
        
        public static string MediaBrowser {
            get {
                return ResourceManager.GetString("MediaBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key's stored text reads as an opening clause; the getter returns it as stored, and
        /// any value a caller places after it is joined in the caller's code, not here.
        /// </summary>
        public static string MediaDriveDiskSpaceIsVeryLowOn {
            get {
                return ResourceManager.GetString("MediaDriveDiskSpaceIsVeryLowOn", resourceCulture);
            }
        }
        
        public static string MediaFile {
            get {
                return ResourceManager.GetString("MediaFile", resourceCulture);
            }
        }
        
        public static string MediaManager {
            get {
                return ResourceManager.GetString("MediaManager", resourceCulture);
            }
        }
        
        public static string MediaPush {
            get {
                return ResourceManager.GetString("MediaPush", resourceCulture);
            }
        }
        
        public static string MediaType {
            get {
                return ResourceManager.GetString("MediaType", resourceCulture);
            }
        }
        
        /// <summary>
        /// MediaTypecolon spells colon in lowercase, unlike the other Colon keys; the literal must
        /// keep that casing for the lookup to match.
        /// </summary>
        public static string MediaTypecolon {
            get {
                return ResourceManager.GetString("MediaTypecolon", resourceCulture);
            }
        }
        
        public static string MediumAllCaps {
            get {
                return ResourceManager.GetString("MediumAllCaps", resourceCulture);
            }
        }
        
        public static string Memo {
            get {
                return ResourceManager.GetString("Memo", resourceCulture);
            }
        }
        
        public static string MemoColon {
            get {
                return ResourceManager.GetString("MemoColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message keys such as MemoryLimitExceeded return text only; reading them does nothing
        /// else.
        /// </summary>
        public static string MemoryLimitExceeded {
            get {
                return ResourceManager.GetString("MemoryLimitExceeded", resourceCulture);
            }
        }
        
        public static string MemoryUsage {
            get {
                return ResourceManager.GetString("MemoryUsage", resourceCulture);
            }
        }
        
        /// <summary>
        /// MemoryUsage and MemoryUsage01 are separate keys with their own text; the 01 suffix is
        /// part of the name.
        /// </summary>
        public static string MemoryUsage01 {
            get {
                return ResourceManager.GetString("MemoryUsage01", resourceCulture);
            }
        }
        
        public static string Menuitem {
            get {
                return ResourceManager.GetString("Menuitem", resourceCulture);
            }
        }
        
        /// <summary>
        /// MePreviewAllCaps and MeProgramAllCaps sort after Menuitem because menu comes before mepr
        /// when case is ignored.
        /// </summary>
        public static string MePreviewAllCaps {
            get {
                return ResourceManager.GetString("MePreviewAllCaps", resourceCulture);
            }
        }
        
        public static string MeProgramAllCaps {
            get {
                return ResourceManager.GetString("MeProgramAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key keeps its upper-case run as written; it is looked up like every other entry,
        /// and its stored text is returned without change.
        /// </summary>
        public static string MERCHANTABILITYOrFITNESSFORAPARTICULARPURPOSEPeriodSeeThe {
            get {
                return ResourceManager.GetString("MERCHANTABILITYOrFITNESSFORAPARTICULARPURPOSEPeriodSeeThe", resourceCulture);
            }
        }
        
        public static string Metadata {
            get {
                return ResourceManager.GetString("Metadata", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits inside a key, as here, are plain characters of the name; the literal has to keep
        /// them as they stand.
        /// </summary>
        public static string MetadataColonAscii48 {
            get {
                return ResourceManager.GetString("MetadataColonAscii48", resourceCulture);
            }
        }
        
        public static string Mic {
            get {
                return ResourceManager.GetString("Mic", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mic, Mic12, Mic12Phtm and MicPhtm are four separate lookups; the shorter keys are not
        /// prefixes that the longer ones fall back to.
        /// </summary>
        public static string Mic12 {
            get {
                return ResourceManager.GetString("Mic12", resourceCulture);
            }
        }
        
        public static string Mic12Phtm {
            get {
                return ResourceManager.GetString("Mic12Phtm", resourceCulture);
            }
        }
        
        public static string MicPhtm {
            get {
                return ResourceManager.GetString("MicPhtm", resourceCulture);
            }
        }
        
        public static string Mid {
            get {
                return ResourceManager.GetString("Mid", resourceCulture);
            }
        }
        
        public static string MidiAllCaps {
            get {
                return ResourceManager.GetString("MidiAllCaps", resourceCulture);
            }
        }
        
        public static string MidiLaunchpadConfiguration {
            get {
                return ResourceManager.GetString("MidiLaunchpadConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Missing keys that follow are stored message sentences; those ending in Period hold
        /// their own full stop, while others, such as MissingOverlaySequence, do not take that
        /// suffix.
        /// </summary>
        public static string MissingBackgroundFilePeriod {
            get {
                return ResourceManager.GetString("MissingBackgroundFilePeriod", resourceCulture);
            }
        }
        
        public static string MissingIconFilePeriod {
            get {
                return ResourceManager.GetString("MissingIconFilePeriod", resourceCulture);
            }
        }
        
        public static string MissingLicenseFilePeriod {
            get {
                return ResourceManager.GetString("MissingLicenseFilePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// MissingOrInvalidBroadcastURLorStreamID keeps the lowercase or between its capitals; the
        /// literal must match exactly.
        /// </summary>
        public static string MissingOrInvalidBroadcastURLorStreamID {
            get {
                return ResourceManager.GetString("MissingOrInvalidBroadcastURLorStreamID", resourceCulture);
            }
        }
        
        public static string MissingOverlayAnimationSequence {
            get {
                return ResourceManager.GetString("MissingOverlayAnimationSequence", resourceCulture);
            }
        }
        
        public static string MissingOverlaySequence {
            get {
                return ResourceManager.GetString("MissingOverlaySequence", resourceCulture);
            }
        }
        
        public static string MissingReadmeFilePeriod {
            get {
                return ResourceManager.GetString("MissingReadmeFilePeriod", resourceCulture);
            }
        }
        
        public static string MissingTransitionAnimationSequence {
            get {
                return ResourceManager.GetString("MissingTransitionAnimationSequence", resourceCulture);
            }
        }
        
        public static string MissingWarpSequence {
            get {
                return ResourceManager.GetString("MissingWarpSequence", resourceCulture);
            }
        }
        
        /// <summary>
        /// MixAllCaps and MixEffectsAllCaps are separate all-capitals entries; neither depends on a
        /// mixed-case counterpart existing.
        /// </summary>
        public static string MixAllCaps {
            get {
                return ResourceManager.GetString("MixAllCaps", resourceCulture);
            }
        }
        
        public static string MixEffectsAllCaps {
            get {
                return ResourceManager.GetString("MixEffectsAllCaps", resourceCulture);
            }
        }
        
        public static string MOneAllCaps {
            get {
                return ResourceManager.GetString("MOneAllCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// Monitor, Monitor1 and Monitor2 each have their own entry; numbering is part of the key.
        /// </summary>
        public static string Monitor {
            get {
                return ResourceManager.GetString("Monitor", resourceCulture);
            }
        }
        
        public static string Monitor1 {
            get {
                return ResourceManager.GetString("Monitor1", resourceCulture);
            }
        }
        
        public static string Monitor2 {
            get {
                return ResourceManager.GetString("Monitor2", resourceCulture);
            }
        }
        
        public static string Mono {
            get {
                return ResourceManager.GetString("Mono", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key spells its punctuation as words; the literal is matched exactly as written, so
        /// the words must not be replaced by symbols.
        /// </summary>
        public static string MOparenSixSixPercCparenAllCaps {
            get {
                return ResourceManager.GetString("MOparenSixSixPercCparenAllCaps", resourceCulture);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        /// <summary>
        /// More01 is a distinct key from More; each may hold different text for a different place
        /// in the interface.
        /// </summary>
        public static string More01 {
            get {
                return ResourceManager.GetString("More01", resourceCulture);
            }
        }
        
        public static string Ms01 {
            get {
                return ResourceManager.GetString("Ms01", resourceCulture);
            }
        }
        
        /// <summary>
        /// MsgEmpty returns its stored text like any other key; the getter gives it no special
        /// handling.
        /// </summary>
        public static string MsgEmpty {
            get {
                return ResourceManager.GetString("MsgEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// MsgQr1, MsgQr2 and MsgQr3 are three numbered entries; a caller showing them in sequence
        /// fetches each property in turn.
        /// </summary>
        public static string MsgQr1 {
            get {
                return ResourceManager.GetString("MsgQr1", resourceCulture);
            }
        }
        
        public static string MsgQr2 {
            get {
                return ResourceManager.GetString("MsgQr2", resourceCulture);
            }
        }
        
        public static string MsgQr3 {
            get {
                return ResourceManager.GetString("MsgQr3", resourceCulture);
            }
        }
        
        public static string MsgRequireAdministrator {
            get {
                return ResourceManager.GetString("MsgRequireAdministrator", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSlasheAnyRow and MSlasheRowA keep their unusual casing; both sort after
        /// MsgRequireAdministrator because msg comes before msl when case is ignored.
        /// </summary>
        public static string MSlasheAnyRow {
            get {
                return ResourceManager.GetString("MSlasheAnyRow", resourceCulture);
            }
        }
        
        public static string MSlasheRowA {
            get {
                return ResourceManager.GetString("MSlasheRowA", resourceCulture);
            }
        }
        
        /// <summary>
        /// MsSuffix is looked up like any other key; the getter adds nothing to the stored text, so
        /// any number placed before it is joined in the caller's code.
        /// </summary>
        public static string MsSuffix {
            get {
                return ResourceManager.GetString("MsSuffix", resourceCulture);
            }
        }
        
        public static string MTwoAllCaps {
            get {
                return ResourceManager.GetString("MTwoAllCaps", resourceCulture);
            }
        }
        
        public static string Multicam {
            get {
                return ResourceManager.GetString("Multicam", resourceCulture);
            }
        }
        
        public static string Multiview {
            get {
                return ResourceManager.GetString("Multiview", resourceCulture);
            }
        }
        
        /// <summary>
        /// Multiview1 to Multiview4 are four separate keys; selecting one by number means choosing
        /// the matching property.
        /// </summary>
        public static string Multiview1 {
            get {
                return ResourceManager.GetString("Multiview1", resourceCulture);
            }
        }
        
        public static string Multiview2 {
            get {
                return ResourceManager.GetString("Multiview2", resourceCulture);
            }
        }
        
        public static string Multiview3 {
            get {
                return ResourceManager.GetString("Multiview3", resourceCulture);
            }
        }
        
        public static string Multiview4 {
            get {
                return ResourceManager.GetString("Multiview4", resourceCulture);
            }
        }
        
        public static string MultiviewResolution {
            get {
                return ResourceManager.GetString("MultiviewResolution", resourceCulture);
            }
        }
        
        /// <summary>
        /// MultiviewSpace is its own entry; any spacing in its text lives in the stored value,
        /// since the getter never trims or pads.
        /// </summary>
        public static string MultiviewSpace {
            get {
                return ResourceManager.GetString("MultiviewSpace", resourceCulture);
            }
        }
        
        public static string MusicConfiguration {
            get {
                return ResourceManager.GetString("MusicConfiguration", resourceCulture);
            }
        }
        
        public static string MusicTrack {
            get {
                return ResourceManager.GetString("MusicTrack", resourceCulture);
            }
        }
        
        public static string MustBeAVideoFileOrImageSequencePeriod {
            get {
                return ResourceManager.GetString("MustBeAVideoFileOrImageSequencePeriod", resourceCulture);
            }
        }
        
        public static string Mute {
            get {
                return ResourceManager.GetString("Mute", resourceCulture);
            }
        }
        
        public static string MyMediaLocations {
            get {
                return ResourceManager.GetString("MyMediaLocations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name and NameColon are a pair in which only the second carries the colon in its stored
        /// text.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameColon {
            get {
                return ResourceManager.GetString("NameColon", resourceCulture);
            }
        }
        
        public static string NameOfSourceColon {
            get {
                return ResourceManager.GetString("NameOfSourceColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key mixes capitals with a word spelled out for a character; it is matched exactly
        /// as written.
        /// </summary>
        public static string NCOneStudioISlashOIPAdministration {
            get {
                return ResourceManager.GetString("NCOneStudioISlashOIPAdministration", resourceCulture);
            }
        }
        
        public static string NdiAllCaps {
            get {
                return ResourceManager.GetString("NdiAllCaps", resourceCulture);
            }
        }
        
        public static string NdiChannelName {
            get {
                return ResourceManager.GetString("NdiChannelName", resourceCulture);
            }
        }
        
        /// <summary>
        /// NDIGroupManager uses an all-capitals prefix while neighbouring keys use Ndi; because
        /// matching is case-sensitive, the two spellings name different entries.
        /// </summary>
        public static string NDIGroupManager {
            get {
                return ResourceManager.GetString("NDIGroupManager", resourceCulture);
            }
        }
        
        public static string Ndiisocordermain {
            get {
                return ResourceManager.GetString("Ndiisocordermain", resourceCulture);
            }
        }
        
        public static string NdiMonitor {
            get {
                return ResourceManager.GetString("NdiMonitor", resourceCulture);
            }
        }
        
        public static string NDINewTekcom {
            get {
                return ResourceManager.GetString("NDINewTekcom", resourceCulture);
            }
        }
        
        public static string NdiSources {
            get {
                return ResourceManager.GetString("NdiSources", resourceCulture);
            }
        }
        
        public static string NdiTelestrator {
            get {
                return ResourceManager.GetString("NdiTelestrator", resourceCulture);
            }
        }
        
        public static string NdiTestPatterns {
            get {
                return ResourceManager.GetString("NdiTestPatterns", resourceCulture);
            }
        }
        
        /// <summary>
        /// Net, Net1 and Net2 are separate entries; the digits distinguish keys, not positions in a
        /// list.
        /// </summary>
        public static string Net {
            get {
                return ResourceManager.GetString("Net", resourceCulture);
            }
        }
        
        public static string Net1 {
            get {
                return ResourceManager.GetString("Net1", resourceCulture);
            }
        }
        
        public static string Net2 {
            get {
                return ResourceManager.GetString("Net2", resourceCulture);
            }
        }
        
        public static string NetConfiguration {
            get {
                return ResourceManager.GetString("NetConfiguration", resourceCulture);
            }
        }
        
        public static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        /// <summary>
        /// Network2Source, Networkadd and Networkdel keep their lowercase tails; the literals must
        /// match those exact forms.
        /// </summary>
        public static string Network2Source {
            get {
                return ResourceManager.GetString("Network2Source", resourceCulture);
            }
        }
        
        public static string Networkadd {
            get {
                return ResourceManager.GetString("Networkadd", resourceCulture);
            }
        }
        
        public static string Networkdel {
            get {
                return ResourceManager.GetString("Networkdel", resourceCulture);
            }
        }
        
        public static string NetworkInput {
            get {
                return ResourceManager.GetString("NetworkInput", resourceCulture);
            }
        }
        
        /// <summary>
        /// Networks sorts before NetworkSource because networks is a prefix of networksource when
        /// case is ignored.
        /// </summary>
        public static string Networks {
            get {
                return ResourceManager.GetString("Networks", resourceCulture);
            }
        }
        
        public static string NetworkSource {
            get {
                return ResourceManager.GetString("NetworkSource", resourceCulture);
            }
        }
        
        public static string NetworkVideoConfiguration {
            get {
                return ResourceManager.GetString("NetworkVideoConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        /// New and the New-prefixed connection keys are independent entries; each connection label
        /// is translated on its own rather than built from New plus a name.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewAdvancedConnection {
            get {
                return ResourceManager.GetString("NewAdvancedConnection", resourceCulture);
            }
        }
        
        public static string NewChurchStreamingConnection {
            get {
                return ResourceManager.GetString("NewChurchStreamingConnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// NewConnection and NewConnectionDialog are separate lookups even though one key is a
        /// prefix of the other.
        /// </summary>
        public static string NewConnection {
            get {
                return ResourceManager.GetString("NewConnection", resourceCulture);
            }
        }
        
        public static string NewConnectionDialog {
            get {
                return ResourceManager.GetString("NewConnectionDialog", resourceCulture);
            }
        }
        
        public static string NewCustomConnection {
            get {
                return ResourceManager.GetString("NewCustomConnection", resourceCulture);
            }
        }
        
        public static string NewFaceBookConnection {
            get {
                return ResourceManager.GetString("NewFaceBookConnection", resourceCulture);
            }
        }
        
        public static string NewFMLEConnection {
            get {
                return ResourceManager.GetString("NewFMLEConnection", resourceCulture);
            }
        }
        
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", resourceCulture);
            }
        }
        
        public static string NewJustintvConnection {
            get {
                return ResourceManager.GetString("NewJustintvConnection", resourceCulture);
            }
        }
        
        public static string NewLivestreamConnection {
            get {
                return ResourceManager.GetString("NewLivestreamConnection", resourceCulture);
            }
        }
        
        public static string NewMacro {
            get {
                return ResourceManager.GetString("NewMacro", resourceCulture);
            }
        }
        
        public static string NewMsAzureConnection {
            get {
                return ResourceManager.GetString("NewMsAzureConnection", resourceCulture);
            }
        }
        
        public static string NewNFHSConnection {
            get {
                return ResourceManager.GetString("NewNFHSConnection", resourceCulture);
            }
        }
        
        public static string NewPreset {
            get {
                return ResourceManager.GetString("NewPreset", resourceCulture);
            }
        }
        
        /// <summary>
        /// NewPresetEllipsis holds its trailing ellipsis in the stored text, unlike NewPreset,
        /// which holds none.
        /// </summary>
        public static string NewPresetEllipsis {
            get {
                return ResourceManager.GetString("NewPresetEllipsis", resourceCulture);
            }
        }
        
        public static string NewProject {
            get {
                return ResourceManager.GetString("NewProject", resourceCulture);
            }
        }
        
        public static string NewRTMPConnection {
            get {
                return ResourceManager.GetString("NewRTMPConnection", resourceCulture);
            }
        }
        
        public static string NewShowCasterConnection {
            get {
                return ResourceManager.GetString("NewShowCasterConnection", resourceCulture);
            }
        }
        
        public static string NewSMHConnection {
            get {
                return ResourceManager.GetString("NewSMHConnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 01 suffix is part of this key; no unsuffixed key of the same name appears among
        /// these accessors.
        /// </summary>
        public static string NewSpeedEditProject01 {
            get {
                return ResourceManager.GetString("NewSpeedEditProject01", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys from here on begin with the same word in two casings, ZennoNia and Zennonia;
        /// they still sort together because the order ignores case.
        /// </summary>
        public static string ZennoNia {
            get {
                return ResourceManager.GetString("ZennoNia", resourceCulture);
            }
        }
        
        /// <summary>
        /// Zennonia3play and ZennoNia3PlayTelestrator differ in casing. Each literal must match its
        /// own table entry exactly.
        /// </summary>
        public static string Zennonia3play {
            get {
                return ResourceManager.GetString("Zennonia3play", resourceCulture);
            }
        }
        
        public static string ZennoNia3PlayTelestrator {
            get {
                return ResourceManager.GetString("ZennoNia3PlayTelestrator", resourceCulture);
            }
        }
        
        /// <summary>
        /// ZennoniaConnect uses the lowercase-n spelling, unlike ZennoNiaConnectSourceManager
        /// below; a case-sensitive text search for one spelling will not find the other.
        /// </summary>
        public static string ZennoniaConnect {
            get {
                return ResourceManager.GetString("ZennoniaConnect", resourceCulture);
            }
        }
        
        /// <summary>
        /// ZennoniaConnect1IO and ZennoNiaConnect1IOIP are distinct keys with different prefix
        /// casing. Swapping the casing between them would make both lookups miss.
        /// </summary>
        public static string ZennoniaConnect1IO {
            get {
                return ResourceManager.GetString("ZennoniaConnect1IO", resourceCulture);
            }
        }
        
        public static string ZennoNiaConnect1IOIP {
            get {
                return ResourceManager.GetString("ZennoNiaConnect1IOIP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Connect1IOIP sorts before ConnectSourceManager because the digit 1 comes before s.
        /// </summary>
        public static string ZennoNiaConnectSourceManager {
            get {
                return ResourceManager.GetString("ZennoNiaConnectSourceManager", resourceCulture);
            }
        }
        
        public static string ZennoNiaContentDevelopment {
            get {
                return ResourceManager.GetString("ZennoNiaContentDevelopment", resourceCulture);
            }
        }
        
        public static string ZennoNiaCustomerService {
            get {
                return ResourceManager.GetString("ZennoNiaCustomerService", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mixed prefix casing carries through the whole group; each literal matches its own entry,
        /// whichever spelling it uses.
        /// </summary>
        public static string ZennoniaDigitalMediaStorageDetected {
            get {
                return ResourceManager.GetString("ZennoniaDigitalMediaStorageDetected", resourceCulture);
            }
        }
        
        public static string ZennoniaHoloset {
            get {
                return ResourceManager.GetString("ZennoniaHoloset", resourceCulture);
            }
        }
        
        public static string ZennoNiaInstallerCreator {
            get {
                return ResourceManager.GetString("ZennoNiaInstallerCreator", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the stored string unchanged, with no parsing or checking of what it
        /// contains.
        /// </summary>
        public static string ZennoNiaLivePanelUrl {
            get {
                return ResourceManager.GetString("ZennoNiaLivePanelUrl", resourceCulture);
            }
        }
        
        public static string ZennoNiaMarketing {
            get {
                return ResourceManager.GetString("ZennoNiaMarketing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit in ZennoNiaMDS1 is part of the key.
        /// </summary>
        public static string ZennoNiaMDS1 {
            get {
                return ResourceManager.GetString("ZennoNiaMDS1", resourceCulture);
            }
        }
        
        public static string ZennoniaNcOneIn {
            get {
                return ResourceManager.GetString("ZennoniaNcOneIn", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Emark suffix follows the key naming that spells punctuation as a word; the literal
        /// stays as written.
        /// </summary>
        public static string ZennoniaNdiIsAwesomeEmark {
            get {
                return ResourceManager.GetString("ZennoniaNdiIsAwesomeEmark", resourceCulture);
            }
        }
        
        public static string ZennoniaNdiTelestrator {
            get {
                return ResourceManager.GetString("ZennoniaNdiTelestrator", resourceCulture);
            }
        }
        
        /// <summary>
        /// ZennoniaNdiTelestrator and ZennoNiaNdiTelestratorPro differ in prefix casing as well as
        /// length; each literal matches only its own entry.
        /// </summary>
        public static string ZennoNiaNdiTelestratorPro {
            get {
                return ResourceManager.GetString("ZennoNiaNdiTelestratorPro", resourceCulture);
            }
        }
        
        /// <summary>
        /// PeriodCom follows the same naming that spells punctuation as a word; the stored text is
        /// returned as it stands.
        /// </summary>
        public static string ZennoniaPeriodCom {
            get {
                return ResourceManager.GetString("ZennoniaPeriodCom", resourceCulture);
            }
        }
        
        public static string ZennoNiaSales {
            get {
                return ResourceManager.GetString("ZennoNiaSales", resourceCulture);
            }
        }
        
        public static string ZennoniaScriptEditor {
            get {
                return ResourceManager.GetString("ZennoniaScriptEditor", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding a string means adding both a property in this pattern and a key of identical
        /// spelling to the resource table; without the table entry, the getter returns null.
        /// </summary>
        public static string ZennoniaStreaming {
            get {
                return ResourceManager.GetString("ZennoniaStreaming", resourceCulture);
            }
        }
    }
}
