using Framework.UI.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Framework.UI.Commands;
using Framework.Debug.CLR;
using System.Windows;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Model for the first time subscription dialog; behaves like the renewal dialog.
    /// </summary>
    public class FirstTimeSubscriptionDialogModel : SubscriptionRenewalDialogModel
    {
    } // FirstTimeSubscriptionDialogModel
} // Framework.UI.Admin
