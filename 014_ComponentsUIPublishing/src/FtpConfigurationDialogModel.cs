/*
 * View model for the FTP preset dialog. It carries the Site and Account being edited and titles
 * itself from the site name. It binds accept and cancel to Ok and Cancel on the base DialogModel.
 */
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI;
using System;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    public sealed class FtpConfigurationDialogModel : DialogModel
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
                // Site.Name is read with no null check, so Site must be set before the title is
                // read or bound.
                return String.Format("Configure {0} Preset", Site.Name);
            }
            set
            {
                // Writes are ignored, and the title always comes from Site.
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
        public FtpConfigurationDialogModel(Site site = null, Account account = null)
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
            // The copy is built from the current Site and Account with fresh commands bound to the
            // copy.
            return new FtpConfigurationDialogModel(Site, Account);
        }

        private void Accept()
        {
            // Accept forwards to Ok only while a templated dialog is attached.
            if (TemplatedDialog != null)
            {
                Ok();
            }
        }
        #endregion
    }
}
