/*
 * Requests still-frame captures over an XML command channel and handles the replies. CaptureStill
 * first sends the list of source names when it has changed, then advances the model's file number
 * and sends a capture_still command with the target path and the deinterlace flag. Replies arrive
 * in ReceiveXml, which logs warnings and errors and queues AddStill on the application dispatcher
 * for a successful reply numbered 0. AddStill counts the still, can import it into the current
 * clips, and triggers the "share_add" shortcut. m_Names caches the last list sent so it is resent
 * only when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;

using FrameWork.Win32Utilities;
using Components.UI.Config;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF {
    public class CaptureStillController : IXmlMessageReceiver {
        private CaptureStillModel m_Model;
        private int m_NumInputs;
        private int m_NumOutputs;
        private String[] m_Names;
        private XmlCommunicationServer m_XmlServer;

        /// <summary>
        /// Target name used for both the names message and the capture command.
        /// </summary>
        const string CaptureStillServer = "capture_still:command";

        public CaptureStillController(CaptureStillModel model, string xmlServerName, int numInputs, int numOutputs)
        {
            m_Model = model;
            m_NumInputs = numInputs;
            m_NumOutputs = numOutputs;
            // The controller registers itself as the receiver, so replies reach ReceiveXml.
            m_XmlServer = new XmlCommunicationServer(this, xmlServerName, false);
        }

        public void CaptureStill()
        {
            // The names message goes ahead of the capture command and only when UpdateNames
            // reports a change; its shape is a names element with one item element per name.
            if (UpdateNames()) {
                IEnumerable<XElement> names = m_Names.Select(name => {
                    return new XElement("item", new XAttribute("name", name));
                });
                XElement xmlNames = new XElement("names", names);
                m_XmlServer.Send(CaptureStillServer, true, xmlNames);
            }

            // The file number is advanced before FullPath is read for the capture command.
            m_Model.IncreaseFileNum();

            XElement xml = new XElement("capture_still", new XAttribute("filename", m_Model.FullPath), new XAttribute("isograb", true), new XAttribute("defield", m_Model.Deinterlace));
            m_XmlServer.Send(CaptureStillServer, true, xml);
        }

        /// <summary>
        /// Strips each character returned by Path.GetInvalidFileNameChars, so "Cam:1/2" becomes
        /// "Cam12".
        /// </summary>
        private string CleanUpName(string name) {
            foreach (char c in Path.GetInvalidFileNameChars()) {
                if (name.Contains(c)) {
                    name = name.Replace(c.ToString(), "");
                }
            }
            return name;
        }

        private bool UpdateNames() {
            var models = m_Model.PreviewWindowModels;
            if (models == null) {
                return false;
            }

            // Slot 0 is "AUX", slots 1 to NumInputs are inputs and the rest are outputs. Inputs
            // default to a 1-based label from the main window's format resource, or to the bare
            // number when there is no window, and outputs default to empty.
            string[] names = new string[(1 + m_NumInputs + m_NumOutputs)];
            names[0] = "AUX";
            for (int i = 1; i < names.Length; ++i) {
                if (i - 1 < m_NumInputs) {
                    if (Application.Current != null && Application.Current.MainWindow != null) {
                        String format = Application.Current.MainWindow.Resources["txt_DefaultInputPreviewName"] as String;
                        names[i] = String.Format(format, i);
                    }
                    else {
                        names[i] = i.ToString();
                    }
                }
                else {
                    names[i] = String.Empty;
                }
            }

            foreach (var pair in models) {
                int index;
                // A numeric key k fills slot k+1. Key "A" fills the first output slot and any
                // other text key fills the second, so with 2 inputs "A" goes to slot 3 and "B" to
                // slot 4.
                if (Int32.TryParse(pair.Key, out index)) {
                    names[index + 1] = this.CleanUpName(pair.Value.Name);
                }
                else {
                    index = pair.Key == "A" ? 0 : 1;
                    names[m_NumInputs + index + 1] = this.CleanUpName(pair.Value.Name);
                }
            }

            // Names that match ignoring case get a suffix: AUX and input slots get their slot
            // index, and outputs get A or B. Two inputs both named "Cam" become "Cam 1" and "Cam
            // 2", and two unnamed outputs become " A" and " B".
            IEnumerable<IGrouping<string, KeyValuePair<int, string>>> nameGroups = names
                .Select((name, i) => new KeyValuePair<int, string>(i, name))
                .GroupBy(item => item.Value.ToLowerInvariant());

            foreach (var nameGroup in nameGroups) {
                if (nameGroup.Count() > 1) {
                    foreach (var item in nameGroup) {
                        if (item.Key < m_NumInputs + 1) {
                            names[item.Key] = String.Format("{0} {1}", item.Value, item.Key);
                        }
                        else {
                            names[item.Key] = String.Format("{0} {1}", item.Value, (item.Key - m_NumInputs - 1) == 0 ? "A" : "B");
                        }
                    }
                }
            }


            // Returns true and caches the new list on the first run, when the length changes, or
            // when any entry differs by ordinal comparison.
            if (m_Names == null || names.Length != m_Names.Length) {
                m_Names = names;
                return true;
            }

            for (int i = 0; i < m_Names.Length; ++i) {
                if (m_Names[i] != names[i]) {
                    m_Names = names;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Runs on the dispatcher thread and returns early if there is no application or the main
        /// window is not a MainWindow.
        /// </summary>
        private void AddStill(String filePath) {
            if (Application.Current == null) {
                return;
            }
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow == null) {
                return;
            }

            m_Model.NumStillsCaptured++;

            if (m_Model.AddToSession) {
                ArrayList files = new ArrayList();
                files.Add(filePath);
                mainWindow.GetCurrentClipsModel().import_clips(files, false);
            }

            String name = Path.GetFileNameWithoutExtension(filePath);
            Shortcuts shortcuts = Shortcuts.GetShortcuts();

            // The still is shared with the file name without its extension as title and comment,
            // zero in and out points, and asstill set.
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("filename", filePath);
            args.SetValue("title", name);
            args.SetValue("comment", name);
            args.SetValue("inpoint", 0.0);
            args.SetValue("outpoint", 0.0);
            args.SetValue("asstill", true);
            shortcuts.TriggerShortcut("share_add", args);
        }

        void IXmlMessageReceiver.ReceiveXml(XElement xml)
        {
            // "refresh" messages are ignored. A warning is only logged, while an error is logged
            // and stops processing.
            if (xml.Name == "refresh") {
                return;
            }

            String warning = (string)xml.Attribute("warning");
            if (!String.IsNullOrEmpty(warning)) {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("CaptureStill warning: " + warning);
            }
            String error = (string)xml.Attribute("error");
            if (!String.IsNullOrEmpty(error)) {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("CaptureStill error: " + error);
                return;
            }
            String fileName = (String)xml.Attribute("filename");
            if (String.IsNullOrEmpty(fileName)) {
                return;
            }
            int? num = (Int32?)xml.Attribute("num");
            // A missing num counts as -1, so only replies that carry both a filename and num 0 add
            // a still; num=1 is dropped.
            if ((num ?? -1) != 0) {
                return;
            }

            if (Application.Current != null) {
                // AddStill runs later on the application's dispatcher thread, after ReceiveXml has
                // returned.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.AddStill(fileName)));
            }
        }
    }
}
