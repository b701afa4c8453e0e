/*
 * View model for the general preset configuration dialog. It keeps the Site and Account being
 * edited and derives its title from the site name. Its accept and cancel commands lead to Ok and
 * Cancel on the base DialogModel.
 */
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI;
using System;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    public sealed class PresetConfigurationDialogModel : DialogModel
    {
        #region Properties
        #region Account/Site
        public Account Account
        {
            get;
            set;
        }

        public Site Site
        {
            get;
            set;
        }
        #endregion

        #region Misc
        public string TitleDescriptor
        { 
            get
            {
                // Site.Name is read directly, so Site must be non-null whenever the title is read.
                return String.Format("Configure {0} Preset", Site.Name);
            }
            set
            {
                // Assigned values are discarded, and the title is always derived from Site.
                ;
            }
        }
        #endregion

        #region Commands
        public ICommand AcceptCommand
        {
            get;
            private set;
        }

        public ICommand CancelCommand
        {
            get;
            private set;
        }
        #endregion
        #endregion

        #region Constructor(s)
        public PresetConfigurationDialogModel(Site site = null, Account account = null, bool allowCredentialChanges = true)
        {
            AcceptCommand = new DialogCommand(Accept);
            CancelCommand = new DialogCommand(Cancel);
            
            Site = site;
            Account = account;
        }
        #endregion

        #region Methods
        public override object Clone()
        {
            // Only Site and Account are passed, so the copy's allowCredentialChanges takes its
            // default of true.
            return new PresetConfigurationDialogModel(Site, Account);
        }

        private void Accept()
        {
            // Accept has an effect only once a templated dialog is attached; otherwise it does
            // nothing.
            if (TemplatedDialog != null)
            {
                Ok();
            }
        }
        #endregion
    }
}
