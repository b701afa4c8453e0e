/*
 * Receives XML trigger messages on a fixed mailbox and keeps ActiveInputs equal to the
 * comma-separated input numbers in a matching trigger's value. Only triggers named by TriggerName
 * count. Because _isFiltered starts true and nothing shown changes it, that name is
 * audio_focus_filtered. The collection is updated in place, removals first and then additions, so
 * observers get single add and remove notifications instead of a replaced collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

using FrameWork.Communication3.CLR;

namespace Components.UI.AudioMixer
{
    public class FocusServer : CommunicationsServerInterface
    {
        private const string Mailbox = "UI|Audiomixer.FocusServer:server";
        private Server _server;
        private bool _isFiltered = true;
        private ObservableCollection<int> _activeInputs = new ObservableCollection<int>();

        public FocusServer()
        {
            // The server is given this object as its handler, so incoming messages arrive in
            // ProcessXml.
            _server = new Server(Mailbox, this, true);
        }

        private string TriggerName
        {
            get
            {
                if (_isFiltered)
                    return "audio_focus_filtered";
                return "audio_focus";
            }
        }

        public ObservableCollection<int> ActiveInputs
        {
            get { return _activeInputs; }
        }

        public override void ProcessXml(Xml p_msg)
        {
            var xdoc = XElement.Parse(p_msg.GetDataString());
            var triggerName = (string)xdoc.Attribute("name");
            var triggerValue = (string)xdoc.Attribute("value");

            // The name match ignores case, and messages with another name or no name change
            // nothing. For example, with ActiveInputs {1,2,3} and a value of "2,4,x", 1 and 3 are
            // removed, 4 is added and "x" is skipped, giving {2,4}.
            if (!string.IsNullOrEmpty(triggerName) &&
                triggerName.Equals(TriggerName, StringComparison.OrdinalIgnoreCase))
            {
                var oldInputs = ActiveInputs.ToArray();
                // newInputs is a lazy sequence, so the value string is parsed again on each
                // Contains call and each loop over it.
                var newInputs = InputsFromString(triggerValue);
                foreach (var input in oldInputs)
                {
                    if (!newInputs.Contains(input))
                    {
                        ActiveInputs.Remove(input);
                    }
                }
                foreach (var input in newInputs)
                {
                    if (!ActiveInputs.Contains(input))
                    {
                        ActiveInputs.Add(input);
                    }
                }
            }
        }

        /// <summary>
        /// Pieces that Int32.TryParse rejects are dropped without notice, so an empty value yields
        /// no inputs, while surrounding spaces such as " 3" still parse.
        /// </summary>
        private IEnumerable<int> InputsFromString(string value)
        {
            foreach (var input in value.Split(','))
            {
                var i = -1;
                if (Int32.TryParse(input, out i))
                    yield return i;
            }
        }
    }
}
