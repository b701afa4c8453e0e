/*
 * View model for the dialog that configures a file-copy export preset. It holds the Site and
 * Account being edited and builds its title from the site. Its accept and cancel commands route to
 * Ok and Cancel on the base DialogModel. Clone gives a new model built from the same Site and
 * Account values, with fresh commands.
 */
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    public sealed class FilecopyConfigurationDialogModel : DialogModel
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
                // With no Site the title falls back to a fixed export-media text, so reading the
                // title never needs a site.
                if (Site != null)
                {
                    return String.Format("Configure {0} Preset", Site.Name);
                }
                else
                {
                    return "Configure Export Media File Preset";
                }
            }
            set
            {
                // Writes are accepted and dropped, and the title is always recomputed from Site.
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
        public FilecopyConfigurationDialogModel(Site site = null, Account account = null)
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
            // The copy gets new command objects bound to the copy itself, not to this instance.
            return new FilecopyConfigurationDialogModel(Site, Account);
        }

        private void Accept()
        {
            // Ok runs only when the model is attached to a templated dialog; otherwise accept does
            // nothing.
            if (TemplatedDialog != null)
            {
                Ok();
            }
        }
        #endregion
    }
}
