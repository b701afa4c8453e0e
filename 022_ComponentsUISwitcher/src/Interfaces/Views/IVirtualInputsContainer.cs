namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Parent holding the virtual inputs. Each entry's VirtualInputsContainer should point back to
    /// this container.
    /// </summary>
    public interface IVirtualInputsContainer
    {
        /// <summary>
        /// Returns an array of virtual inputs
        /// </summary>
        IVirtualInput[] VirtualInputs { get; }

    }
}
