/*
 * Base for dialog models that raises property-change notifications and requires subclasses to
 * supply a dialog title.
 */
namespace PrisaDex.NdiGroupEditor
{
    using Framework.UI;
    using Framework.UI.Localization;
    using System.ComponentModel;

    public abstract class BaseModel : DialogModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Silently does nothing when no handler is subscribed.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public abstract string DialogTitle { get; }
    }
}
