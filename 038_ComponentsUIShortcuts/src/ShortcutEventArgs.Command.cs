using System.Collections;

namespace Components.UI.Shortcuts
{
    public partial class ShortcutEventArgs
    {
        private string _command;

        /// <summary>
        /// The command word the shortcut carries: the one set, else a string Value, else empty.
        /// </summary>
        public string Command
        {
            get { return _command ?? (Value as string) ?? ""; }
            set { _command = value; }
        }

        /// <summary>
        /// The Value as a sequence: a collection as it is, a single value as one item, none as
        /// empty. Setting it sets Value, so a dictionary passed on keeps its keys.
        /// </summary>
        public IEnumerable Values
        {
            get
            {
                if (Value == null)
                    return new object[0];
                if (Value is IEnumerable && !(Value is string))
                    return (IEnumerable)Value;
                return new[] { Value };
            }
            set { Value = value; }
        }
    }
}
