/*
 * Keeps a set of named macro parameters linked to shortcuts and reports them as XML messages to
 * one client location. Attaching registers OnShortcutTriggered with the shared shortcut registry
 * for every key of Values, and for any extra names added one at a time. Each trigger stores the
 * shortcut's value under the matching key and resends the full feedback set. SendInfo describes
 * every parameter, and DetachFromShortcuts removes both kinds of registration.
 */
using Components.UI.Shortcuts;
using FrameWork.Communication3.CLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Components.UI.Macros
{
    public sealed class Subscription
    {
        /// <summary>
        /// Names attached through AttachToShortcut. They are tracked so that each is registered at
        /// most once until DetachFromShortcuts clears the list.
        /// </summary>
        List<string> HiddenAttachedShortcuts = new List<string>();

        public string Name { get; set; }

        public string ClientName { get; set; }

        /// <summary>
        /// Keyed by shortcut name. OnShortcutTriggered uses the triggering shortcut's name to look
        /// up its entry here.
        /// </summary>
        public Dictionary<string, CommandInfo> Values { get; private set; }

        public Subscription(string clientName)
        {
            Name = string.Empty;
            ClientName = clientName;
            Values = new Dictionary<string, CommandInfo>();
        }

        public void AttachToShortcuts()
        {
            foreach (string key in Values.Keys)
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(key, OnShortcutTriggered);
        }

        public void AttachToShortcut(string scName)
        {
            // A name already in the list is skipped, so repeated calls leave one handler
            // registered for that name.
            if(!HiddenAttachedShortcuts.Contains(scName))
            {
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(scName, OnShortcutTriggered);
                HiddenAttachedShortcuts.Add(scName);
            }
        }

        public void SetCurrentValue(string key, string value)
        {
            // A key absent from Values is ignored without error, and no entry is added.
            if (Values.ContainsKey(key))
                Values[key].CurrentValue = value;
        }

        public void SendFeedback()
        {
            XElement macroSet = new XElement("feedback", new XAttribute("name", Name));

            foreach (CommandInfo info in Values.Values)
            {
                // Null or empty values are left out, so a macro whose values are all empty sends a
                // bare feedback element carrying only its name.
                if (!string.IsNullOrEmpty(info.CurrentValue))
                {
                    XElement parameter = new XElement("parameter", new XAttribute("value", info.CurrentValue));
                    macroSet.Add(parameter);
                }
            }

            SendMessage(macroSet, ClientName);
        }

        public void SendInfo()
        {
            XElement macroSet = new XElement("macro_info", new XAttribute("name", Name));

            foreach (CommandInfo info in Values.Values)
            {
                XElement parameter = new XElement("param");
                parameter.Add(new XAttribute("type", info.Type));
                // Only the exact text "String" skips the range. The default type "double" keeps
                // it, so a default CommandInfo yields type "double", min "0.0", max "1.0", value
                // "0.0".
                if (info.Type != "String")
                {
                    parameter.Add(new XAttribute("min", info.Min));
                    parameter.Add(new XAttribute("max", info.Max));                  
                }
                 parameter.Add(new XAttribute("value", info.CurrentValue));
                macroSet.Add(parameter);
            }

            SendMessage(macroSet, ClientName);
        }

        public void DetachFromShortcuts()
        {
            foreach (string key in Values.Keys)
                Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(key, OnShortcutTriggered);

            // The list is cleared, so a later AttachToShortcut call with the same name
            // attaches that shortcut again.
            foreach (string scName in HiddenAttachedShortcuts)
                Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(scName, OnShortcutTriggered);
            HiddenAttachedShortcuts.Clear();
        }

        void SendMessage(XElement element, string location)
        {
            // The using block disposes the Xml wrapper as soon as Send returns, and also when Send
            // throws.
            using (Xml xml = new Xml(element.ToString(SaveOptions.None)))
            {
                xml.Send(location);
            }
        }

        void OnShortcutTriggered(object sender, ShortcutEventArgs args)
        {
            // For a name attached only through AttachToShortcut and absent from Values, no value
            // changes, but the whole feedback set is still resent.
            SetCurrentValue(args.ShortcutName, args.Value.ToString());
            SendFeedback();
        }
    }

    public sealed class CommandInfo
    {
        public string Type { get; set; }
        public string Min { get; set; }
        public string Max { get; set; }
        public string CurrentValue { get; set; }

        public CommandInfo()
        {
            // The defaults describe a numeric parameter ranging from 0.0 to 1.0 and starting at
            // 0.0, all held as strings.
            Type = "double";
            Min = "0.0";
            Max = "1.0";
            CurrentValue = "0.0";
        }
    }
}
