/*
 * Builds and caches one static list of ConnectionFormat records, each pairing a connection type,
 * signal type, sample-rate token, aspect ratio, termination flags and PAL/SD/interlace flags with
 * a FormatType value. GetMasterList fills the list on its first call: PAL entries first, then NTSC
 * entries, then an alpha-channel entry, and last a closing entry tagged FormatType.Count. Every
 * later call returns that same list object. GetConnectionFormat walks the list for the first entry
 * with a requested FormatType and returns a field-by-field copy made by Copy, or a Count-tagged
 * record when nothing matches. Setting Friendly_Name also derives an underscore-separated name for
 * XML use, and a static dictionary turns connection-type tokens into display labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Components.UI.Config
{
    /// <summary>
    /// Because this is a struct, each read from the list, each foreach variable and each returned
    /// value is a separate value. Changing a field on one of them leaves the cached list entry
    /// unchanged. Callers that hold the list returned by GetMasterList can still replace, add or
    /// remove entries in it.
    /// </summary>
    public struct ConnectionFormat
    {
        /// <summary>
        /// Public backing field for Friendly_Name. Writing it directly skips the property setter,
        /// so m_XML_Friendly_Name is not recomputed. Copy and the closing entry of the master list
        /// both write this field directly.
        /// </summary>
        public string m_Friendly_Name;         
        /// <summary>
        /// Written only by the Friendly_Name setter. It stays null on a default-constructed value
        /// and on any record whose name was written through m_Friendly_Name.
        /// </summary>
        string m_XML_Friendly_Name;
        /// <summary>
        /// The display name. Assigning it is the only path that also fills XML_Friendly_Name, so
        /// every list entry that needs both names is built through this property.
        /// </summary>
        public string Friendly_Name 
        {
            set
            {
                m_Friendly_Name = value;
                // Each of space, comma, colon, slash and both parentheses becomes an underscore,
                // one character for one, so the length never changes. For example, "1080/25PsF
                // (SDI, Component)" becomes "1080_25PsF__SDI__Component_", and "576i, 16:9, (SDI,
                // Composite + Y/C)" becomes "576i__16_9___SDI__Composite_+_Y_C_", where '+' and
                // '.' pass through unchanged. Equal display names give equal XML names, so the two
                // PAL "Auto-detect (SDI)" entries share one. Assigning null throws
                // NullReferenceException at the first Replace call, after m_Friendly_Name has
                // already been set.
                m_XML_Friendly_Name = value.Replace(" ", "_").Replace(",", "_").Replace(":", "_").Replace("/", "_").Replace("(","_").Replace(")","_");
            }
            get
            {
                return m_Friendly_Name;                
            }                
        }
        /// <summary>
        /// Read-only view of the derived name. It has no setter, so the only way to change it is to
        /// assign Friendly_Name again.
        /// </summary>
        public string XML_Friendly_Name
        {
            get
            {
                return m_XML_Friendly_Name;
            }
        }
        /// <summary>
        /// Token values used in the master list are "hd-sdi", "sdi", "component", "y/c",
        /// "composite", "hdmi_pc" and "alpha". This field, not the text inside Friendly_Name, is
        /// the key that ConnectionTypeFirendlyName looks up.
        /// </summary>
        public string m_connection_type;       
        /// <summary>
        /// Holds resolution-plus-scan tokens such as "2160p", "1080i" or "576p", or "auto_hd" /
        /// "auto_sd" for the auto-detect entries. The alpha entry holds an empty string, and the
        /// closing entry leaves it null.
        /// </summary>
        public string m_signal_type; 
        /// <summary>
        /// Kept as a string token, not a number. Some entries carry a "_psf" suffix, such as
        /// "25_psf" or "24_psf". The token can differ from the rate shown in the display name:
        /// "1080/23.98p (SDI)" stores "24", and "1080/29.97p (SDI)" stores "30".
        /// </summary>
        public string m_sample_rate;           
        /// <summary>
        /// Set independently of m_terminated. The list has entries where m_can_terminate is false
        /// and m_terminated is true, such as the SDI and NTSC auto-detect entries.
        /// </summary>
        public bool m_can_terminate;
        /// <summary>
        /// Stays false wherever a list block does not assign it, for example the PAL auto-detect
        /// entries and "1080/25p (SDI)".
        /// </summary>
        public bool m_terminated; 
        /// <summary>
        /// Holds "16:9" or "4:3" in the list. The alpha entry holds an empty string, and the
        /// closing entry leaves it null.
        /// </summary>
        public string m_aspectratio;
        /// <summary>
        /// The key that GetConnectionFormat matches on. It is not unique in the list:
        /// PAL_AUTO_HDMI_PC and NTSC_AUTO_HDMI_PC each tag two entries, and a lookup returns only
        /// the earlier one.
        /// </summary>
        public FormatType m_format_type;
        /// <summary>
        /// Set to true only in the PAL section. NTSC entries, the alpha entry and the closing entry
        /// leave it at the default false, so false does not by itself mean an NTSC format.
        /// </summary>
        public bool m_isPal;
        /// <summary>
        /// Set to true only on the 576 and 480 entries. HD, auto-detect, alpha and closing entries
        /// keep the default false.
        /// </summary>
        public bool m_isSD;
        /// <summary>
        /// Set to true on the 1080i, 576i and 480i entries. Progressive SD entries assign false
        /// explicitly, and all other entries rely on the default false.
        /// </summary>
        public bool m_isInterlaced;

        /// <summary>
        /// Lazily built cache shared by every caller. It is null until the first GetMasterList call
        /// and never reset afterward.
        /// </summary>
        static List<ConnectionFormat> m_MasterList = null;
        /// <summary>
        /// Returns the cached list, building it on first use. Entry order follows a fixed layout:
        /// PAL entries, then NTSC entries, then alpha, then the Count-tagged closing entry. Code
        /// that picks entries by position depends on this order, so new entries need to go where
        /// that layout expects them.
        /// </summary>
        public static List<ConnectionFormat> GetMasterList()
        {
            // The null test is the only guard, so the build runs once. Every later call skips
            // straight to the return, and edits to the table below affect only future program
            // runs.
            if (m_MasterList == null)
            {
                // The field is assigned before any entry is added, so the list object stays the
                // same while it is being filled.
                m_MasterList = new List<ConnectionFormat>();
                // One local is reused for every entry. Since List.Add stores a copy of the struct,
                // assigning c = new ConnectionFormat() for the next block leaves earlier entries
                // untouched. It also resets every field to null or false, so any flag a block does
                // not set keeps its default.
                ConnectionFormat c;

                //
                // NOTE: the following 4 list items are intentionally out of order in relation to the list order of framework
                //       they RELY on these being the first two items in both world_PAL_list and world_NTSC_list
                //       changing their order could wreak havoc in frameworks selection
                //

                #region auto_hd_SDI_PAL
                c = new ConnectionFormat();
                // The first PAL entry. Its sample-rate token is "25" and it does not assign
                // m_terminated, so that flag stays false.
                c.Friendly_Name = "Auto-detect (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "auto_hd";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                // This FormatType tags only this entry, so
                // GetConnectionFormat(FormatType.PAL_Auto_SDI_HD) returns a copy of it.
                c.m_format_type = FormatType.PAL_Auto_SDI_HD;
                c.m_isPal = true;
                // Add stores a copy of c, so later changes to c in this method do not reach this
                // entry.
                m_MasterList.Add(c);
                #endregion auto_hd_SDI_PAL

                #region auto_sd_SDI_PAL
                // Same as the previous entry except for signal type "auto_sd" and its own
                // FormatType, so it also carries the display name "Auto-detect (SDI)".
                c = new ConnectionFormat();
                c.Friendly_Name = "Auto-detect (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "auto_sd";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_Auto_SDI_SD;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion auto_sd_SDI_PAL

                #region auto_hd_HDMI_PC_PAL
                c = new ConnectionFormat();
                // The connection type "hdmi_pc" is not a key in ConnectionTypeFriendlyNames, so
                // ConnectionTypeFirendlyName returns "hdmi_pc" unchanged for this entry.
                c.Friendly_Name = "Auto-detect (HDMI Computer Display)";
                c.m_connection_type = "hdmi_pc";
                c.m_signal_type = "auto_hd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                // The next entry carries the same FormatType. A lookup for PAL_AUTO_HDMI_PC
                // therefore always returns this "auto_hd" entry and never reaches the "auto_sd"
                // one.
                c.m_format_type = FormatType.PAL_AUTO_HDMI_PC;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion auto_hd_HDMI_PC_PAL

                #region auto_sd_HDMI_PC_PAL
                c = new ConnectionFormat();
                c.Friendly_Name = "Auto-detect (HDMI Computer Display)";
                c.m_connection_type = "hdmi_pc";
                c.m_signal_type = "auto_sd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9"; 
                c.m_can_terminate = false;
                // Matches the FormatType of the previous entry, so GetConnectionFormat cannot
                // reach this record. It is reachable only by walking the list.
                c.m_format_type = FormatType.PAL_AUTO_HDMI_PC;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 

                #region 2160_p50_PAL_SDI
                c = new ConnectionFormat();
                // The first non-auto PAL entry. It assigns m_terminated as true while
                // m_can_terminate is false.
                c.Friendly_Name = "2160/50p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "2160p";
                c.m_sample_rate = "50"; 
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false; 
                c.m_terminated = true; 
                c.m_format_type = FormatType.PAL_2160p_50_SDI; 
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 2160_p50_PAL

                #region 2160_psf50_PAL_SDI
                c = new ConnectionFormat();
                // Display name shows "25PsF", while the stored sample-rate token is "25_psf". Code
                // comparing rates must compare the token string, suffix included.
                c.Friendly_Name = "2160/25PsF (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "2160p";
                c.m_sample_rate = "25_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_2160p_25psf_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 2160_psf50_PAL

                #region 1080_p50_PAL_SDI
                c = new ConnectionFormat();
                // The 50p variant stores sample rate "50" and sets m_terminated. The following 25p
                // entry stores "25" and leaves m_terminated false.
                c.Friendly_Name = "1080/50p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "50";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_1080p_50_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_p50_PAL_SDI

                #region 1080_p25_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/25p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                // PAL_1080p_SDI has no rate in its name. The rate for this entry is only in
                // m_sample_rate, "25".
                c.m_format_type = FormatType.PAL_1080p_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_p25_PAL_SDI

                #region 1080_p25_PAL_SDI_COMP
                c = new ConnectionFormat();
                // The display name names two connection kinds, but m_connection_type holds only
                // "hd-sdi", so ConnectionTypeFirendlyName reports "SDI".
                c.Friendly_Name = "1080/25p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                // Entries whose display names list "SDI, Component" use FormatType values ending
                // in Multi, which keeps them apart from the single-connection entries with the
                // same signal and rate.
                c.m_format_type = FormatType.PAL_1080p_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_p25_PAL_SDI_COMP

                #region 1080_p24_PAL_SDI
                c = new ConnectionFormat();
                // The display name reads "23.98p", but the stored token is "24".
                c.Friendly_Name = "1080/23.98p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_1080p_24_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_p24_PAL_SDI

                #region 1080_psf25_PAL_COMP
                c = new ConnectionFormat();
                // The first PAL entry with connection type "component". Component, Y/C and
                // composite entries in this list set m_can_terminate to true.
                c.Friendly_Name = "1080/25PsF (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "25_psf";
                c.m_aspectratio = "16:9";
                // m_terminated is not assigned, so this entry has m_can_terminate true and
                // m_terminated false.
                c.m_can_terminate = true;
                c.m_format_type = FormatType.PAL_1080p_25psf_Component;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_psf25_PAL_COMP

                #region 1080_psf25_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/25PsF (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "25_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_1080p_25psf_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_psf25_PAL_SDI

                #region 1080_psf24_PAL_SDI_COMP
                c = new ConnectionFormat();
                // Shares signal "1080p" and rate "24" with the 1080/23.98p SDI entry above. Only
                // its display name and FormatType differ.
                c.Friendly_Name = "1080/23.98p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_1080p_24_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_psf24_PAL_SDI_COMP

                #region 1080_psf25_PAL_SDI_COMP
                c = new ConnectionFormat();
                // Shares signal "1080p" and rate "25_psf" with the 1080/25PsF SDI entry above.
                // Only its display name and FormatType differ.
                c.Friendly_Name = "1080/25PsF (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "25_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_1080p_25psf_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 1080_psf24_PAL_SDI_COMP

                #region 1080_i25_PAL_COMP
                c = new ConnectionFormat();
                // The display name "1080i (Component)" has no rate in it. The NTSC section has an
                // entry with the same display name, and only m_sample_rate ("25" here) and m_isPal
                // tell them apart.
                c.Friendly_Name = "1080i (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "1080i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true; 
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_1080i_Component;
                c.m_isPal = true;
                // The first PAL entry with m_isInterlaced set to true. Progressive HD entries
                // leave it false by default.
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i25_PAL_COMP


                #region 1080_i25_PAL_SDI
                c = new ConnectionFormat();
                // Uses "hd-sdi" and cannot terminate, while the component 1080i entry above can.
                c.Friendly_Name = "1080i (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_format_type = FormatType.PAL_1080i_SDI;
                c.m_isPal = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i25_PAL_SDI

                #region 1080_i25_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "1080i (SDI, Component)";
                // Despite "SDI" in the display name, the connection type is "component", so
                // ConnectionTypeFirendlyName yields "Component" for this entry.
                c.m_connection_type = "component";
                c.m_signal_type = "1080i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_1080i_Multi;
                c.m_isPal = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i25_PAL_SDI_COMP

                #region 720_p50_PAL_COMP
                c = new ConnectionFormat();
                // Display names without a rate, such as "720p (Component)", appear in both the PAL
                // and NTSC sections. Here the stored rate is "50"; the NTSC entry stores "60".
                c.Friendly_Name = "720p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                // Aspect ratio is assigned before sample rate in this block. Each assignment
                // writes a separate field, so the order does not change the result.
                c.m_aspectratio = "16:9";
                c.m_sample_rate = "50";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_Component;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p50_PAL_COMP

                #region 720_p50_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "720p (SDI)";
                // Each 720 rate group in this section comes as SDI, Component and
                // SDI-plus-Component entries, each with its own FormatType.
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "50";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p50_PAL_SDI

                #region 720_p50_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "50";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p50_PAL_SDI_COMP

                #region 720_p25_PAL_SDI
                c = new ConnectionFormat();
                // A 25p 720 entry is distinguished from the 50p one above only by its rate token
                // "25", its FormatType and its display name.
                c.Friendly_Name = "720/25p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_25_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p25_PAL_SDI

                #region 720_p25_PAL_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/25p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_25_Component;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p25_PAL_COMP

                #region 720_p25_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/25p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_25_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p25_PAL_SDI_COMP

                #region 720_p24_PAL_SDI
                c = new ConnectionFormat();
                // Another entry whose display name shows 23.98 while m_sample_rate stores "24".
                c.Friendly_Name = "720/23.98p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_24_SDI;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p24_PAL_SDI

                #region 720_p24_PAL_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/23.98p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_24_Component;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p24_PAL_COMP

                #region 720_p24_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/23.98p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_720_24_Multi;
                c.m_isPal = true;
                m_MasterList.Add(c);
                #endregion 720_p24_PAL_SDI_COMP

                #region 576_16x9_p25_PAL_SDI
                c = new ConnectionFormat();
                // The first SD entry. It uses connection type "sdi" rather than "hd-sdi", but both
                // keys map to the same label "SDI" in ConnectionTypeFriendlyNames.
                c.Friendly_Name = "576p, 16:9, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "576p";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576p_16_9_SDI;
                c.m_isPal = true;
                c.m_isSD = true;
                // Assigns false explicitly, which equals the default; progressive SD entries spell
                // it out.
                c.m_isInterlaced = false;
                m_MasterList.Add(c);
                #endregion 576_16x9_p25_PAL_SDI

                #region 576_4x3_p25_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "576p, 4:3, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "576p";
                c.m_sample_rate = "25";
                // Same as the 16:9 576p entry except for aspect ratio "4:3", its FormatType and
                // its display name.
                c.m_aspectratio = "4:3";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576p_4_3_SDI;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = false;
                m_MasterList.Add(c);
                #endregion 576_4x3_p25_PAL_SDI

                #region 576_16x9_i25_PAL_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (Component)";
                c.m_connection_type = "component";
                // The first interlaced SD entry. It sets m_isPal, m_isSD and m_isInterlaced all to
                // true.
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_16_9_Component;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_COMP

                #region 576_16x9_i25_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_16_9_SDI;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_SDI

                #region 576_16x9_i25_PAL_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (Y/C)";
                // The "y/c" token maps to the label "Composite + Y/C" in
                // ConnectionTypeFriendlyNames.
                c.m_connection_type = "y/c";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_16_9_YC;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_YC

                #region 576_16x9_i25_PAL_Composite
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (Composite)";
                // m_terminated is not assigned in this block, so it stays false here, while the
                // 4:3 composite entry below sets it to true.
                c.m_connection_type = "composite";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_format_type = FormatType.PAL_576_16_9_Composite;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_Composite

                #region 576_16x9_i25_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (SDI, Component)";
                // Display name lists "SDI, Component", but the connection type is "component", so
                // its label is "Component".
                c.m_connection_type = "component";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_16_9_MultiComponent;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_SDI_COMP

                #region 576_16x9_i25_PAL_SDI_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 16:9, (SDI, Composite + Y/C)";
                // The display name lists three connection kinds, while the connection type is only
                // "y/c", so its label is "Composite + Y/C".
                c.m_connection_type = "y/c"; 
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_16_9_MultiYC;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_16x9_i25_PAL_SDI_YC

                #region 576_4x3_i25_PAL_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 4:3, (Component)";
                // The 4:3 block below repeats the six 576i 16:9 entries above, in the same order,
                // with aspect ratio "4:3" and 4_3 FormatType values.
                c.m_connection_type = "component";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_Component;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_COMP

                #region 576_4x3_i25_PAL_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 4:3, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_SDI;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_SDI

                #region 576_4x3_i25_PAL_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 4:3, (Y/C)";
                c.m_connection_type = "y/c";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_YC;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_YC

                #region 576_4x3_i25_PAL_Composite
                c = new ConnectionFormat();
                // Sets m_terminated to true, unlike the 16:9 composite entry, which leaves it
                // false.
                c.Friendly_Name = "576i, 4:3, (Composite)";
                c.m_connection_type = "composite";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_Composite;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_Composite

                #region 576_4x3_i25_PAL_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 4:3, (SDI, Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_MultiComponent;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_SDI_COMP

                #region 576_4x3_i25_PAL_SDI_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "576i, 4:3, (SDI, Composite + Y/C)";
                // The last PAL entry. Entries from here on do not assign m_isPal.
                c.m_connection_type = "y/c";
                c.m_signal_type = "576i";
                c.m_sample_rate = "25";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.PAL_576_4_3_MultiYC;
                c.m_isPal = true;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 576_4x3_i25_PAL_SDI_YC

                // NTSC Formats

                #region auto_hd_SDI_NTSC
                c = new ConnectionFormat();
                // The NTSC section opens with the same four auto-detect entries, in the same
                // order, as the PAL section. The SDI ones store rate "30" and use NTSC FormatType
                // values.
                c.Friendly_Name = "Auto-detect (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "auto_hd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                // Unlike the PAL auto-detect entries, the NTSC ones set m_terminated to true.
                c.m_terminated = true;
                // m_isPal is left at false here and in every later NTSC entry.
                c.m_format_type = FormatType.NTSC_Auto_SDI_HD;
                m_MasterList.Add(c);
                #endregion auto_hd_SDI_NTSC

                #region auto_sd_SDI_NTSC
                c = new ConnectionFormat();
                c.Friendly_Name = "Auto-detect (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "auto_sd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_Auto_SDI_SD;
                m_MasterList.Add(c);
                #endregion auto_sd_SDI_NTSC

                #region auto_hd_HDMI_PC_NTSC
                c = new ConnectionFormat();
                c.Friendly_Name = "Auto-detect (HDMI Computer Display)";
                c.m_connection_type = "hdmi_pc";
                c.m_signal_type = "auto_hd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                // The next entry carries the same FormatType, so a lookup for NTSC_AUTO_HDMI_PC
                // returns this "auto_hd" record.
                c.m_format_type = FormatType.NTSC_AUTO_HDMI_PC;
                m_MasterList.Add(c);
                #endregion auto_hd_HDMI_PC_NTSC

                #region auto_sd_HDMI_PC_NTSC
                c = new ConnectionFormat();
                c.Friendly_Name = "Auto-detect (HDMI Computer Display)";
                c.m_connection_type = "hdmi_pc";
                c.m_signal_type = "auto_sd";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                // A duplicate FormatType, so GetConnectionFormat never returns this "auto_sd"
                // record.
                c.m_format_type = FormatType.NTSC_AUTO_HDMI_PC;
                m_MasterList.Add(c);
                #endregion auto_sd_HDMI_PC_NTSC

                #region 2160_p60_NTSC_SDI
                c = new ConnectionFormat();
                // The display name reads 59.94p, while the stored token is "60".
                c.Friendly_Name = "2160p/59.94p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "2160p";
                c.m_sample_rate = "60";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_2160p_60_SDI;
                m_MasterList.Add(c);
                #endregion 2160_p60_NTSC

                #region 2160_psf60_NTSC_SDI
                c = new ConnectionFormat();
                // The display name reads 29.97PsF, while the token is "30_psf".
                c.Friendly_Name = "2160p/29.97PsF (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "2160p";
                c.m_sample_rate = "30_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_2160p_30psf_SDI;
                m_MasterList.Add(c);
                #endregion 2160_psf60_NTSC_SDI

                #region 1080_p60_NTSC_SDI
                c = new ConnectionFormat();
                // Every NTSC entry from here to the alpha entry sets m_terminated to true.
                c.Friendly_Name = "1080/59.94p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "60";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_60_SDI;
                m_MasterList.Add(c);
                #endregion 1080_p60_NTSC_SDI

                #region 1080_p30_NTSC_SDI
                c = new ConnectionFormat();
                // NTSC_1080p_SDI has no rate in its name. The rate for this entry is only in
                // m_sample_rate, "30".
                c.Friendly_Name = "1080/29.97p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_SDI;
                m_MasterList.Add(c);
                #endregion 1080_p30_NTSC_SDI

                #region 1080_p30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/29.97p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_Multi;
                m_MasterList.Add(c);
                #endregion 1080_p30_NTSC_SDI_COMP

                #region 1080_p24_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/23.98p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_24_SDI;
                m_MasterList.Add(c);
                #endregion 1080_p24_NTSC_SDI

                #region 1080_p24psf_NTSC_SDI
                c = new ConnectionFormat();
                // "Telecine" appears only in the display name. In the data, this entry differs
                // from the plain 1080/23.98p SDI entry by its "24_psf" rate token and its
                // FormatType.
                c.Friendly_Name = "1080/23.98p Telecine (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_24psf_SDI;
                m_MasterList.Add(c);
                #endregion 1080_p24psf_NTSC_SDI

                #region 1080_p24psf_NTSC_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/23.98p Telecine (Component)";
                // The component Telecine entry sets m_can_terminate to true, like the other
                // component entries.
                c.m_connection_type = "component";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_24psf_Component;
                m_MasterList.Add(c);
                #endregion 1080_p24psf_NTSC_COMP

                #region 1080_psf30_NTSC_COMP
                c = new ConnectionFormat();
                // Paired with the SDI entry below. Both store rate "30_psf" and differ in
                // connection type, termination capability and FormatType.
                c.Friendly_Name = "1080/29.97PsF (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "30_psf"; 
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_30psf_Component;
                m_MasterList.Add(c);
                #endregion 1080_psf30_NTSC_COMP

                #region 1080_psf30_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/29.97PsF (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "30_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_30psf_SDI;
                m_MasterList.Add(c);
                #endregion 1080_psf30_NTSC_SDI
                
                #region 1080_p24_NTSC_SDI_COMP
                c = new ConnectionFormat();
                // The SDI-plus-Component variant of 1080/23.98p. The connection type is "hd-sdi",
                // so its label is "SDI".
                c.Friendly_Name = "1080/23.98p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_24_Multi;
                m_MasterList.Add(c);
                #endregion 1080_p24_NTSC_SDI_COMP

                #region 1080_p24psf_NTSC_SDI_COMP
                c = new ConnectionFormat();
                // The SDI-plus-Component Telecine variant, with the same "24_psf" token as the
                // SDI-only one.
                c.Friendly_Name = "1080/23.98p Telecine (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "24_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_24psf_Multi;
                m_MasterList.Add(c);
                #endregion 1080_p24psf_NTSC_SDI_COMP

                #region 1080_psf30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "1080/29.97PsF (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080p";
                c.m_sample_rate = "30_psf";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080p_30psf_Multi;
                m_MasterList.Add(c);
                #endregion 1080_psf30_NTSC_SDI_COMP

                #region 1080_i30_NTSC_COMP
                c = new ConnectionFormat();
                // Same display name as the PAL 1080i component entry. This one stores rate "30"
                // and leaves m_isPal false.
                c.Friendly_Name = "1080i (Component)";
                c.m_connection_type = "component"; 
                c.m_signal_type = "1080i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true; 
                c.m_terminated = true; 
                c.m_format_type = FormatType.NTSC_1080i_Component;
                // NTSC interlaced entries set only m_isInterlaced, since m_isPal stays false.
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i30_NTSC_COMP

                #region 1080_i30_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "1080i (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_1080i_SDI;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i30_NTSC_SDI

                #region 1080_i30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "1080i (SDI, Component)";
                // The connection type here is "hd-sdi", so ConnectionTypeFirendlyName gives "SDI"
                // for this 1080i SDI-plus-Component entry.
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "1080i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false; 
                c.m_terminated = true; 
                c.m_format_type = FormatType.NTSC_1080i_Multi; 
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 1080_i30_NTSC_SDI_COMP

                #region 720_p60_NTSC_COMP
                c = new ConnectionFormat();
                // Shares the display name "720p (Component)" with the PAL entry; the stored rate
                // "60" differs.
                c.Friendly_Name = "720p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                c.m_sample_rate = "60";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_Component;
                m_MasterList.Add(c);
                #endregion 720_p60_NTSC_COMP

                #region 720_p60_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "720p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "60";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_SDI;
                m_MasterList.Add(c);
                #endregion 720_p60_NTSC_SDI

                #region 720_p60_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "60";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_Multi;
                m_MasterList.Add(c);
                #endregion 720_p60_NTSC_SDI_COMP

                #region 720_p30_NTSC_SDI
                c = new ConnectionFormat();
                // The 29.97p 720 group stores rate "30" and follows the SDI, Component,
                // SDI-plus-Component order used for the 720 groups.
                c.Friendly_Name = "720/29.97p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_30_SDI;
                m_MasterList.Add(c);
                #endregion 720_p30_NTSC_SDI

                #region 720_p30_NTSC_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/29.97p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_30_Component;
                m_MasterList.Add(c);
                #endregion 720_p30_NTSC_COMP

                #region 720_p30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/29.97p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_30_Multi;
                m_MasterList.Add(c);
                #endregion 720_p30_NTSC_SDI_COMP

                #region 720_p24_NTSC_SDI
                c = new ConnectionFormat();
                // The 23.98p 720 group stores rate "24".
                c.Friendly_Name = "720/23.98p (SDI)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_24_SDI;
                m_MasterList.Add(c);
                #endregion 720_p24_NTSC_SDI

                #region 720_p24_NTSC_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/23.98p (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_24_Component;
                m_MasterList.Add(c);
                #endregion 720_p24_NTSC_COMP

                #region 720_p24_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "720/23.98p (SDI, Component)";
                c.m_connection_type = "hd-sdi";
                c.m_signal_type = "720p";
                c.m_sample_rate = "24";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_720_24_Multi;
                m_MasterList.Add(c);
                #endregion 720_p24_NTSC_SDI_COMP

                #region 480_16x9_p30_NTSC_SDI
                c = new ConnectionFormat();
                // NTSC progressive SD entries use "sdi", set m_isSD to true and set m_isInterlaced
                // to false explicitly.
                c.Friendly_Name = "480p, 16:9, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "480p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480p_16_9_SDI;
                c.m_isSD = true;
                c.m_isInterlaced = false;
                m_MasterList.Add(c);
                #endregion 480_16x9_p30_NTSC_SDI

                #region 480_4x3_p30_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "480p, 4:3, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "480p";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480p_4_3_SDI;
                c.m_isSD = true;
                c.m_isInterlaced = false;
                m_MasterList.Add(c);
                #endregion 480_4x3_p30_NTSC_SDI

                #region 480_16x9_i30_NTSC_COMP
                c = new ConnectionFormat();
                // The 480i 16:9 block follows the same six-entry order as the 576i blocks:
                // Component, SDI, Y/C, Composite, SDI-plus-Component, SDI-plus-Y/C.
                c.Friendly_Name = "480i, 16:9, (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_Component;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_COMP

                #region 480_16x9_i30_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 16:9, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_SDI;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_SDI

                #region 480_16x9_i30_NTSC_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 16:9, (Y/C)";
                c.m_connection_type = "y/c";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_YC;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_YC

                #region 480_16x9_i30_NTSC_Composite
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 16:9, (Composite)";
                c.m_connection_type = "composite";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                // Unlike its PAL 16:9 counterpart, this composite entry sets m_terminated to true.
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_Composite;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_Composite

                #region 480_16x9_i30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 16:9, (SDI, Component)";
                // The SDI-plus-Component entry uses connection type "component", so its label is
                // "Component".
                c.m_connection_type = "component";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_MultiComponent;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_SDI_COMP

                #region 480_16x9_i30_NTSC_SDI_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 16:9, (SDI, Composite + Y/C)";
                // The SDI-plus-Y/C entry uses "y/c", so its label is "Composite + Y/C".
                c.m_connection_type = "y/c"; 
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "16:9";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_16_9_MultiYC;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_16x9_i30_NTSC_SDI_YC

                #region 480_4x3_i30_NTSC_COMP
                c = new ConnectionFormat();
                // The 480i 4:3 block repeats the 16:9 block above with aspect ratio "4:3" and 4_3
                // FormatType values.
                c.Friendly_Name = "480i, 4:3, (Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_Component;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_COMP

                #region 480_4x3_i30_NTSC_SDI
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 4:3, (SDI)";
                c.m_connection_type = "sdi";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = false;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_SDI;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_SDI

                #region 480_4x3_i30_NTSC_YC
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 4:3, (Y/C)";
                c.m_connection_type = "y/c";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_YC;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_YC

                #region 480_4x3_i30_NTSC_Composite
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 4:3, (Composite)";
                c.m_connection_type = "composite";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_Composite;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_Composite

                #region 480_4x3_i30_NTSC_SDI_COMP
                c = new ConnectionFormat();
                c.Friendly_Name = "480i, 4:3, (SDI, Component)";
                c.m_connection_type = "component";
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_MultiComponent;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_SDI_COMP

                #region 480_4x3_i30_NTSC_SDI_YC
                c = new ConnectionFormat();
                // The last NTSC entry. Only the alpha entry and the closing entry follow.
                c.Friendly_Name = "480i, 4:3, (SDI, Composite + Y/C)";
                c.m_connection_type = "y/c"; 
                c.m_signal_type = "480i";
                c.m_sample_rate = "30";
                c.m_aspectratio = "4:3";
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.NTSC_480_4_3_MultiYC;
                c.m_isSD = true;
                c.m_isInterlaced = true;
                m_MasterList.Add(c);
                #endregion 480_4x3_i30_NTSC_SDI_YC


                #region Alpha Channel
                c = new ConnectionFormat();
                // Set through the property, so it gets an XML name with spaces replaced by
                // underscores.
                c.Friendly_Name = "Act as Input _i_ Alpha Channel";
                // "alpha" is not a key in ConnectionTypeFriendlyNames, so its label comes back as
                // "alpha".
                c.m_connection_type = "alpha";
                // Signal type, sample rate and aspect ratio are set to empty strings, not left
                // null, so string calls on these fields do not throw for this entry.
                c.m_signal_type = "";
                c.m_sample_rate = "";
                c.m_aspectratio = "";
                // Neither m_isPal nor m_isSD is set here, so both stay false.
                c.m_can_terminate = true;
                c.m_terminated = true;
                c.m_format_type = FormatType.Alpha;
                m_MasterList.Add(c);
                #endregion Alpha Channel

                c = new ConnectionFormat();
                // The closing entry writes the backing field directly. Its XML_Friendly_Name stays
                // null, and its connection type, signal type, rate and aspect ratio are all null.
                c.m_Friendly_Name = "";
                // Tags the final list entry with FormatType.Count.
                // GetConnectionFormat(FormatType.Count) finds this entry and returns a copy whose
                // name is the empty string, not the null used by that method's no-match result.
                c.m_format_type = FormatType.Count;
                m_MasterList.Add(c);
            }

            // Returns the cached list itself, not a copy, so every caller sees the same object,
            // including any entries another caller has added or replaced.
            return m_MasterList;

        }


        /// <summary>
        /// Builds a new value field by field from the source and returns it. Because the struct is
        /// passed and returned by value, the result shares no storage with the source except the
        /// string references, and strings cannot be changed in place.
        /// </summary>
        public static ConnectionFormat Copy(ConnectionFormat source)
        {
            ConnectionFormat c = new ConnectionFormat();
            // Assigns the backing field rather than Friendly_Name, so the setter does not run and
            // m_XML_Friendly_Name keeps its default in the result.
            c.m_Friendly_Name = source.m_Friendly_Name;
            c.m_connection_type = source.m_connection_type;
            c.m_signal_type = source.m_signal_type;
            c.m_sample_rate = source.m_sample_rate;
            // m_can_terminate and m_terminated are copied as separate values, so a copy keeps any
            // combination the source had.
            c.m_can_terminate = source.m_can_terminate;
            c.m_terminated = source.m_terminated;
            c.m_aspectratio = source.m_aspectratio;
            c.m_format_type = source.m_format_type;
            c.m_isSD = source.m_isSD;
            c.m_isInterlaced = source.m_isInterlaced;
            c.m_isPal = source.m_isPal;
            return c;
        }

        /// <summary>
        /// Looks up a format by its FormatType. The list is built on demand, entries are checked in
        /// list order, and the first match wins. When several entries share a FormatType, such as
        /// the two PAL_AUTO_HDMI_PC entries, the earlier one (the "auto_hd" record) is returned.
        /// </summary>
        public static ConnectionFormat GetConnectionFormat(FormatType type)
        {
            // GetMasterList builds the list if this is the first access, so this method can be
            // called without any setup.
            foreach (ConnectionFormat itr in ConnectionFormat.GetMasterList())
            {
                // Compares only m_format_type. Names, connection types and rates play no part in
                // the match.
                if (itr.m_format_type == type)
                {
                    // The return happens inside the loop, so the scan stops at the first match.
                    return Copy(itr);
                }
            }
            // Reached only when no entry has the requested type. The result has FormatType.Count,
            // a null name, and null or false in every other field, so reading
            // ConnectionTypeFirendlyName on it throws at the dictionary lookup.
            return new ConnectionFormat() { m_format_type = FormatType.Count, m_Friendly_Name = null };            
        }

        /// <summary>
        /// Maps connection-type tokens to display labels. Both "hd-sdi" and "sdi" map to "SDI".
        /// Lookups use the default string comparer, so keys must match exactly, case included. The
        /// dictionary is a public static field that any code can change or replace.
        /// </summary>
        public static Dictionary<string, string> ConnectionTypeFriendlyNames = new Dictionary<string, string>()
        {
             {"component",    "Component"},
             {"hd-sdi",       "SDI"},
             {"y/c",          "Composite + Y/C"},
             {"sdi",          "SDI"},
             {"composite",    "Composite"},
             {"hdmi",         "Hdmi"},
        };

        /// <summary>
        /// Resolves this record's m_connection_type through the static lookup. On a default value
        /// or the closing list entry, m_connection_type is null, and the lookup throws
        /// ArgumentNullException.
        /// </summary>
        public string ConnectionTypeFirendlyName
        {
            get
            {
                return GetConnectionTypeFirendlyName(this.m_connection_type);
            }
        }

        /// <summary>
        /// Returns the mapped label for a known token and the token itself otherwise. For example,
        /// "y/c" gives "Composite + Y/C", while "hdmi_pc" and "alpha" come back unchanged.
        /// </summary>
        public static string GetConnectionTypeFirendlyName(string connectionType)
        {
            // ContainsKey runs before the indexer, so an unknown token never reaches the indexer's
            // KeyNotFoundException. A null argument throws ArgumentNullException from ContainsKey.
            return ConnectionFormat.ConnectionTypeFriendlyNames.ContainsKey(connectionType) ?
                ConnectionFormat.ConnectionTypeFriendlyNames[connectionType] : connectionType;
        }
    }
}
