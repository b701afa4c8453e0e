/*
 * Provides a base top bar control whose members all return neutral values: null, false, 0.0 or
 * true for RequestExit, with setters and actions that do nothing. Code that holds only this base
 * type gets these defaults unless a subclass overrides the members.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using System.Runtime.CompilerServices;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.Ext;
using Components.UI.Macros;
using Components.UI.RemoteStreaming;
using Components.UI.Services;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Record;
using Components.UI.LegacyServices;

using Framework.Publishing.PublishingInternal;
using FrameWork.Versions.CLR;

using Processing.FileReader.Main;
using Framework.UI.Admin;
using Components.UI.AudioMixer;
using Framework.UI.Localization;

namespace Modules.UI
{
    public class TopBar : UserControl
    {
        /// <summary>
        /// The getter always returns 0.0 and the setter discards its value.
        /// </summary>
        public virtual double BoostNonNativeClipsDb
        {
            get { return 0.0; }
            set { }
        }

        /// <summary>
        /// These getters return null on the base class, so callers must handle a null result.
        /// </summary>
        public virtual TcMenuController MenuController { get { return null; } }
        public virtual RecordConfiguration RecordConfig { get { return null; } }
        public virtual MenuItem WorkspacesMenu { get { return null; } }
        public virtual OnyxToggleButton RecordButton { get { return null; } }
        public virtual StreamingButton StreamingButton { get { return null; } }
        public virtual ProcessAutoPlay ProcAutoPlay { get { return null; } set { } }
        public virtual SwitcherEventsServer SwitEventServer { get { return null; } set { } }
        public virtual IAudioMixer Audiomixer { get { return null; } set { } }
        /// <summary>
        /// Registering does nothing here, so the handler is never called by the base class.
        /// </summary>
        public virtual void AddValueChangedToBoostNonNative(object sender, EventHandler handler) { }
        /// <summary>
        /// Every option reads as off on the base class.
        /// </summary>
        public virtual bool GetOption(MenuOption option) { return false; }

        /// <summary>
        /// Asked before the main window closes. The base bar has nothing open, so closing may go on.
        /// </summary>
        public virtual bool RequestExit() { return true; }

        /// <summary>
        /// Does nothing on the base class, whatever the argument.
        /// </summary>
        public virtual void ClipToPrimary(bool turnOn) { }
    }
}
