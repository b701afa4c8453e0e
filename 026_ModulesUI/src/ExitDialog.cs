/*
 * Dialog model whose only state is a title, and Clone copies that title into a new instance.
 */
using Framework.UI;
using System.Windows;
using System.Windows.Threading;

namespace Modules.UI
{
    class ExitDialog : DialogModel 
    {

        public override object Clone()
        {
            return new ExitDialog { DialogTitle = this.DialogTitle };
        }

        public string DialogTitle
        {
            get;
            set;

        }
    }
}
