/*
 * Base WPF user control that implements IShortcutProvider by keeping its parent provider and
 * prefix in the ShortcutsManager attached properties, so setting either the attached property or
 * the CLR property changes the same value.
 */
using System.Windows.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Services.Views
{
    public class UserControl: System.Windows.Controls.UserControl, IShortcutProvider
    {
        public UserControl()
        {
        }

        public IShortcutsService ShortcutsService { get; set; }

        public virtual IShortcutProvider ParentShortcutsProvider
        {
            get { return ShortcutsManager.GetParent(this); }
            set { ShortcutsManager.SetParent(this, value); }
        }

        public virtual string ShortcutPrefix
        {
            get { return ShortcutsManager.GetPrefix(this); }
            set { ShortcutsManager.SetPrefix(this, value); }
        }

        public virtual IShortcutProvider[] ShortcutProviderChildren
        {
            get
            {
                // Children are listed only when the automatic-listing flag (true by default) is
                // set and Content is a Panel; otherwise an empty array is returned.
                if (ShortcutsManager.GetListChildrenAutomatically(this) && (Content is Panel) )
                    return ShortcutsManager.GetShortcutProviderChildren(Content as Panel);
                return new IShortcutProvider[] { };
            }
        }

        /// <summary>
        /// Empty by default; derived classes can override it to supply their commands.
        /// </summary>
        public virtual ICommand[] Commands
        {
            get { return new ICommand[] {}; }
        }

        public void ShortcutsRegisterBegin()
        {
        }

        public void ShortcutsRegisterEnd()
        {
        }
    }
}
