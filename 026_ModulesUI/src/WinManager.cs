using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// The window managers that are live; the main window walks them once its configuration has been processed.
    /// </summary>
    public static class WinManager
    {
        public static readonly List<IWinManager> g_instance = new List<IWinManager>();
    }
}
