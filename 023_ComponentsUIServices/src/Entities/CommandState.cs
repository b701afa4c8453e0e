/*
 * Carries one command's details to its handlers: its name, who raised it, and its key and value.
 * Every member except Handled has an internal setter, so outside code only reads them, while a
 * handler can mark the command handled.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Entities
{
    public class CommandState : ICommandState
    {
        public CommandState()
        {
            // Propagation is on unless code in this assembly turns it off.
            this.Propogate = true;
        }

        public string CommandName
        {
            get;
            internal set;
        }

        public string SenderName
        {
            get;
            internal set;
        }

        public object Key
        {
            get;
            internal set;
        }

        public bool CreatedByDelegate
        {
            get;
            internal set;
        }

        public bool Delegated
        {
            get;
            internal set;
        }

        public object Value
        {
            get;
            internal set;
        }

        public bool Propogate
        {
            get;
            internal set;
        }

        public bool Handled { get; set; }
    }
}
