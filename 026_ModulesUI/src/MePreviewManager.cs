/*
 * Keeps two preview indices, one for ME and one for web, each pointing at a position in the list
 * given to the constructor. The constructor restores both indices from session attributes. Every
 * accepted change, whether it comes from the properties or from a shortcut, is written back to the
 * session and pushed to the shortcut state, so the three stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Switcher;

namespace Modules.UI
{
    public class MePreviewManager : DependencyObject
    {
        public const string ME_PREVIEW_SHORTCUT = "me_preview_index";
        public const string WEB_PREVIEW_SHORTCUT = "web_preview_index";

        private int _meIndex = 0;

        private int _webIndex = 0;

        List<ISwitcherViewModel> _meList = null;

        SessionHandler _session = SessionHandler.GetSessionHandler();

        Shortcuts _shortcuts = Shortcuts.GetShortcuts();

        public MePreviewManager(List<ISwitcherViewModel> mes)
        {
            _meList = mes;

            // When the attribute is missing or not numeric, TryParse yields 0, so the first
            // position is chosen as long as the list is not empty.
            int me = 0;
            var size = _session.GetAttribute(ME_PREVIEW_SHORTCUT);
            Int32.TryParse(size, out me);
            ProcessMeIndex(me);
            _shortcuts.AttachToShortcut(ME_PREVIEW_SHORTCUT, OnShortcutTriggered);

            int web = 0;
            var websize = _session.GetAttribute(WEB_PREVIEW_SHORTCUT);
            Int32.TryParse(websize, out web);
            ProcessWebIndex(web);
            _shortcuts.AttachToShortcut(WEB_PREVIEW_SHORTCUT, OnWebShortcutTriggered);
        }

        public int MeIndex
        {
            get
            {
                return _meIndex;
            }
            set
            {
                ProcessMeIndex(value);
            }
        }

        public int WebIndex
        {
            get
            {
                return _webIndex;
            }
            set
            {
                ProcessWebIndex(value);
            }
        }

        /// <summary>
        /// Values outside the list are ignored and the previous index is kept. With three entries,
        /// 5 or -1 leave _meIndex unchanged, while 2 is stored and saved as "2".
        /// </summary>
        private void ProcessMeIndex(int newIndex)
        {
            if ((newIndex >= 0) && (newIndex < _meList.Count()))
            {
                _meIndex = newIndex;
                _session.SetAttribute(ME_PREVIEW_SHORTCUT, _meIndex.ToString(), false);
                _shortcuts.SetState(ME_PREVIEW_SHORTCUT, _meIndex);
            }
        }

        /// <summary>
        /// The web index is bounded by the same list count as the ME index.
        /// </summary>
        private void ProcessWebIndex(int newIndex)
        {
            if ((newIndex >= 0) && (newIndex < _meList.Count()))
            {
                _webIndex = newIndex;
                _session.SetAttribute(WEB_PREVIEW_SHORTCUT, _webIndex.ToString(), false);
                _shortcuts.SetState(WEB_PREVIEW_SHORTCUT, _webIndex);
            }
        }

        /// <summary>
        /// Shortcut values that are not Int32 are dropped and the index stays as it was.
        /// </summary>
        private void OnShortcutTriggered(Object sender, ShortcutEventArgs e)
        {
            if (e.Value is Int32)
            {
                ProcessMeIndex((Int32)e.Value);
            }
        }

        private void OnWebShortcutTriggered(Object sender, ShortcutEventArgs e)
        {
            if (e.Value is Int32)
            {
                ProcessWebIndex((Int32)e.Value);
            }
        }

    }
}
