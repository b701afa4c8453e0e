/*
 * Handles XML messages arriving on the "UI:command" server and exposes the settings they carry. An
 * "exit" message shuts the WPF application down. A "config" message fills the shortcut,
 * extensions, file browser, hardware, audio and net-input properties, then sets IsConfigured and
 * raises Configured on the UI thread. A named manual-reset Win32 event, created in the
 * constructor, is set only when TriggerConfigured is called, so other processes can wait on it.
 * Closing sends "exit" in the other direction, to "Application.Launcher".
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;

using FrameWork.Versions.CLR;
using Framework.UI;
using Components.UI.VideoControls;
using Components.UI.Config;
using Components.UI.Switcher;
using Components.UI;

namespace Components.UI.Ext
{
    /// <summary>
    /// Receives config and exit messages from the launcher and signals the named
    /// "WELLEDEX_UI_CONFIGURED" event.
    /// </summary>
    public class LauncherController : IXmlMessageReceiver, IDisposable
    {
        /// <summary>
        /// Raised on the dispatcher thread after a config message has been applied, with
        /// IsConfigured already true.
        /// </summary>
        public event EventHandler Configured;

        private bool _Disposed = false;
        private XmlCommunicationServer _xmlServer;
        /// <summary>
        /// Handle of the named event, closed by the finalizer.
        /// </summary>
        private IntPtr _configuredEvent = IntPtr.Zero;

        #region Initialization

        public LauncherController()
        {
            IsConfigured = false;
            // These defaults hold until a config message arrives; a message that omits an element
            // leaves the matching properties as they were.
            ExtensionsConfigDirectoryType = FileBowserConfigDirectoryType = ShortcutDirectoryType = DirectoryProperties.ShortcutType.Shortcut;
            ExtensionsConfigFile = FileBrowserConfigFile = ShortcutFileName = string.Empty;
            ShortcutServerName = string.Empty;
            ShortcutOutputCommand = string.Empty;
            // Arguments follow Win32 CreateEvent: no security attributes, manual reset, initially
            // unsignalled. Manual reset keeps the event signalled once it is set, so every waiter
            // sees it.
            _configuredEvent = ExtNativeMethods.CreateEvent(IntPtr.Zero, true, false, "WELLEDEX_UI_CONFIGURED");

            // Registers this object as the receiver, so ReceiveXml is called for messages sent to
            // "UI:command".
            _xmlServer = new XmlCommunicationServer(this, "UI:command", false);
        }

        ~LauncherController()
        {
            ExtNativeMethods.CloseHandle(_configuredEvent);
        }   

        #endregion

        #region Public Methods
        public bool IsConfigured { get; set; }
        public DirectoryProperties.ShortcutType ExtensionsConfigDirectoryType { get; set; }
        public DirectoryProperties.ShortcutType FileBowserConfigDirectoryType { get; set; }
        public string ExtensionsConfigFile { get; set; }
        public string FileBrowserConfigFile { get; set; }
        public DirectoryProperties.ShortcutType ShortcutDirectoryType { get; set; }
        public string ShortcutFileName { get; set; }
        public string ShortcutServerName { get; set; }
        public string ShortcutOutputCommand { get; set; }
        public string NetInputOffsetStr { get; set; }
        public string NetInMediaOffsetStr { get; set; }
        public XElement AudioConfigXml { get; set; }

        public void TriggerConfigured()
        {
            // Signals the named event; because it is manual reset, it also stays set for later
            // waiters.
            ExtNativeMethods.SetEvent(_configuredEvent);
        }


        public void Closing()
        {
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Sending exit", "UI");
            // Asks the launcher process to exit; ReceiveXml handles an exit sent to this side.
            _xmlServer.Send("Application.Launcher", true, new XElement("exit"));
        }
        #endregion

        #region IXmlMessageReceiver Members
        public void ReceiveXml(XElement xml)
        {
            if (xml.Name == "exit")
            {
                // BeginInvoke queues the shutdown at Send, the highest dispatcher priority, and
                // returns without waiting, so the receiving thread is not blocked by the shutdown.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    NetUtilities.ApplicationExited = true;
                    Application.Current.Shutdown();
                }));
            }
            else if (xml.Name == "config")
            {
                foreach (var element in xml.Elements())
                {
                    if (element.Name == "shortcuts_config")
                    {
                        // The (string) cast of a missing attribute gives null, so an absent
                        // filename sets ShortcutFileName to null rather than empty.
                        ShortcutDirectoryType = DirectoryProperties.GetShortcutType((string)element.Attribute("dir"));
                        ShortcutFileName =  (string)element.Attribute("filename");

                        // If ui_input or ui_output is absent, the server name or output command
                        // keeps its previous value.
                        XElement ui_input = element.Element("ui_input");
                        if (ui_input != null)
                        {
                            ShortcutServerName = (string)ui_input.Attribute("name");
                        }

                        XElement ui_output = element.Element("ui_output");
                        if (ui_output != null)
                        {
                            ShortcutOutputCommand = (string)ui_output.Attribute("name");
                        }
                    }
                    else if (element.Name == "extensions")
                    { 
                        ExtensionsConfigDirectoryType = DirectoryProperties.GetShortcutType((string)element.Attribute("dir"));
                        ExtensionsConfigFile = (string)element.Attribute("filename");
                    }
                    else if (element.Name == "filebrowser")
                    { 
                        FileBowserConfigDirectoryType = DirectoryProperties.GetShortcutType((string)element.Attribute("dir"));
                        FileBrowserConfigFile = (string)element.Attribute("filename");
                    }
                    else if (element.Name == "mappable_hardware_config")
                    {
                        // One message will contain two mappable_hardware_config elements
                        // for inputs and file paths
                        foreach (var e in xml.Elements("mappable_hardware_config"))
                        {
                            // Each mappable hardware element in the message is handed to the
                            // shared HwInputList.
                            HwInputList.Instance.InitializeWithConfig(e);
                        }
                    }
                    else if (element.Name == "audio_config")
                    {
                        // Keeps the element itself; consumers read it later from AudioConfigXml.
                        AudioConfigXml = element;
                    }
                    else if (element.Name == "net_input_config")
                    {
                        XElement nt = element.Element("net_input");
                        if (nt != null)
                        {
                            // Stored as raw strings; a missing attribute gives null.
                            NetInputOffsetStr = (string)nt.Attribute("index_offset");
                            NetInMediaOffsetStr = (string)nt.Attribute("media_index_offest");
                        }
                    }
                }

                // Without a running Application the config is still stored, but IsConfigured stays
                // false and Configured is not raised.
                if(System.Windows.Application.Current != null)
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        // Invoke waits for this block, so Configured handlers finish before
                        // ReceiveXml returns.
                        IsConfigured = true;
                        if (Configured != null)
                        {
                            Configured(this, EventArgs.Empty);
                        }
                    }));
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first do nothing.
            if (!_Disposed)
            {
                // The server is a managed object, so it is disposed only on the explicit Dispose
                // path.
                if (disposing)
                {
                    if (_xmlServer != null)
                    {
                        _xmlServer.Dispose();
                        _xmlServer = null;
                    }
                }

                _Disposed = true;
            }
        }

        #endregion
    }
}
