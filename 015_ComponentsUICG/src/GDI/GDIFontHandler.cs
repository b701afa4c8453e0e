using System.Collections.Generic;
using Processing.Text.CLR;

namespace Components.UI.CG.GDI
{
    public class GDIFontHandler
    {
        private Dictionary<string, MappedFont> _WPFFont;
        private SortedDictionary<string, MappedFont> _WPFSortedFont;

        static private GDIFontHandler m_GDIFontHandlerSingleton = null;
        /// <summary>
        /// The lock object is created once and never replaced.
        /// </summary>
        static private volatile object m_HandlerSync = new object(); // for locking a mutex... must be a reference

        public static GDIFontHandler GetHandler()
        {
            // The lock makes sure only one thread builds the font map; later callers get the same
            // instance.
            lock (m_HandlerSync)
            {
                if (m_GDIFontHandlerSingleton == null)
                {
                    m_GDIFontHandlerSingleton = new GDIFontHandler();
                    m_GDIFontHandlerSingleton.Initialize();
                }
            }
            return m_GDIFontHandlerSingleton;
        }

        private void Initialize()
        {
            _WPFFont = PageEditor.BuildGdiFontMap();
            // A second, key-sorted copy is kept so Fonts() can return it without sorting on each
            // call.
            _WPFSortedFont = new SortedDictionary<string, MappedFont>(_WPFFont);
        }

        /// <summary>
        /// Null or empty names return an empty MappedFont; an unknown name returns null, which
        /// the editors take as a font that is not installed.
        /// </summary>
        public MappedFont GetMapped(string gdiName)
        {
            if (string.IsNullOrEmpty(gdiName))
                return new MappedFont();
            MappedFont mappedFont = new MappedFont();
            // TryGetValue overwrites mappedFont with the default on a miss, which for a reference
            // type would be null.
            _WPFFont.TryGetValue(gdiName, out mappedFont);
            return mappedFont;
        }

        public SortedDictionary<string, MappedFont> Fonts()
        {
            // The shared sorted map is returned as is, so callers changing it change it for
            // everyone.
            return _WPFSortedFont;
        }
    }
}
