/*
 * View model for the SMTP preset dialog. It holds the Site and Account being configured and titles
 * itself from the site name. Its accept and cancel commands end in Ok and Cancel on the base
 * DialogModel.
 */
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI;
using System;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    public sealed class SMTPConfigurationDialogModel : DialogModel
    {
        #region Properties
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

        public string TitleDescriptor
        { 
            get
            {
                // Site.Name is read unguarded, so a Site must be assigned before the title is
                // read.
                return String.Format("Configure {0} Preset", Site.Name);
            }
            set
            {
                // Assignments are dropped, and the title is always recomputed from Site.
                ;
            }
        }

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

        #region Constructor(s)
        public SMTPConfigurationDialogModel(Site site = null, Account account = null)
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
            // The copy gets the current Site and Account and its own new commands.
            return new SMTPConfigurationDialogModel(Site, Account);
        }

        private void Accept()
        {
            // Ok is reached only when a templated dialog is attached; otherwise accept does
            // nothing.
            if (TemplatedDialog != null)
            {
                Ok();
            }
        }
        #endregion
    }
}
