using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Config;
using Components.UI.WindowedControls;
using System.Windows;
using System.Windows.Input;
using Framework.UI.Commands;
using Framework.UI.Localization;
using System.Net.Mail;
using Microsoft.Win32;
using Components.UI.Controls;
using System.Security.AccessControl;
using FrameWork.Debug.CLR;

namespace Framework.UI.Admin
{
  /// <summary>
  /// NOTE: When this dialog is done being edited DialogResult is true if the user clicked OK, false if the user clicked cancel.
  /// </summary>
  public class UserInfoDialogModel : DialogModel
  {
    /// <summary> Currently selected Country in the dropdown</summary>
    private System.Globalization.RegionInfo _SelectedCountry;

    private string _Serial;
    private string _ProductId;

    private string _FirstName;
    private string _LastName;
    private string _Email;
    private string _CompanyName;
    private string _StreetAddress;
    private string _StreetAddressLineTwo;
    private string _City;
    private string _State;
    private string _PostalCode;
    private string _PhoneNumber;
    /// <summary>
    /// If true the window is configured to declare edit mode. If false install mode (for the user to enter the first time).
    /// </summary>
    private bool _EditMode;
    /// <summary> A list of all countries to be dsplayed in a country codes dropdown</summary>
    private List<System.Globalization.RegionInfo> _CountryList;

    /// <summary>
    /// CTOR - creates the model and generates the countries list
    /// </summary>
    public UserInfoDialogModel()
      : base()
    {
      //Generate a list of countries
      _CountryList = new List<System.Globalization.RegionInfo>();
      // SpecificCultures returns one culture per language and region pair, so one country can come
      // from several cultures. Duplicates are filtered below.
      System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures);
      System.Globalization.RegionInfo usCountry = null;
      //Generate the list of countries and get a specific reference to the US country code
      foreach (System.Globalization.CultureInfo culture in cultures)
      {
        System.Globalization.RegionInfo currentCountry;
        try
        {
          // Some cultures have no region for their LCID. Those throw ArgumentException and are
          // skipped.
          currentCountry = new System.Globalization.RegionInfo(culture.LCID);
        }
        catch (ArgumentException)
        {
          continue;
        }
        // US is held aside rather than added. This keeps it out of the alphabetical sort so it can
        // be inserted at index 0 afterwards.
        if (currentCountry.TwoLetterISORegionName == "US")
        {
          usCountry = currentCountry;
        }
        else if (!_CountryList.Contains(currentCountry))
        {
          // Contains relies on RegionInfo equality by region name, so each country is added once.
          _CountryList.Add(currentCountry);
        }
      }
      //Alphabetically sort the list of countries
      _CountryList = _CountryList.OrderBy(rinfo => rinfo.EnglishName).ToList();
      //Put US at the top of the list
      _CountryList.Insert(0, usCountry);
      //By default US should be selected
      SelectedCountry = usCountry;
    }

    /// <summary>
    /// Two letter ISO country code
    /// </summary>
    public System.Globalization.RegionInfo SelectedCountry
    {
      get
      {
        return _SelectedCountry;
      }
      set
      {
        _SelectedCountry = value;
      }
    }
    /// <summary>
    /// Serial number of copy
    /// </summary>
    public string Serial
    {
      get
      {
        return _Serial;
      }
      set
      {
        _Serial = value;
      }
    }
    /// <summary>
    /// ProductId matching Serial number of copy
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
    /// User first name
    /// </summary>
    public string FirstName
    {
      get
      {
        return _FirstName;
      }
      set
      {
        _FirstName = value;
      }
    }
    /// <summary>
    /// User last name
    /// </summary>
    public string LastName
    {
      get
      {
        return _LastName;
      }
      set
      {
        _LastName = value;
      }
    }
    /// <summary>
    /// User email
    /// </summary>
    public string Email
    {
      get
      {
        return _Email;
      }
      set
      {
        _Email = value;
      }
    }
    /// <summary>
    /// User company info
    /// </summary>
    public string CompanyName
    {
      get
      {
        return _CompanyName;
      }
      set
      {
        _CompanyName = value;
      }
    }
    /// <summary>
    /// User address
    /// </summary>
    public string StreetAddress
    {
      get
      {
        return _StreetAddress;
      }
      set
      {
        _StreetAddress = value;
      }
    }
    /// <summary>
    /// Optional address info
    /// </summary>
    public string StreetAddressLineTwo
    {
      get
      {
        return _StreetAddressLineTwo;
      }
      set
      {
        _StreetAddressLineTwo = value;
      }
    }
    /// <summary>
    /// User City
    /// </summary>
    public string City
    {
      get
      {
        return _City;
      }
      set
      {
        _City = value;
      }
    }
    /// <summary>
    /// User State (or equivalent)
    /// </summary>
    public string State
    {
      get
      {
        return _State;
      }
      set
      {
        _State = value;
      }
    }
    /// <summary>
    /// Postal code
    /// </summary>
    public string PostalCode
    {
      get
      {
        return _PostalCode;
      }
      set
      {
        _PostalCode = value;
      }
    }
    /// <summary>
    /// User phone number
    /// </summary>
    public string PhoneNumber
    {
      get
      {
        return _PhoneNumber;
      }
      set
      {
        _PhoneNumber = value;
      }
    }
    /// <summary>
    /// If true the window is configured to declare edit mode. If false install mode (for the user to enter the first time).
    /// </summary>
    public bool EditMode
    {
      get
      {
        return _EditMode;
      }
      set
      {
        _EditMode = value;
      }
    }

    /// <summary>
    /// Label for the button used to exit this dialog.
    /// </summary>
    public string OkButtonLabel
    {
      get
      {
        if (!_EditMode)
        {
          return LocalizedString.GetStringResource("Continue");
        }
        else
        {
          return LocalizedString.GetStringResource("OK");
        }
      }
    }

    /// <summary>
    /// The string to display on the cancel button.
    /// </summary>
    public string CancelButtonLabel
    {
      get
      {
        if (!_EditMode)
        {
          return LocalizedString.GetStringResource("Exit");
        }
        else
        {
          return LocalizedString.GetStringResource("Cancel");
        }
      }
    }

    /// <summary>
    /// Save all the info for this dialog to a registry key
    /// </summary>
    /// <param name="regKey">The key to save to</param>
    public void SaveToRegistry(RegistryKey regKey)
    {
      // Nulls are stored as empty strings because RegistryKey.SetValue rejects null. A later load
      // therefore returns "" rather than null.
      regKey.SetValue("FirstName", FirstName ?? "");
      regKey.SetValue("LastName", LastName ?? "");
      regKey.SetValue("Email", Email ?? "");
      // SelectedCountry must not be null here. The constructor sets it to US, and loading never
      // clears it.
      regKey.SetValue("CountryCode", SelectedCountry.TwoLetterISORegionName ?? "");
      regKey.SetValue("CompanyName", CompanyName ?? "");
      regKey.SetValue("StreetAddress", StreetAddress ?? "");
      regKey.SetValue("StreetAddressLineTwo", StreetAddressLineTwo ?? "");
      regKey.SetValue("City", City ?? "");
      regKey.SetValue("State", State ?? "");
      regKey.SetValue("PostalCode", PostalCode ?? "");
      regKey.SetValue("PhoneNumber", PhoneNumber ?? "");
    }

    /// <summary>
    /// load this dialog from a registry key
    /// </summary>
    /// <param name="regKey">The key to load from</param>
    public void LoadFromRegistry(RegistryKey regKey)
    {
      // "as string" gives null for missing values or values of another registry kind.
      FirstName = regKey.GetValue("FirstName") as string;
      LastName = regKey.GetValue("LastName") as string;
      Email = regKey.GetValue("Email") as string;
      CompanyName = regKey.GetValue("CompanyName") as string;
      StreetAddress = regKey.GetValue("StreetAddress") as string;
      StreetAddressLineTwo = regKey.GetValue("StreetAddressLineTwo") as string;
      City = regKey.GetValue("City") as string;
      State = regKey.GetValue("State") as string;
      PostalCode = regKey.GetValue("PostalCode") as string;
      PhoneNumber = regKey.GetValue("PhoneNumber") as string;
      string countryCode = regKey.GetValue("CountryCode") as string;
      // A missing or unknown country code leaves the current selection, which is US by default.
      System.Globalization.RegionInfo country = CountryList.Where(country2 => country2.TwoLetterISORegionName == countryCode).FirstOrDefault();
      if (country != null)
      {
        SelectedCountry = country;
      }
    }

    /// <summary> A list of all countries to be dsplayed in a country codes dropdown</summary>
    public List<System.Globalization.RegionInfo> CountryList
    {
      get
      {
        return _CountryList;
      }
    }

    /// <summary>
    /// Cehck equality against another instance
    /// </summary>
    /// <param name="compareTo"></param>
    /// <returns></returns>
    public bool Equals(UserInfoDialogModel compareTo)
    {
      // compareTo and both SelectedCountry values must be non-null. Comparison is ordinal, and
      // null differs from "", so a model whose unset fields are null never equals one loaded from
      // the registry, where they are "".
      return string.Equals(FirstName, compareTo.FirstName)
          && string.Equals(LastName, compareTo.LastName)
          && string.Equals(Email, compareTo.Email)
          && string.Equals(SelectedCountry.TwoLetterISORegionName, compareTo.SelectedCountry.TwoLetterISORegionName)
          && string.Equals(CompanyName, compareTo.CompanyName)
          && string.Equals(StreetAddress, compareTo.StreetAddress)
          && string.Equals(StreetAddressLineTwo, compareTo.StreetAddressLineTwo)
          && string.Equals(City, compareTo.City)
          && string.Equals(State, compareTo.State)
          && string.Equals(PostalCode, compareTo.PostalCode)
          && string.Equals(PhoneNumber, compareTo.PhoneNumber)
          && EditMode == compareTo.EditMode;
    }

    /// <summary>
    /// CLONE abstraction.
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // The new instance builds its own country list. The selection is therefore matched by code
      // to an element of that list instead of sharing the source's object.
      UserInfoDialogModel ret = new UserInfoDialogModel()
      {
        FirstName = FirstName,
        LastName = LastName,
        Email = Email,
        CompanyName = CompanyName,
        StreetAddress = StreetAddress,
        StreetAddressLineTwo = StreetAddressLineTwo,
        City = City,
        State = State,
        PostalCode = PostalCode,
        PhoneNumber = PhoneNumber,
        EditMode = EditMode,
      };
      if (SelectedCountry != null)
      {
        System.Globalization.RegionInfo country = ret.CountryList.Where(country2 => country2.TwoLetterISORegionName == SelectedCountry.TwoLetterISORegionName).FirstOrDefault();
        if (country != null)
        {
          ret.SelectedCountry = country;
        }
      }
      return ret;
    }
    /// <summary>
    /// Command to proceed from dialog if all fields are filled with valid data.
    /// </summary>
    public ICommand ValidateAndContinueCommand
    {
      get
      {
        return new DelegateCommand(ValidateAndContinue);
      }
    }
    /// <summary>
    /// This function validates the data and then continues forward
    /// </summary>
    public void ValidateAndContinue()
    {
      //validate email
      if (!HasValidEmail)
      {
        // Validation stops at the first failing field and the dialog stays open.
        MessageBox.Show("Email address invalid.");
        return;
      }
      //validate company name
      if (string.IsNullOrEmpty(CompanyName))
      {
        MessageBox.Show("Company Name Required.");
        return;
      }
      //validate address
      if (string.IsNullOrEmpty(StreetAddress) || string.IsNullOrEmpty(State) || string.IsNullOrEmpty(City) || string.IsNullOrEmpty(PostalCode))
      {
        MessageBox.Show("Complete Address Required.");
        return;
      }
      //validate phone number
      if (PhoneNumber == null || PhoneNumber.Count(c => Char.IsDigit(c)) < 7)
      {
        // At least seven digits are required and other characters are ignored, so "555-1234"
        // passes.
        MessageBox.Show("Phone Number Required.");
        return;
      }
      //if we have made it past the validation set our DialogResult to true, tell the TemplatedDialog to set DialogResult to true, and close the window
      DialogResult = true;
      // The result is set on both the model and the window, so callers reading either one see
      // true.
      TemplatedDialog.DialogResult = true;
      if (TemplatedDialog != null)
      {
        TemplatedDialog.Close();
      }
    }

    /// <summary>
    /// Test if the email is correctly formed
    /// </summary>
    public bool HasValidEmail
    {
      get
      {
        try
        {
          // MailAddress also parses forms with a display name. Comparing Address to the raw input
          // rejects them. Null, empty or malformed input throws and yields false.
          MailAddress m = new MailAddress(Email);
          return m.Address == Email;
        }
        catch
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Clear the info in the registry
    /// </summary>
    public static void ClearHasUserInfoBeenSent()
    {
      RegistryKey key = GetUserInfoRegistryKey();
      if (key != null)
      {
        // Stored as DWord 0 so both "has been sent" checks read as not sent.
        key.SetValue("SentToZennoNia", 0, RegistryValueKind.DWord);
        key.SetValue("SentToWowza", 0, RegistryValueKind.DWord);
      }
    }

    /// <summary>
    /// Is there user info stored for sending to wowza?
    /// </summary>
    /// <returns></returns>
    public static bool HasUserInfoBeenSentToWowza()
    {
      RegistryKey key = GetUserInfoRegistryKey();
      int? hasSent = null;
      if (key != null)
      {
        // DWord values come back as int. A missing value or a value of another kind gives null,
        // which counts as not sent.
        hasSent = key.GetValue("SentToWowza") as int?;
      }
      return hasSent.HasValue && hasSent.Value > 0;
    }
    /// <summary>
    /// The media encoder's name for the same check: its streaming engine is Wowza's.
    /// </summary>
    public static bool HasUserInfoBeenSentToBrivavan()
    {
      return HasUserInfoBeenSentToWowza();
    }
    /// <summary>
    /// Is there user info stored for sending to the ZennoNia cloud?
    /// </summary>
    /// <returns></returns>
    public static bool HasUserInfoBeenSentToZennoNia()
    {
      RegistryKey key = GetUserInfoRegistryKey();
      int? hasSent = null;
      if (key != null)
      {
        hasSent = key.GetValue("SentToZennoNia") as int?;
      }
      return hasSent.HasValue && hasSent.Value > 0;
    }

    /// <summary>
    /// Shows the stored info in edit mode, saves it and sends it to the chosen destinations. The
    /// dialog reopens only when the email is rejected as invalid.
    /// </summary>
    public static void OpenDialogAndSendUserInfo(String SerialNumber, String HardwareId, UserInfoDestination destination, Window owner = null)
    {
      RegistryKey userInfoKey = GetUserInfoRegistryKey();
      bool openDialog = true;
      while (openDialog)
      {
        UserInfoDialogModel oldInfo = new UserInfoDialogModel();
        oldInfo.EditMode = true;
        oldInfo.LoadFromRegistry(userInfoKey);
        // openDialog is cleared on every pass. Only the invalid-email branch sets it again.
        openDialog = false;

        UserInfoDialogModel newInfo = oldInfo.Clone() as UserInfoDialogModel;
        // Edits go to the clone. oldInfo is kept to detect changes and to pass the previous email.
        newInfo = DialogModel.OpenDialog(newInfo, owner) as UserInfoDialogModel;
        if (newInfo.DialogResult == true)
        {
          //update if it has been changed
          if (!newInfo.Equals(oldInfo) || !HasUserInfoBeenSentToWowza() || !HasUserInfoBeenSentToZennoNia())
          {
            // Info is resent when it changed, or when either sent flag is unset, even if only one
            // destination was requested.
            Mouse.OverrideCursor = Cursors.Wait;
            WaitDialogModel waitDialog = new WaitDialogModel(LocalizedString.GetStringResource("PleaseWait"), LocalizedString.GetStringResource("PleaseWaitEllipsis"));
            // Sending runs off the UI thread. The modal wait dialog opened below stays up until
            // this task closes it through the dispatcher.
            System.Threading.Tasks.Task.Run(() =>
            {
              try
              {
                // Saving comes before sending, so the entered info is kept even if every send
                // fails.
                newInfo.SaveToRegistry(userInfoKey);
                if (destination == UserInfoDestination.ZennoNia || destination == UserInfoDestination.All)
                {
                  string error = null;
                  ZennoNiaLrsError licenseError = ZennoNiaLrsError.OK;
                  ZennoNiaSubscriptionCheck.SendUserInfo(SerialNumber, HardwareId, newInfo, out licenseError, out error);
                  if (licenseError == ZennoNiaLrsError.OK)
                  {
                    userInfoKey.SetValue("SentToZennoNia", 1, RegistryValueKind.DWord);
                  }
                  else
                  {
                    DebugOut.FrameworkDebugOutput("Error sending User Information to ZennoNia: " + licenseError.ToString());
                  }
                }
                if (destination == UserInfoDestination.Wowza || destination == UserInfoDestination.All)
                {
                  WowzaReg.WowzaRegError error = WowzaReg.SendUserInfo(SerialNumber, HardwareId, newInfo, oldInfo.Email);
                  if (error == WowzaReg.WowzaRegError.OK)
                  {
                    userInfoKey.SetValue("SentToWowza", 1, RegistryValueKind.DWord);
                  }
                  else
                  {
                    DebugOut.FrameworkDebugOutput("Error sending User Information to Wowza: " + error.ToString());
                    userInfoKey.SetValue("SentToWowza", 0, RegistryValueKind.DWord);
                    if (error == WowzaReg.WowzaRegError.EmailInvalid)
                    {
                      System.Windows.Forms.MessageBox.Show("Email address invalid.");
                      // This is set from the task and read by the loop only after the modal wait
                      // dialog returns.
                      openDialog = true;
                    }
                    else if (error == WowzaReg.WowzaRegError.WowzaInstallNotFound)
                    {
                      System.Windows.Forms.MessageBox.Show("Failed to find Wowza Engine installation. Please reinstall, or contact ZennoNia customer support. http://www.vendor-support.example/contact-us.html");
                    }
                    else if (error == WowzaReg.WowzaRegError.MissingField)
                    {
                      System.Windows.Forms.MessageBox.Show("Wowza server reports the user info data is incomplete. Please update the software, or contact ZennoNia customer support. http://www.vendor-support.example/contact-us.html");
                    }
                    else
                    {
                      System.Windows.Forms.MessageBox.Show("Failed to download Wowza license. Please contact ZennoNia customer support. http://www.vendor-support.example/contact-us.html");
                    }
                  }
                }
              }
              catch
              {
                DebugOut.FrameworkDebugOutput("Unexpected error sending User Information to ZennoNia or Wowza.");
              }
              // This runs after success or any caught exception, so the wait dialog always closes
              // and the cursor is restored.
              Application.Current.Dispatcher.Invoke(() =>
              {
                waitDialog.Ok();
                Mouse.OverrideCursor = null;
              });
            });
            // Modal. It returns only after waitDialog.Ok has run.
            WaitDialogModel.OpenDialog(waitDialog, null);
          }
        }
      }
    }

    /// <summary>
    /// Get the registry key for the user info dialog.
    /// </summary>
    /// <returns></returns>
    protected static RegistryKey GetUserInfoRegistryKey()
    {
      string zennoNiaKey = @"Software\ZennoNia\UserInfo";
      RegistryKey infoKey = null;
      try
      {
        // The key is opened writable. If opening fails, the code falls through to creation.
        infoKey = Registry.LocalMachine.OpenSubKey(zennoNiaKey, true);
      }
      catch
      {
        infoKey = null;
      }
      if (infoKey == null)
      {
        // CreateSubKey also opens a key that already exists. The given security is applied only
        // when the key is created.
        infoKey = Registry.LocalMachine.CreateSubKey(zennoNiaKey, RegistryKeyPermissionCheck.ReadWriteSubTree, ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity());
      }
      return infoKey;
    }
  }
}
