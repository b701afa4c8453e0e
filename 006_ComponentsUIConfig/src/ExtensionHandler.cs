/*
 * Keeps one process-wide registry of file suffixes grouped by media kind, filled from an XML
 * config and queried either by kind or by suffix. GetExtensionHandler hands out the single
 * instance. ParseExtensionsXML reads each extension element, gives its suffix a leading dot, maps
 * its type text to a FilterType and calls AddExtension. AddExtension lowercases the suffix, files
 * it under that kind and, when flagged, also in the hidden list. GetExtensions returns one kind's
 * list or builds combined lists for the aggregate kinds, and GetExtensionType searches those lists
 * to name a suffix's kind. Lists are created on first touch, so GetExtensions and
 * GetHiddenExtensions never return null.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Collections;

namespace Components.UI.Config
{
    public class ExtensionHandler
    {
        /// <summary>
        /// Single shared instance, created on the first call of GetExtensionHandler.
        /// </summary>
        private static ExtensionHandler m_ExtensionHandler = null;
        /// <summary>
        /// Static lock that guards both singleton creation and each XML load.
        /// </summary>
        private static Object m_ExtensionLock = new Object();

		/// <summary>
		/// Values below Count name the kinds with their own stored list, except
		/// LiveGraphicsEffects, which AddExtension and GetExtensions give no list. Count bounds the
		/// loop that builds All. The numeric order matters because GetExtensionType tests kinds in
		/// ascending value, so the first kind holding a suffix wins.
		/// </summary>
		public enum FilterType
		{
			Unknown = 0,
			Video = 1,
			Stills = 2,
			Titles = 3,
			Audio = 4,
			VirtualSets = 5,
			Transitions = 6,
			OverlayEffect = 7,
			AnimationStore = 8,
			FramebufferAnimations = 9,
			Borders = 10,
            LiveGraphicsEffects = 11,
			LensFlares = 12,
			Count = 13,
			// Kinds the file browsers name, after the sentinel. Still, Clips and Sounds read the Stills, Video and
			// Audio lists, All every list (GetExtensions); the others hold no list here.
			Spotlight = 14,
			Plugins = 15,
			Still = 16,
			Sounds = 17,
			Session = 18,
			Music = 19,
			Logo = 20,
			ISO = 21,
			HTML = 22,
			GFX = 23,
			Archives = 24,
			Camera = 25,
			Clips = 26,
			Cg = 27,
			Event = 28,
			Export = 29,
			Graphics = 30,
			OriginalMedia = 31,
			Shows = 32,
			All = 33,
			// Names the frame buffer items use; MEDIA is the video clips and the stills together, TITLE the title
			// files a frame buffer takes (FBBinDataItem: a static .cgxml, an animated .livegfx).
			OUTPUT = 34,
			MEDIA = 35,
			TITLE = 36
		}

		/// <summary>
		/// One lowercase, dot-led suffix list per kind. Each is null until first added to or read,
		/// and AddExtension keeps each free of duplicates.
		/// </summary>
		private ArrayList m_VideoExtensions;
		private ArrayList m_StillsExtensions;
		private ArrayList m_TitlesExtensions;
		private ArrayList m_AudioExtensions;
		private ArrayList m_VirtualSetsExtensions;
		private ArrayList m_TransitionsExtensions;
		private ArrayList m_OverlayEffects;
		private ArrayList m_AnimationStores;
		private ArrayList m_FrameBufferAnimations;
		private ArrayList m_Borders;
		private ArrayList m_LenseFlares;
		/// <summary>
		/// Suffixes flagged hide_extension under any kind. An entry stays once added, even if a
		/// later entry for the same suffix is not flagged.
		/// </summary>
		private ArrayList m_HiddenExtensions;

		/// <summary>
		/// Lowercases the suffix and appends it to the given kind's list unless already present, so
		/// ".MOV" under Video stores ".mov" once however often it is added. Kinds without a branch,
		/// such as Unknown or LiveGraphicsEffects, store nothing here, yet a hidden flag still
		/// records the suffix. No dot is added here; ParseExtensionsXML adds it before calling.
		/// </summary>
		public void AddExtension(string suffix, FilterType filter, bool isExtensionHidden)
		{
			string lsufix = suffix.ToLower();
			
			if (filter == FilterType.Video)
			{
				if (m_VideoExtensions == null) { m_VideoExtensions = new ArrayList(); }
				if (!m_VideoExtensions.Contains(lsufix)) { m_VideoExtensions.Add(lsufix); }
			}
			else if (filter == FilterType.Audio)
			{
				if (m_AudioExtensions == null) { m_AudioExtensions = new ArrayList(); }
				if (!m_AudioExtensions.Contains(lsufix)) { m_AudioExtensions.Add(lsufix); }
			}
			else if (filter == FilterType.Stills)
			{
				if (m_StillsExtensions == null) { m_StillsExtensions = new ArrayList(); }
				if (!m_StillsExtensions.Contains(lsufix)) { m_StillsExtensions.Add(lsufix); }
			}
			else if (filter == FilterType.VirtualSets)
			{
				if (m_VirtualSetsExtensions == null) { m_VirtualSetsExtensions = new ArrayList(); }
				if (!m_VirtualSetsExtensions.Contains(lsufix)) { m_VirtualSetsExtensions.Add(lsufix); }
			}
			else if (filter == FilterType.Transitions)
			{
				if (m_TransitionsExtensions == null) { m_TransitionsExtensions = new ArrayList(); }
				if (!m_TransitionsExtensions.Contains(lsufix)) { m_TransitionsExtensions.Add(lsufix); }
			}
            else if (filter == FilterType.Titles)
			{
				if (m_TitlesExtensions == null) { m_TitlesExtensions = new ArrayList(); }
				if (!m_TitlesExtensions.Contains(lsufix)) { m_TitlesExtensions.Add(lsufix); }
			}
			else if (filter == FilterType.OverlayEffect)
			{
				if (m_OverlayEffects == null) { m_OverlayEffects = new ArrayList(); }
				if (!m_OverlayEffects.Contains(lsufix)) { m_OverlayEffects.Add(lsufix); }
			}
			else if (filter == FilterType.AnimationStore)
			{
				if (m_AnimationStores == null) { m_AnimationStores = new ArrayList(); }
				if (!m_AnimationStores.Contains(lsufix)) { m_AnimationStores.Add(lsufix); }
			}
			else if (filter == FilterType.FramebufferAnimations)
			{
				if (m_FrameBufferAnimations == null) { m_FrameBufferAnimations = new ArrayList(); }
				if (!m_FrameBufferAnimations.Contains(lsufix)) { m_FrameBufferAnimations.Add(lsufix); }
			}
			else if (filter == FilterType.Borders)
			{
				if (m_Borders == null) { m_Borders = new ArrayList(); }
				if (!m_Borders.Contains(lsufix)) { m_Borders.Add(lsufix); }
			}
			else if (filter == FilterType.LensFlares)
			{
				if (m_LenseFlares == null) { m_LenseFlares = new ArrayList(); }
				if (!m_LenseFlares.Contains(lsufix)) { m_LenseFlares.Add(lsufix); }
			}

			// Hiding is recorded apart from the kind, so one flagged entry hides the suffix for
			// every kind that lists it.
			if (isExtensionHidden)
			{
				if (m_HiddenExtensions == null) { m_HiddenExtensions = new ArrayList(); }
				if (!m_HiddenExtensions.Contains(lsufix)) { m_HiddenExtensions.Add(lsufix); }
			}
		}

		/// <summary>
		/// Walks every FilterType in ascending value and returns the first whose list holds the
		/// lowercased suffix, so .psd, kept in both Stills and Borders, reports Stills. The dot
		/// must be included: ".PNG" becomes ".png" and matches Stills, while "png" gives Unknown. A
		/// suffix found only in the fixed TITLE pair, such as .cgxml, comes back as TITLE. Each
		/// probe goes through GetExtensions, which creates missing lists and rebuilds the aggregate
		/// lists.
		/// </summary>
		public ExtensionHandler.FilterType GetExtensionType(string ext)
		{
			foreach (FilterType val in Enum.GetValues(typeof(FilterType)))
			{
				if(GetExtensions(val) != null)
				{
					if (GetExtensions(val).Contains(ext.ToLower()))
					{
						return val;
					}
				}
			}

			return FilterType.Unknown;
		}
		
		/// <summary>
		/// Returns the stored list itself, so changes made by the caller change what
		/// IsExtensionHidden reports.
		/// </summary>
		public ArrayList GetHiddenExtensions()
		{
			if (m_HiddenExtensions == null) { m_HiddenExtensions = new ArrayList(); }
			return m_HiddenExtensions;
		}

		/// <summary>
		/// Compares ext as given against the lowercase stored suffixes, so callers pass the dot-led
		/// lowercase form, such as ".psd".
		/// </summary>
		public bool IsExtensionHidden(string ext)
		{
			// No list yet means nothing was flagged. The list is created so later calls take the
			// Contains path.
			if(m_HiddenExtensions == null)
			{
				m_HiddenExtensions = new ArrayList();
				return false;
			}

			return m_HiddenExtensions.Contains(ext);			
		}

		/// <summary>
		/// For a single stored kind this hands back the live list, so a caller that adds to it
		/// changes the registry; MEDIA, TITLE and All build a fresh list on each call. Any kind not
		/// handled, including Unknown, LiveGraphicsEffects and the browser names other than Still,
		/// Clips, Sounds and All, gets a new empty list.
		/// </summary>
		public ArrayList GetExtensions(FilterType filter)
		{
			if (filter == FilterType.Video)
			{
				if (m_VideoExtensions == null) {m_VideoExtensions = new ArrayList();}
				return m_VideoExtensions;
			}
			else if (filter == FilterType.Stills)
			{
				if (m_StillsExtensions == null) { m_StillsExtensions = new ArrayList(); }
				return m_StillsExtensions;				
			}
			else if (filter == FilterType.Titles)
			{ 
				if (m_TitlesExtensions == null) {m_TitlesExtensions = new ArrayList();}
				return m_TitlesExtensions;
			}
			else if (filter == FilterType.Audio)
			{
				if (m_AudioExtensions == null) {m_AudioExtensions = new ArrayList();}
				return m_AudioExtensions;
			}
			else if (filter == FilterType.VirtualSets)
			{
				if (m_VirtualSetsExtensions == null) {m_VirtualSetsExtensions = new ArrayList();}
				return m_VirtualSetsExtensions;
			}
			else if (filter == FilterType.Transitions)
			{
				if (m_TransitionsExtensions == null) {m_TransitionsExtensions = new ArrayList();}
				return m_TransitionsExtensions;			
			}
			else if (filter == FilterType.OverlayEffect)
			{
				if (m_OverlayEffects == null) {m_OverlayEffects = new ArrayList();}
				return m_OverlayEffects;				
			}
			else if (filter == FilterType.AnimationStore)
			{
				if (m_AnimationStores == null) {m_AnimationStores = new ArrayList();}
				return m_AnimationStores;				
			}
			else if (filter == FilterType.FramebufferAnimations)
			{
				if (m_FrameBufferAnimations == null) {m_FrameBufferAnimations = new ArrayList();}
				return m_FrameBufferAnimations;				
			}
			else if (filter == FilterType.Borders)
			{
				if (m_Borders == null) {m_Borders = new ArrayList();}
				return m_Borders;				
			}
			else if (filter == FilterType.LensFlares)
			{
				if (m_LenseFlares == null) {m_LenseFlares = new ArrayList();}
				return m_LenseFlares;				
			}
			else if (filter == FilterType.MEDIA)
			{
				// Video comes first, then Stills. With Video {.mp4} and Stills {.png} the result
				// is [.mp4, .png], and a suffix held by both appears twice.
				var media = new ArrayList(GetExtensions(FilterType.Video));
				media.AddRange(GetExtensions(FilterType.Stills));
				return media;
			}
			else if (filter == FilterType.TITLE)
			{
				// Fixed pair, not read from the config, so loading a file never changes it.
				return new ArrayList { ".cgxml", ".livegfx" };
			}
			else if (filter == FilterType.Still || filter == FilterType.Clips || filter == FilterType.Sounds)
			{
				// Maps the browser name to its stored kind and returns that kind's live list.
				return GetExtensions(filter == FilterType.Still ? FilterType.Stills : filter == FilterType.Clips ? FilterType.Video : FilterType.Audio);
			}
			else if (filter == FilterType.All)
			{
				var all = new ArrayList();
				// Covers values 1 through 12, so the browser names and MEDIA/TITLE, which sit past
				// Count, are left out. Suffixes held by several kinds appear once per kind.
				for (var kind = FilterType.Video; kind < FilterType.Count; kind++) { all.AddRange(GetExtensions(kind)); }
				return all;
			}
			return new ArrayList();
		}

        /// <summary>
        /// Double-checked creation. The unlocked test skips the lock once the instance exists, and
        /// the second test inside the lock stops two first callers from each creating one.
        /// </summary>
        public static ExtensionHandler GetExtensionHandler()
        {
            if (m_ExtensionHandler == null)
            {
                lock (m_ExtensionLock)
                {
                    if (m_ExtensionHandler == null)
                    {
                        m_ExtensionHandler = new ExtensionHandler();
                    }
                }
            }
            return m_ExtensionHandler;
        }

        /// <summary>
        /// Returns without change when the file is missing or its root is not &lt;extensions&gt;;
        /// malformed XML surfaces as the exception from XElement.Load. The whole load holds the
        /// static lock, so concurrent loads do not interleave. Entries add to what is already
        /// stored, so loading two files merges them.
        /// </summary>
        public void ParseExtensionsXML(String cfg_filename_path)
        {
            lock (m_ExtensionLock)
            {
                if (System.IO.File.Exists(cfg_filename_path))
                {
                    XElement filetypes;
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // With DTDs skipped and no resolver set, the reader fetches no external
                    // entities or files named in the document.
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(cfg_filename_path, readerSettings))
                    {
                        filetypes = XElement.Load(reader);
                    }
                    if (filetypes != null)
                    {
                        if (filetypes.Name.LocalName.CompareTo("extensions") == 0)
                        {					
                            foreach (XElement node in filetypes.Elements("extension"))
                            {
                                String suffix = "";
                                String type = "";
								bool isExtensionHidden = false;

                                // A missing or empty suffix leaves suffix empty, and the entry is
                                // dropped below. Otherwise a dot is prefixed when absent, so "mp4"
                                // and ".mp4" both become ".mp4".
                                if (node.Attribute("suffix") != null && node.Attribute("suffix").Value.Length > 0)
                                {
                                    if (node.Attribute("suffix").Value[0] != '.')
                                        suffix = "." + node.Attribute("suffix").Value;
                                    else
                                        suffix = node.Attribute("suffix").Value;
                                }

                                if (node.Attribute("type") != null)
                                    type = node.Attribute("type").Value;

								// Only the text true, in any letter case, hides the suffix. Any
								// other value, or a missing attribute, leaves it shown.
								if (node.Attribute("hide_extension") != null)
									isExtensionHidden = node.Attribute("hide_extension").Value.ToLower().CompareTo("true") == 0;

                                ExtensionHandler.FilterType filterType = FilterType.Unknown;

                                // Type names match without regard to case, in singular or plural
                                // form. Anything else stays Unknown and the entry is skipped.
                                if (type.ToLower() == "video") { filterType = FilterType.Video; }
                                else if (type.ToLower() == "audio") { filterType = FilterType.Audio; }
                                else if (type.ToLower() == "still" || type.ToLower() == "stills")
								{
									filterType = FilterType.Stills;
									//Special case for PSD, this is also a border
									if (suffix.Equals(".psd") || suffix.Equals(".psdz")) { AddExtension(suffix, FilterType.Borders, isExtensionHidden); }
								}
                                else if (type.ToLower() == "virtual_set" || type.ToLower() == "virtual_sets") { filterType = FilterType.VirtualSets; }
                                else if (type.ToLower() == "transition" || type.ToLower() == "transitions") { filterType = FilterType.Transitions; }
                                else if (type.ToLower() == "title" || type.ToLower() == "titles") { filterType = FilterType.Titles; }
                                else if (type.ToLower() == "overlay_effect" || type.ToLower() == "overlay_effects") { filterType = FilterType.OverlayEffect; }
                                else if (type.ToLower() == "animation_store" || type.ToLower() == "animation_stores") { filterType = FilterType.AnimationStore; }
                                else if (type.ToLower() == "framebuffer_animation" || type.ToLower() == "framebuffer_animations") { filterType = FilterType.FramebufferAnimations; }
                                else if (type.ToLower() == "live_graphics_effect" || type.ToLower() == "live_graphics_effects") { filterType = FilterType.LiveGraphicsEffects; }
                                else if (type.ToLower() == "lens_flare" || type.ToLower() == "lens_flares") { filterType = FilterType.LensFlares; }

                                // Needs both a known type and a suffix. live_graphics_effect
                                // entries pass this test, but AddExtension keeps them only in the
                                // hidden list when flagged.
                                if (filterType != FilterType.Unknown && !String.IsNullOrEmpty(suffix))
                                {
									AddExtension(suffix, filterType, isExtensionHidden);
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }
    }
}
