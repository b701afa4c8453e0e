using System;
using Components.UI.WindowedControls;
using System.Xml.Serialization;
using Framework.UI.Commands;
using System.Windows;
using System.Windows.Input;
using Framework.UI.Localization;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using System.Net.Mail;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System.Security.AccessControl;
using Components.UI.Controls;
using System.ServiceModel;

using Components.UI.Config;
using FrameWork.Debug.CLR;
using Components.UI;
namespace Framework.UI.Admin
{
  /// <summary>
  /// Dialog telling the user to sign in to the ZennoNia store to renew their subscription.
  /// </summary>
  public class SubscriptionRenewalDialogModel : DialogModel
  {
    /// <summary>
    /// Serial number of copy that needs renewal.
    /// </summary>
    protected string _Serial;
    /// <summary>
    /// Serial number of copy that needs renewal.
    /// </summary>
    public string Serial
    {
      get { return _Serial; }
      set { _Serial = value; }
    }
    protected string _ProductId;
    /// <summary>
    /// Product Id corresponding to Serial.
    /// </summary>
    public string ProductId
    {
      get
      {
        return _ProductId;
      }
      set
      {
        _ProductId = value;
      }
    }
    /// <summary>
    /// CLONE
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // Only Serial and ProductId are copied. Result state kept by the base is not carried over.
      SubscriptionRenewalDialogModel ret = new SubscriptionRenewalDialogModel();
      ret.Serial = _Serial;
      ret.ProductId = _ProductId;
      return ret;
    }

    /// <summary>
    /// Command to confirm the subscription renewal and close the dialog.
    /// </summary>
    public ICommand RenewSubscriptionCommand
    {
      get
      {
        // A new command is built on every read, and each one calls RenewSubscription.
        return new DelegateCommand(RenewSubscription);
      }
    }

    /// <summary>
    /// Renewing only closes the dialog through Ok. The caller decides what to do with the result.
    /// </summary>
    public void RenewSubscription()
    {
      Ok();
    }
  }

  /// <summary>
  /// Shown when a copy is almost out of subscription time.
  /// </summary>
  public class SubscriptionRunningOutDialogModel : SubscriptionRenewalDialogModel
  {
    private string _Message;
    /// <summary>
    /// Message shown telling the user they only have a set amount of time left before the subscription expires.
    /// </summary>
    public string Message
    {
      get
      {
        return _Message;
      }
      set
      {
        _Message = value;
      }
    }
    /// <summary>
    /// Number of days left for subscription bound to this dialog.
    /// </summary>
    public int DaysLeft
    {
      get
      {
        return (int)GetValue(DaysLeftProperty);
      }

      set
      {
        SetValue(DaysLeftProperty, value);
      }
    }
    /// <summary>
    /// Dependency property for DaysLeft
    /// </summary>
    public static readonly DependencyProperty DaysLeftProperty = DependencyProperty.Register("DaysLeft", typeof(int), typeof(SubscriptionRunningOutDialogModel), new PropertyMetadata(1));
    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="daysLeft">Number of days left for the subscription</param>
    public SubscriptionRunningOutDialogModel(int daysLeft)
    {
      // DaysLeft is set before the message is built so the text uses the stored value. If it is
      // never set, the metadata default is 1.
      DaysLeft = daysLeft;
      // Only exactly 1 takes the singular. Zero and negative counts read as plural, e.g. "0 days".
      string plural = DaysLeft == 1 ? "day" : "days";
      // The message is built once here. Changing DaysLeft later does not update it.
      Message = String.Format("Your subscription only has {0} {1} remaining. Please visit the online ZennoNia Store to extend your subscription.", DaysLeft, plural);
    }
    /// <summary>
    /// CLONE
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // DaysLeft goes through the constructor so the clone rebuilds the same message.
      SubscriptionRunningOutDialogModel ret = new SubscriptionRunningOutDialogModel(DaysLeft);
      ret.Serial = _Serial;
      ret.ProductId = _ProductId;
      return ret;
    }
  }
}
