using System;

namespace Framework.UI.Commands
{
    /// <summary>
    /// Command that runs an action with the command parameter; it can always execute.
    /// </summary>
    public class DelegateCommandWithParameter : DelegateCommand<object>
    {
        public DelegateCommandWithParameter(Action<object> action) : base(action)
        {
        }
    }
}
