/*
 * Connects incoming commands to the static macro operations of ConfigurationManager, and converts
 * spreadsheet (.xlsx) and XML macro files into MacroController lists for import. Commands come
 * from two places: XML messages on the communication channel, and shortcut events whose values are
 * a string or a Dictionary<string, object>. Those handlers play, stop, enable, find and record
 * macros in the shared Controllers tree and use the current SelectedFolder. The XML handlers catch
 * and discard their own exceptions, so bad input is dropped without reaching the sender. The
 * import methods return an empty list when anything fails, and they post a notification when
 * _SendNotificationSystem is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

using FrameWork.Communication3.CLR;
using FrameWork.Communication3.CLR.Experimental;

using Components.UI.Shortcuts;
using Components.UI.Config;
using System.IO;
using Framework.UI;
using Framework.UI.Localization;

namespace Components.UI.Macros
{
    public sealed partial class ConfigurationManager
    {
		/// <summary>
		/// Acts on one XML command element. It handles three element kinds: a shortcut named
		/// surface_macro, a gesture with a type and a value, and a configuration element carrying a
		/// cmd attribute. Any other element, or one missing the required attributes, is ignored.
		/// </summary>
		static void ProcessCommunications(XElement element)
		{
			// Only one element is processed at a time, because every caller must pass through
			// MessageProcessingSemaphore. The release sits after the catch, and the catch discards
			// every exception, so a failing command still frees the semaphore for the next one.
			MessageProcessingSemaphore.Wait();
			try
			{
				// For a shortcut element, the value attribute is passed on as a Surface gesture
				// only when the name is surface_macro. Other shortcut names are ignored.
				if (element.Name.LocalName == "shortcut" && element.HasAttribute("name") && element.HasAttribute("value"))
				{
					// string.Compare with true ignores case, so "Surface_Macro" matches as well.
					if (string.Compare(element.Attribute("name")?.Value, "surface_macro", true) == 0)
						Macros.InputHandler.ProcessSurfaceKey(new Gesture(GestureType.Surface, element.Attribute("value")?.Value));
				}
				else if (element.Name.LocalName == "gesture" && element.HasAttribute("type") && element.HasAttribute("value"))
				{
					GestureType type;
					// Enum.TryParse is called here without the ignore-case flag, so the type
					// attribute must use the exact casing of a GestureType member. Any other
					// casing drops the element.
					if (Enum.TryParse<GestureType>(element.Attribute("type")?.Value, out type))
					{
						Gesture gesture = new Gesture(type, element.Attribute("value")?.Value);
						// A gesture whose value is record_surface_macro is parsed but not
						// forwarded to the input handler.
						if (gesture.Value != "record_surface_macro")
							Macros.InputHandler.ProcessSurfaceKey(gesture);
					}
				}
				else if (element.Name.LocalName == "configuration" && element.HasAttribute("cmd"))
				{
					string cmd = element.Attribute("cmd")?.Value;
					Guid outguid;
					// Recognised cmd values are stopall, play, stop and visible. Any other cmd
					// does nothing. play and stop need a value attribute that parses as a Guid,
					// and otherwise are skipped.
					switch (cmd)
					{
						case "stopall":
							StopAll();
							break;
						case "play":
							if (element.HasAttribute("value") && Guid.TryParse(element.Attribute("value")?.Value, out outguid))
								PlayByID(outguid);
							break;
						case "stop":
							if (element.HasAttribute("value") && Guid.TryParse(element.Attribute("value")?.Value, out outguid))
								StopByID(outguid);
							break;
						case "visible":
							// The visible command applies to every open editor, and it does
							// nothing when Editors is empty.
							if (element.HasAttribute("value"))
							{
								try
								{
									if (Editors.Count > 0)
									{

										bool showEditor;
										// bool.TryParse leaves showEditor false when the text is
										// not "true" or "false" (in any case). For example,
										// value="yes" collapses all editors rather than leaving
										// them unchanged.
										bool.TryParse(element.Attribute("value")?.Value, out showEditor);
										foreach (var editor in Editors)
											editor.Visibility = showEditor ? Visibility.Visible : Visibility.Collapsed;
									}
								}
								catch { }
							}
							break;
					}
				}
			}
			catch
			{
			}
			// This release is reached on both the normal and the exception path, because the catch
			// above swallows everything.
			MessageProcessingSemaphore.Release();
		}

        /// <summary>
        /// Handles a message from the communication channel. The message text is parsed as XML and
        /// checked against three element names: request_macro_Initialization, subscription and
        /// feedback. The checks are separate ifs, but an element has one name, so at most one of
        /// them runs.
        /// </summary>
        static void OnOSCCommunicationsReceived(object sender, FrameWork.Communication3.CLR.Experimental.CommunicationsMessageEventArgs e)
        {
            try
            {
                // XElement.Parse throws on malformed text. The empty catch at the end then
                // discards the message, and the sender gets no reply.
                XElement element = XElement.Parse(e.Message);
                // An initialization request names the listener that should be told when macros are
                // ready. The name comparison ignores case.
                if (string.Compare(element.Name.LocalName, "request_macro_Initialization", true) == 0 && element.HasAttribute("listener"))
                {
                    string communication = element.Attribute("listener")?.Value;
                    if (!string.IsNullOrEmpty(communication))
                    {
                        // Before loading is finished, the listener is queued in PendingListeners
                        // without duplicates, under SyncPendingListeners. After loading, the
                        // listener gets an immediate macros_initialized reply.
                        if (!IsLoaded)
                        {
                            lock (SyncPendingListeners)
                            {
                                if (!PendingListeners.Contains(communication))
                                    PendingListeners.Add(communication);
                            }
                        }
                        else
                        {
                            // A listener that asks after loading is answered here and is never
                            // added to PendingListeners.
                            SendMessage(new XElement("macros_initialized"), communication);
                        }
                    }
                }

				// A subscription lists macro names as child elements called name, each with a
				// value attribute. The listener is subscribed to every macro that FindByName
				// resolves.
				if (string.Compare(element.Name.LocalName, "subscription", true) == 0 && element.HasAttribute("listener") && element.HasElements)
                {
                    string communication = element.Attribute("listener")?.Value;
                    var siblings = element.Elements("name");
                    if (siblings != null)
                    {
                        foreach (var subscriber in siblings)
                        {
                            if (subscriber != null && subscriber is XElement)
                            {
                                XElement xitem = subscriber;
                                if (xitem.HasAttribute("value"))
                                {
                                    string itemName = xitem.Attribute("value")?.Value;
                                    var macro = FindByName(itemName);

                                    bool ignorefeedback;
                                    // A missing or unparsable ignorefeedback attribute leaves the
                                    // flag false. That means the subscription receives feedback by
                                    // default.
                                    bool.TryParse(xitem.Attribute("ignorefeedback")?.Value, out ignorefeedback);
                                    // When no macro has the requested name, a macro_info element
                                    // carrying only that name is sent back to the listener, and no
                                    // subscription is recorded.
                                    if (macro != null)
                                        macro.AddSubscription(communication, ignorefeedback);
                                    else
                                        SendMessage(new XElement("macro_info", new XAttribute("name", itemName)), communication);
                                }
                            }
                        }
                    }
                }
                // A feedback element plays the named macro. Its parameter child elements are bound
                // to the macro's %placeholder% command values by position.
                if (string.Compare(element.Name.LocalName, "feedback", true) == 0 && element.HasAttribute("name"))
                {
                    var macro = FindByName(element.Attribute("name")?.Value);
                    var parameters = element.Elements("parameter");

                    if (macro != null)
                    {
                        List<ShortcutArg> args = new List<ShortcutArg>();
                        List<ShortcutEntry> entries = new List<ShortcutEntry>();
                        // This collects the distinct placeholder values from macro.Commands, in
                        // order of first appearance, comparing without case. For example, command
                        // values "%x%", "100", "%y%", "%X%" give the entries [%x%, %y%], because
                        // "%X%" matches "%x%" and "100" is not wrapped in percent signs.
                        foreach (var entry in macro.Commands)
                        {
                            if (entry.Value.StartsWith("%") && entry.Value.EndsWith("%"))
                            {
                                if (entries.Count == 0)
                                {
                                    entries.Add(entry);
                                }
                                else
                                {
                                    string unique = entry.Value;

                                    bool unique_found = false;
                                    for (int p = 0; p < entries.Count; p++)
                                    {
                                        if (string.Compare(entries[p].Value, unique, true) == 0)
                                            unique_found = true;
                                    }
                                    if (!unique_found)
                                        entries.Add(entry);
                                }
                            }
                        }

                        // Arguments are used only when the number of distinct placeholders equals
                        // the number of parameter elements. With two placeholders and two
                        // parameters, the pairs are (%x%, first value) and (%y%, second value).
                        // Any mismatch plays the macro with no arguments.
                        if (entries.Count > 0 && parameters != null && entries.Count == parameters.Count())
                        {
                            for (int i = 0; i < entries.Count; i++)
                            {
                                string args_value = string.Empty;
                                // A parameter without a value attribute binds its placeholder to
                                // an empty string. The placeholder itself is still passed.
                                if (parameters.ElementAt(i).HasAttribute("value"))
                                    args_value = parameters.ElementAt(i).Attribute("value").Value;
                                args.Add(new ShortcutArg(entries[i].Value, args_value));
                            }
                            PlayByName(macro.Name, args);
                        }
                        else
                        {
                            // This branch also runs for a macro that has no placeholders, whatever
                            // parameters the message carried.
                            PlayByName(macro.Name);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Plays a macro from a shortcut whose value is a dictionary. The macro is chosen by id for
        /// play_macro_byid, or by name, and the other string entries of the dictionary become
        /// arguments. A value that is not a dictionary, or an empty dictionary, does nothing.
        /// </summary>
        static void OnMacroPlayShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.Value is Dictionary<string, object>)
            {
                Dictionary<string, object> value_dict = (Dictionary<string, object>)e.Value;
                if (value_dict != null && value_dict.Count > 0)
                {
                    List<ShortcutArg> macroArgs = new List<ShortcutArg>();
                    foreach (var kvp in value_dict)
                    {
                        // An entry becomes an argument only when its key and its string value are
                        // both non-empty. The keys macro_id, macro_name and name are excluded,
                        // compared without case. A "value" key is not excluded, so it is passed as
                        // an argument too.
                        if (kvp.Value != null && kvp.Value is string && !string.IsNullOrEmpty(kvp.Key) && !string.IsNullOrEmpty((string)kvp.Value) && string.Compare("macro_id", kvp.Key, true) != 0 && string.Compare("macro_name", kvp.Key, true) != 0 && string.Compare("name", kvp.Key, true) != 0)
                            macroArgs.Add(new ShortcutArg(kvp.Key, (string)kvp.Value));
                    }

                    // In the id path, a macro_id entry wins over a value entry. Only the macro_id
                    // form passes the collected arguments on.
                    if (e.ShortcutName == "play_macro_byid")
                    {
                        Guid id = new Guid();
                        if (value_dict.ContainsKey("macro_id"))
                        {
                            try
                            {
                                // new Guid(string) throws on malformed text, and the cast throws
                                // when macro_id is not a string. The catch below absorbs both, so
                                // that shortcut simply plays nothing.
                                id = new Guid((string)value_dict["macro_id"]);

                                if (macroArgs.Count == 0)
                                {
                                    PlayByID(id);
                                }
                                else
                                {
                                    PlayByID(id, macroArgs, false);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else if (value_dict.ContainsKey("value") && value_dict["value"] is string)
                        {
                            // The value fallback parses with TryParse and always plays without
                            // arguments.
                            string sid = value_dict["value"] as string;
                            if (Guid.TryParse(sid, out id))
                            {
                                PlayByID(id);
                            }
                        }
                    }

                    // The name branches are not guarded by the id check above. A macro_name entry
                    // plays by name only when the shortcut is play_macro_byname.
                    if (value_dict.ContainsKey("macro_name"))
                    {
                        string name = string.Empty;
                        if (value_dict["macro_name"] is string)
                            name = (string)value_dict["macro_name"];
                        if (e.ShortcutName == "play_macro_byname" && !string.IsNullOrEmpty(name))
                        {
                            if (macroArgs.Count == 0)
                            {
                                PlayByName(name);
                            }
                            else
                            {
                                PlayByName(name, macroArgs);
                            }
                        }
                    }
                    else if (value_dict.ContainsKey("value"))
                    {
                        // When macro_name is absent, a non-empty string under value is played by
                        // name, whatever the shortcut name is. With play_macro_byid and only a
                        // value entry, that string is used in the id path above and also here as a
                        // name.
                        string name = string.Empty;
                        if (value_dict["value"] is string)
                            name = value_dict["value"] as string;
                        if (!string.IsNullOrEmpty(name))
                        {
                            PlayByName(name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resumes the macro stored in InteruptMacro through ContinueFromLastInterupt. It does
        /// nothing when no such macro is set.
        /// </summary>
        static void OnContinuePausedMacro(object sender, ShortcutEventArgs e)
        {
            if (InteruptMacro != null)
            {
                InteruptMacro.ContinueFromLastInterupt("Macros");
            }
        }

        static void OnStopAllMacrosShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            StopAll();
        }

        /// <summary>
        /// Stops every macro whose name exactly matches the string value, using a case-sensitive
        /// ==. It searches the top-level Controllers and the descendants that
        /// FindChildElementsByName returns. A non-string or empty value does nothing.
        /// </summary>
        static void OnStopMacroByNameShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.Value is string)
            {
                string name = e.Value as string;
                if (!string.IsNullOrEmpty(name))
                {
                    // All matches are gathered first, so Stop is called only after the walk over
                    // Controllers has finished.
                    List<MacroController> macroList = new List<MacroController>();
                    foreach (var macro in Controllers)
                    {
                        if (macro.Name == name)
                            macroList.Add(macro);
                        if (macro.Children.Count > 0)
                        {
                            macroList.AddRange(FindChildElementsByName(macro, name));
                        }
                    }

                    foreach (var macro in macroList)
                    {
                        macro.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables one macro by id. The shortcut must carry macro_id as a string and
        /// is_enabled as a bool, with exactly those runtime types.
        /// </summary>
        static void OnMacroIsEnabledByIdTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("macro_id") && e.GetValue("macro_id").GetType() == typeof(string) && e.HasValue("is_enabled") && e.GetValue("is_enabled").GetType() == typeof(bool))
            {
                Guid id;
                MacroController controller = null;
                // An unparsable id leaves controller null, and EnableMacro then returns without
                // changing anything.
                if (Guid.TryParse((string)e.GetValue("macro_id"), out id))
                    controller = Find(id);
                bool? isEnabled = e.GetValue("is_enabled") as bool?;
                if (isEnabled != null)
                    EnableMacro(controller, (bool)isEnabled);
            }
        }

        /// <summary>
        /// Enables or disables every macro matching macro_name, case-sensitively, at the top level
        /// and among the descendants that FindChildElementsByName finds. The same exact-type checks
        /// as the id variant apply.
        /// </summary>
        static void OnMacroIsEnabledByNameTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("macro_name") && e.GetValue("macro_name").GetType() == typeof(string) && e.HasValue("is_enabled") && e.GetValue("is_enabled").GetType() == typeof(bool))
            {
                string name = e.GetValue("macro_name") as string;
                bool? isEnabled = e.GetValue("is_enabled") as bool?;
                if (!string.IsNullOrEmpty(name) && isEnabled != null)
                {
                    List<MacroController> macroList = new List<MacroController>();
                    foreach (var macro in Controllers)
                    {
                        if (macro.Name == name)
                            macroList.Add(macro);
                        if (macro.Children.Count > 0)
                        {
                            macroList.AddRange(FindChildElementsByName(macro, name));
                        }
                    }

                    foreach (var macro in macroList)
                    {
                        EnableMacro(macro, (bool)isEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Reports in a notification the identifiers of every macro that exactly matches the string
        /// value. It searches the top level and the descendants from FindChildElementsByName, and
        /// the result is shown as a User-priority message.
        /// </summary>
        static void OnFindMacroIDByNameTriggered(object sender, ShortcutEventArgs args)
        {
            if (args.Value is string)
            {
                string name = args.Value as string;
                if (!string.IsNullOrEmpty(name))
                {
                    // A HashSet is used so that a macro reached on both paths is listed once.
                    HashSet<Guid> matches = new HashSet<Guid>();
                    foreach (var macro in Controllers)
                    {
                        // Passing false to string.Compare makes this a case-sensitive match, the
                        // same as the == used for the children.
                        if (string.Compare(macro.Name, name, false) == 0)
                            matches.Add(macro.Identifier);
                        if (macro.Children.Count > 0)
                        {
                            foreach (var child in FindChildElementsByName(macro, name))
                                matches.Add(child.Identifier);
                        }
                    }
                    int matchpoints = matches.Count;
                    if (matchpoints > 0)
                    {
                        // The message is the quoted name, then " :  ", then the ids separated by
                        // ", ". For example, two matches give "\"Intro\" :  id1, id2", with no
                        // separator after the last id.
                        StringBuilder message = new StringBuilder();
                        message.AppendFormat("\"{0}\" :  ", name);
                        for (int n = 1; n <= matchpoints; n++)
                        {
                            Guid id = matches.ElementAt(n - 1);
                            message.Append(id.ToString());
                            if (matchpoints != n)
                                message.Append(", ");
                        }
                        Config.NotificationSystem.Instance.AddMessage(message.ToString(), Config.PriorityLevel.User);
                    }
                    else
                    {
                        Config.NotificationSystem.Instance.AddMessage(string.Format("No Macro by the name \"{0}\" exists", name), Config.PriorityLevel.Error);
                    }
                }
                else
                {
                    // An empty name reaches this branch, so the error text shows empty quotes.
                    Config.NotificationSystem.Instance.AddMessage(string.Format("No Macro by the name \"{0}\" exists", name), Config.PriorityLevel.Error);
                }
            }
        }

        /// <summary>
        /// Sets the disabled state of a macro or folder and keeps its favorites membership in step
        /// with it. It then saves and refreshes gestures, conflicts and transport controls. A null
        /// controller or a Header element returns at once, before any flag is set.
        /// </summary>
        static void EnableMacro(MacroController controller, bool isEnabled)
        {
            if (controller == null || controller.Type == ElementType.Header)
                return;
            // IgnoreIsDisabledChanges stays true while IsDisabled and IsParentDisabled are
            // changed. It is cleared only after the refresh calls below.
            IgnoreIsDisabledChanges = true;
            // For a folder, the new state is copied into IsParentDisabled of its direct children
            // only. Deeper descendants are not touched here, and the folder's own favorite entry
            // is not re-evaluated.
            if (controller.Type == ElementType.Folder || controller.Type == ElementType.SessionFolder)
            {
                controller.IsDisabled = !isEnabled;
                foreach (MacroController item in controller.Children)
                {
                    item.IsParentDisabled = controller.IsDisabled;
                    if(item.IsFavorite)
                    {
                        // A favorite stays in the favorites only while neither it nor its parent
                        // is disabled. For example, disabling a folder removes each favorite
                        // child, and enabling the folder adds back those children that are not
                        // disabled themselves.
                        if (item.IsDisabled || item.IsParentDisabled)
                            RemoveFromFavorites(item);
                        else
                            AddToFavorites(item);
                    }
                }
            }
            else
            {
                controller.IsDisabled = !isEnabled;
                if (controller.IsFavorite)
                {
                    if (controller.IsDisabled || controller.IsParentDisabled)
                        RemoveFromFavorites(controller);
                    else
                        AddToFavorites(controller);
                }
            }

            // The refresh sequence runs once per call. A by-name change that matches several
            // macros therefore saves and refreshes once for each match.
            Save();
            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
            IgnoreIsDisabledChanges = false;
        }

        /// <summary>
        /// Collects the children of parent whose Name matches exactly. It recurses into every child
        /// only when at least one direct child matched. For example, with folder A containing
        /// folder B, which holds macro "x", and no direct child of A named "x", the result is empty
        /// and B is never searched. The return value is always a list, never null.
        /// </summary>
        static IEnumerable<MacroController> FindChildElementsByName(MacroController parent, string name)
        {
            if (parent.Children.Count > 0)
            {
                List<MacroController> results = parent.Children.Where(item => item.Name == name).ToList();
                if (results != null && results.Count > 0)
                {
                    foreach (var item in parent.Children)
                    {
                        var found = FindChildElementsByName(item, name);
                        if (found != null && found.Count() > 0)
                            results.AddRange(found);
                    }
                    return results;
                }
            }
            return new List<MacroController>();
        }

        /// <summary>
        /// Stops the single macro whose identifier matches the string value. A value that is not a
        /// string, does not parse as a Guid, or matches no macro is ignored.
        /// </summary>
        static void OnStopMacroByIDShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            Guid value;
            if (e.Value is string && Guid.TryParse(e.Value as string, out value))
            {
                MacroController controller = Find(value);
                if (controller != null)
                    controller.Stop();
            }
        }

        /// <summary>
        /// Selects or creates a macro and then calls Record(false). The dictionary's value entry
        /// names the macro, and its optional folder entry names a top-level folder. A missing,
        /// non-string or empty name does nothing.
        /// </summary>
        static void OnRecordMacroByNameShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.Value is Dictionary<string, object>)
            {
                //{ "value", macro_name },
                //{ "folder", folder_name }
                Dictionary<string, object> dict = e.Value as Dictionary<string, object>;
                if (dict != null && dict.Count > 0 && dict.ContainsKey("value") && dict["value"] is string)
                {
                    string name = dict["value"] as string;
                    if (!string.IsNullOrEmpty(name))
                    {

                        // With a folder entry, the first top-level controller with that exact name
                        // is selected, or CreateNewFolder is called when none exists. Without one
                        // (or with a non-string one), the session folder is selected.
                        if (dict.ContainsKey("folder") && dict["folder"] is string)
                        {
                            string folderName = dict["folder"] as string;

                            // A folder entry holding an empty string selects nothing, so the
                            // lookup below uses whatever folder was already selected.
                            if (!string.IsNullOrEmpty(folderName))
                            {
                                MacroController folder = null;
                                for (int i = 0; i < Controllers.Count; i++)
                                {
                                    if (Controllers[i].Name == folderName)
                                    {
                                        folder = Controllers[i];
                                        break;
                                    }
                                }
                                if (folder != null)
                                    SelectFolder(folder, true);
                                else
                                    CreateNewFolder(folderName);
                            }
                        }
                        else
                        {
                            SelectFolder(SessionFolder, true);
                        }

                        // The macro is looked up only among the direct children of SelectedFolder,
                        // which is the selection left by the steps above. When there is no match,
                        // or SelectedFolder is null, CreateNewMacro is called with the name.
                        MacroController elem = null;
                        if (SelectedFolder != null)
                        {
                            for (int i = 0; i < SelectedFolder.Children.Count; i++)
                            {
                                if (SelectedFolder.Children[i].Name == name)
                                {
                                    elem = SelectedFolder.Children[i];
                                    break;
                                }
                            }
                        }

                        if (elem != null)
                            Select(elem, true);
                        else
                            CreateNewMacro(name);
                        // Recording starts on whichever macro was selected or created just before.
                        // The stop handler below makes the same Record(false) call, but only while
                        // IsRecording is true.
                        Record(false);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no recording is in progress.
        /// </summary>
        static void OnStopRecordMacroShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (IsRecording)
                Record(false);
        }

        /// <summary>
        /// Builds one macro per worksheet from an .xlsx file. Each row is a setting row or a
        /// command row. The first cell holds one of the keywords trigger, playspeed, looped,
        /// disabled or favorite (compared without case), or else a time for a command row. With
        /// several sheets, the macros are wrapped in one folder named after the file.
        /// </summary>
        private static List<MacroController> ImportXlsx(string fileLocation)
        {
            List<MacroController> macros = new List<MacroController>();
            try
            {
                // FileShare.ReadWrite lets the file be read even while another process holds it
                // open for writing.
                using (FileStream stream = new FileStream(fileLocation, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (SpreadsheetDocument spreadsheetDoc = SpreadsheetDocument.Open(stream, false))
                    {
                        Spreadsheet.SharedStringTable sharedStringTable = null;

                        //Retrieve a reference to the workbook part.
                        WorkbookPart wbPart = spreadsheetDoc.WorkbookPart;
                        // A workbook without a shared string table is allowed. In that case
                        // CellValueToString returns the raw stored text of shared-string cells.
                        var ssPart = wbPart.GetPartsOfType<SharedStringTablePart>();
                        if (ssPart != null && ssPart.Count() > 0)
                            sharedStringTable = ssPart.First().SharedStringTable;

                        MacroController folder = null;

                        // A workbook with no worksheets returns an empty list after this message.
                        // Because _SendNotificationSystem is checked further down, this early
                        // return skips the second message.
                        if (wbPart.WorksheetParts.Count() == 0)
                        {
                            NotificationSystem.Instance.AddMessage("No sheets found in spreadsheet (.xlsx) file");
                            return macros;
                        }

                        // With two or more sheets, each macro becomes a child of this folder and
                        // only the folder is returned. With one sheet, the macro is returned by
                        // itself.
                        if (wbPart.WorksheetParts.Count() > 1)
                        {
                            folder = new MacroController();
                            folder.Type = ElementType.Folder;
                            folder.Name = Path.GetFileNameWithoutExtension(fileLocation);
                        }

                        //Get the file contents
                        foreach (WorksheetPart worksheetPart in wbPart.WorksheetParts)
                        {

                            var worksheet = worksheetPart.Worksheet;
                            if (worksheet != null)
                            {
                                MacroController newMacro = new MacroController();
                                newMacro.Type = ElementType.Macro;
                                newMacro.IsReadOnly = false;
                                newMacro.Playspeed = 100;

                                var sheets = wbPart.Workbook.Sheets.Cast<Spreadsheet.Sheet>().ToList();

                                // A macro takes the name of the sheet whose relationship id
                                // matches this worksheet part. When no Sheet entry matches, it
                                // falls back to "Untitled".
                                string relId = spreadsheetDoc.WorkbookPart.GetIdOfPart(worksheetPart);

                                //Get the name for the Macro
                                var sheet = sheets.FirstOrDefault(s => s.Id.HasValue && s.Id.Value == relId);
                                if (sheet != null)
                                {
                                    newMacro.Name = sheet.Name;
                                }
                                else
                                {
                                    newMacro.Name = "Untitled";
                                }

                                // timems is passed into SetTimeFromString for each command row and
                                // replaced by its return value, so it carries over from one row to
                                // the next within a sheet.
                                double timems = 0;
                                //Parse File
                                foreach (Spreadsheet.Row row in worksheet.Descendants<Spreadsheet.Row>())
                                {
                                    // Rows with fewer than two stored cells are skipped. Cells are
                                    // taken in stored order and their references are not read, so
                                    // a blank column that has no stored cell shifts the later
                                    // cells left.
                                    if (row.Elements<Spreadsheet.Cell>().Count() > 1)
                                    {
                                        //first must be command or can be –OR- property-name
                                        Spreadsheet.Cell[] cells = row.Elements<Spreadsheet.Cell>().ToArray();

                                        ShortcutEntry entry = new ShortcutEntry();

                                        string first = CellValueToString(sharedStringTable, cells[0]);

                                        if (!string.IsNullOrEmpty(first))
                                        {
                                            // A trigger row needs at least four cells: a one-based
                                            // gesture index, a gesture type and a gesture value.
                                            // Any exception in this row is discarded by the catch
                                            // below.
                                            if (string.Compare(first, "trigger", true) == 0)
                                            {
                                                //for trigger we need all columns
                                                try
                                                {
                                                    if (cells.Count() > 3)
                                                    {
                                                        //parameter 1 (index)
                                                        string s_trigger_index = CellValueToString(sharedStringTable, cells[1]);
                                                        int index = 0;
                                                        if (int.TryParse(s_trigger_index, out index))
                                                        {
                                                            // For example, a stored index 1 becomes 0. An index
                                                            // of 0 or less becomes negative and is rejected by
                                                            // the check further down.
                                                            index = index - 1; //change to base 0 index <new, = old - 1>
                                                            //Parameter 2 (Type)
                                                            string s_trigger_type = CellValueToString(sharedStringTable, cells[2]);
                                                            GestureType gestureType = GestureType.None;
                                                            // Enum.TryParse without ignore-case needs exact
                                                            // casing. The fallback accepts Keyboard, Surface and
                                                            // External in any case, but no other member.
                                                            if (!Enum.TryParse<GestureType>(s_trigger_type, out gestureType))
                                                            {
                                                                if (string.Compare(s_trigger_type, GestureType.Keyboard.ToString(), true) == 0)
                                                                    gestureType = GestureType.Keyboard;
                                                                else if (string.Compare(s_trigger_type, GestureType.Surface.ToString(), true) == 0)
                                                                    gestureType = GestureType.Surface;
                                                                else if (string.Compare(s_trigger_type, GestureType.External.ToString(), true) == 0)
                                                                    gestureType = GestureType.External;
                                                            }

                                                            if (gestureType != GestureType.None && index > -1)
                                                            {
                                                                //Parameter 3 (value)
                                                                string s_trigger_value = CellValueToString(sharedStringTable, cells[3]);
                                                                Gesture g = new Gesture(gestureType, s_trigger_value);
                                                                g.Owner = newMacro;
                                                                // An index at or past the end of the list appends,
                                                                // rather than inserting at that position. For
                                                                // example, rows "trigger,1,Keyboard,A" and then
                                                                // "trigger,1,surface,B" add one gesture and then
                                                                // change it to Surface "B". A first row with index 3
                                                                // would also append, at position 0.
                                                                if (newMacro.Gestures.Count <= index)
                                                                {
                                                                    //new gesture
                                                                    newMacro.Gestures.Add(g);
                                                                    g.ConflictedChanged += newMacro.OnGestureConflictedChanged;
                                                                }
                                                                else
                                                                {
                                                                    //update
                                                                    newMacro.Gestures[index].SetGesture(g.Type, g.Value);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            else if (string.Compare(first, "playspeed", true) == 0)
                                            {
                                                //we need the second column <may be snapshot or value>
                                                if (cells.Count() > 1)
                                                {
                                                    // Percent signs are removed before parsing, so "75%"
                                                    // gives 75. "snapshot" (any case) stores -1, and
                                                    // unparsable text keeps the previous speed, which
                                                    // starts at 100.
                                                    string s_playspeed = CellValueToString(sharedStringTable, cells[1])?.Replace("%", "");
                                                    if (string.Compare(s_playspeed, "snapshot", true) == 0)
                                                    {
                                                        newMacro.Playspeed = -1;
                                                    }
                                                    else
                                                    {
                                                        double playspeed = 100;
                                                        if (double.TryParse(s_playspeed, out playspeed))
                                                            newMacro.Playspeed = playspeed;
                                                    }
                                                }

                                            }
                                            else if (string.Compare(first, "looped", true) == 0)
                                            {
                                                // looped, disabled and favorite are reset to false
                                                // and become true only when the second cell reads
                                                // "true" in any case. A spreadsheet boolean cell is
                                                // stored as "1" or "0", so only the text "true"
                                                // counts. When a keyword appears on several rows,
                                                // the last one decides.
                                                newMacro.IsLooped = false;
                                                //we need the second column
                                                if (cells.Count() > 1 && string.Compare(CellValueToString(sharedStringTable, cells[1]), "true", true) == 0)
                                                {
                                                    newMacro.IsLooped = true;
                                                }

                                            }
                                            else if (string.Compare(first, "disabled", true) == 0)
                                            {
                                                newMacro.IsDisabled = false;
                                                //we need the second column
                                                if (cells.Count() > 1 && string.Compare(CellValueToString(sharedStringTable, cells[1]), "true", true) == 0)
                                                {
                                                    newMacro.IsDisabled = true;
                                                }

                                            }
                                            else if (string.Compare(first, "favorite", true) == 0)
                                            {
                                                newMacro.IsFavorite = false;
                                                //we need the second column
                                                if (cells.Count() > 1 && string.Compare(CellValueToString(sharedStringTable, cells[1]), "true", true) == 0)
                                                {
                                                    newMacro.IsFavorite = true;
                                                }

                                            }
                                            else
                                            {
                                                // The time update happens before the key check, so a
                                                // row with a time but an empty second cell still
                                                // changes timems without adding a command.
                                                timems = SetTimeFromString(timems, first, ref entry);

                                                string second = CellValueToString(sharedStringTable, cells[1]);
                                                // The second cell becomes the command key, and the
                                                // third, when present, becomes its value.
                                                if (!string.IsNullOrEmpty(second))
                                                {
                                                    //command will be [1] <time in col 1>
                                                    entry.Key = second;

                                                    if (cells.Count() > 2)
                                                    {
                                                        //value will be [2]
                                                        entry.Value = CellValueToString(sharedStringTable, cells[2]);

                                                        // Cells from the fourth onward are read as
                                                        // name/value argument pairs, for as long as both
                                                        // cells of a pair exist. For example, 7 cells give
                                                        // pairs (3,4) and (5,6). With 6 cells, cell 5 has no
                                                        // partner and is ignored.
                                                        for (int i = 3; ((cells.Count() - i) > 1); i += 2)
                                                        {

                                                            ShortcutArg arg = new ShortcutArg(CellValueToString(sharedStringTable, cells[i]),
                                                                                              CellValueToString(sharedStringTable, cells[i + 1]));

                                                            entry.EntryCollection.Add(arg);
                                                        }
                                                    }
                                                    newMacro.Commands.Add(entry);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Children of the spreadsheet folder are marked as parented, with
                                // an enabled parent, before they are attached.
                                if (folder != null)
                                {
                                    newMacro.IsParented = true;
                                    newMacro.IsParentDisabled = false;
                                    folder.Children.Add(newMacro);
                                }
                                else
                                {
                                    macros.Add(newMacro);
                                }
                            }
                        }

                        if (folder != null)
                            macros.Add(folder);
                    }
                }
            }
            catch
            {
                // Any failure while opening or parsing discards everything already read, including
                // earlier sheets, and returns an empty list.
                NotificationSystem.Instance.AddMessage("Failed to import spreadsheet (.xlsx) file");
                macros = new List<MacroController>();
            }

            // This is a separate check, so a failed import can post both messages when
            // _SendNotificationSystem is set. A spreadsheet that parses but yields nothing posts
            // only this one.
            if (macros.Count == 0 && _SendNotificationSystem)
            {
                NotificationSystem.Instance.AddMessage("Failed to import items from spreadsheet (.xlsx) file");
            }


            return macros;
        }

        /// <summary>
        /// Returns the text of a cell, or null when the cell is null or holds neither a value nor a
        /// recognised string type.
        /// </summary>
        private static string CellValueToString(Spreadsheet.SharedStringTable sst, Spreadsheet.Cell cell)
        {
            if (cell == null)
                return null;

            // For a shared-string cell, the stored value is an index into the shared string table.
            // For example, CellValue "3" returns the text of the fourth table entry. InnerText
            // joins all text runs of a rich-text entry.
            if (cell.DataType != null && cell.DataType == Spreadsheet.CellValues.SharedString && sst != null)
            {
                int ssid = int.Parse(cell.CellValue.Text);
                return sst.ChildElements[ssid].InnerText;
            }
            else if (cell.DataType != null && cell.DataType == Spreadsheet.CellValues.InlineString)
            {
                // An inline-string cell keeps its text inside the cell itself, so the cell's
                // InnerText is used.
                return cell.InnerText;
            }
            else if (cell.CellValue != null)
            {
                // Numbers, booleans and formula results come back as their stored text.
                // Shared-string cells also end up here when there is no table.
                return cell.CellValue.Text;
            }

            return null;
        }

        /// <summary>
        /// Reads an XML macro file and returns its top-level Element entries as controllers. It
        /// uses the old or the current parser depending on IsOldFileType. Controllers that parse to
        /// null are skipped.
        /// </summary>
        private static List<MacroController> ImportConfiguration(string fileLocation)
        {
            List<MacroController> macros = new List<MacroController>();
            try
            {
                XElement macroXML = XElement.Load(fileLocation, LoadOptions.None);
                if (macroXML != null && macroXML.HasElements)
                {
                    var elements = macroXML.Elements("Element");
                    if (elements.Count() > 0)
                    {
                        // The format is decided once for the whole file, so every Element in it is
                        // parsed the same way.
                        bool isOldType = IsOldFileType(macroXML);

                        foreach (var macroElement in elements)
                        {
                            MacroController controller = null;
                            if (isOldType)
                            {
                                controller = MacroController.OldParse(macroElement);
                            }
                            else
                            {
                                controller = MacroController.Parse(macroElement, true);
                            }

                            if (controller != null)
                            {
                                // Imported items are made editable. Only the controller and its
                                // direct children are changed here.
                                controller.IsReadOnly = false;
                                foreach (var child in controller.Children)
                                    child.IsReadOnly = false;
                                macros.Add(controller);
                            }
                        }
                    }
                }
            }
            catch
            {
                // A file that cannot be loaded or parsed gives an empty list, even if some
                // elements had already been read.
                macros = new List<MacroController>();
            }

            if (macros.Count == 0 && _SendNotificationSystem)
            {
                NotificationSystem.Instance.AddMessage("Failed to import items from Macro (.xdm) File");
            }

            return macros;
        }
    }
}
