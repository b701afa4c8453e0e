/*
 * Runs a registration dialog in which the user enters a serial for the product category passed to
 * the constructor. Continue is the main path. It checks the serial locally or asks the license
 * server for the days left. Then, depending on the error returned, it saves the serial and
 * timeout, clears the registration, shows a message, opens a user-info form or falls back to the
 * legacy registration window. All of this works on the Registration object that the static
 * InitRegistrationObject and GetRegistrationObject calls provide, and most successful branches
 * finish by calling the base Ok.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Windows.Input;
using System.Xml.Linq;
using Components.UI.WindowedControls;
using FrameWork.Debug.CLR;
using Framework.UI.Commands;
using FrameWork.Versions.Base.CLR;
using FrameWork.Win32Utilities;

namespace Framework.UI.Admin
{
    public class RegistrationDialogModel : DialogModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Serial typed in the dialog; it starts as the serial already stored in the registration
        /// object and is the value Continue validates.
        /// </summary>
        private string _EnteredSerial;
        /// <summary>
        /// Defaults to true, so an empty serial ends Continue through Ok instead of demanding
        /// input.
        /// </summary>
        private bool _AllowContinueWithEmptySerial = true;
        private Registration _Registration;
        public event PropertyChangedEventHandler PropertyChanged;

        public string EnteredSerial
        {
            get { return _EnteredSerial; }
            set { _EnteredSerial = value; }
        }

        public bool AllowContinueWithEmptySerial
        {
            get { return _AllowContinueWithEmptySerial; }
            set
            {
                // PropertyChanged is raised only on a real change, so bindings refresh just when
                // the value flips.
                if (_AllowContinueWithEmptySerial != value)
                {
                    _AllowContinueWithEmptySerial = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("AllowContinueWithEmptySerial"));
                }
            }
        }

        public Registration RegistrationObject
        {
            get { return _Registration; }
        }

        public RegistrationDialogModel(ProductCategory productCategory, bool allowContinueWithEmptySerial = true)
        {
            AllowContinueWithEmptySerial = allowContinueWithEmptySerial;
            // Initialisation for the category must come before GetRegistrationObject, which then
            // returns the object this model keeps; its stored serial seeds EnteredSerial.
            Registration.InitRegistrationObject(productCategory);
            _Registration = Registration.GetRegistrationObject();
            _EnteredSerial = _Registration.SerialNumber();
        }

        public string ProductDisplayName
        {
            get
            {
                ProductCategory prod = _Registration.ProductCategory();
                // Looks up the enum field whose name is the value's ToString, so a Description
                // attribute on that enum member can supply the display name.
                FieldInfo fi = prod.GetType().GetField(prod.ToString());

                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // Fallback used when the enum member carries no Description attribute.
                string productDisplayName = "IxteZo";
                if (attributes != null && attributes.Length > 0)
                    productDisplayName = attributes[0].Description;

                // Yes, this is hacky, but honestly, do you really want to add support for a new product to the LRS server just to change the display name?
                if (productDisplayName.Contains("IxteZo") &&
                    new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)).FullName.Contains("VMC1"))
                    productDisplayName = "VMC1";

                return productDisplayName;
            }
        }

        public string SerialInstructions
        {
            get
            {
                ProductCategory prod = _Registration.ProductCategory();
                // Categories sold with hardware get the card-and-case hint, one category gets a
                // case-only hint and every other category gets the store-account hint.
                if (prod == ProductCategory.VMC || prod == ProductCategory.IxteZo || prod == ProductCategory.IxteZoMini || prod == ProductCategory.TCMini)
                    return "(found on your registration card and also on your ZennoNia product case)";
                if (prod == ProductCategory.TriciaHDVenue)
                    return "(found on your product case)";
                return "(found in your account at store.vendor.example, or on your registration card)";
            }
        }

        public bool CanUseOldRegistration
        {
            // Only these two categories may fall back to the legacy RegistrationWindow;
            // OpenOldRegistration refuses all others.
            get { return _Registration.ProductCategory() == ProductCategory.VMC3 || _Registration.ProductCategory() == ProductCategory.TCMini; }
        }

        public bool SupportsLicenseCreationForm
        {
            // Exact inverse of CanUseOldRegistration: categories without the legacy window are the
            // ones sent to the user-info form when no license exists.
            get { return !CanUseOldRegistration; }
        }

        public bool IsSwOnlyProduct
        {
            get
            {
                // True for every category outside this list of seven, so a newly added enum member
                // counts as software-only until it is listed here.
                return _Registration.ProductCategory() != ProductCategory.VMC &&
                       _Registration.ProductCategory() != ProductCategory.IxteZo &&
                       _Registration.ProductCategory() != ProductCategory.IxteZoMini &&
                       _Registration.ProductCategory() != ProductCategory.TCMini &&
                       _Registration.ProductCategory() != ProductCategory.Switcher &&
                       _Registration.ProductCategory() != ProductCategory.NDIGTE &&
                       _Registration.ProductCategory() != ProductCategory.TriciaHDVenue;
            }
        }

        public bool SendUserInfoToWowza
        {
            // Makes Continue pick UserInfoDestination.All instead of its single default
            // destination.
            get { return _Registration.ProductCategory() == ProductCategory.NDIGTE; }
        }

        public void UseOldRegistration()
        {
            // Ok runs only when the legacy window reports success; a refusal or cancel leaves this
            // dialog open.
            if (OpenOldRegistration())
                Ok();
        }

        public void VisitStore()
        {
            System.Diagnostics.Process.Start("https://store.vendor.example");
        }

        public ICommand UseOldRegistrationCommand
        {
            // Each read builds a new DelegateCommand wrapping the method; the commands hold no
            // state of their own.
            get { return new DelegateCommand(UseOldRegistration); }
        }

        public ICommand VisitStoreCommand
        {
            get { return new DelegateCommand(VisitStore); }
        }

        public ICommand ContinueCommand
        {
            get { return new DelegateCommand(Continue); }
        }

        public ICommand KeyboardOptionsCommand
        {
            get { return new DelegateCommand(KeyboardOptions); }
        }

        public void Continue()
        {
            // Limits the user-info form to one showing per Continue call, so a second
            // NoActiveLicenseForSerial ends with the failure message.
            bool hasResubmittedSerial = false;
            bool sendingUserInfoBeforeNextIteration;
            do
            {
                // Reset on each pass; only a successful user-info submission sets it, which reruns
                // the whole check with the same serial. Example: the first pass gets
                // NoActiveLicenseForSerial, info is sent and the loop repeats. If the server
                // answers NoActiveLicenseForSerial again, hasResubmittedSerial is already true and
                // "License creation failed" is shown.
                sendingUserInfoBeforeNextIteration = false;
                // An empty serial either calls Ok or shows a prompt, depending on
                // AllowContinueWithEmptySerial, and ends Continue without any license check.
                if (string.IsNullOrEmpty(EnteredSerial))
                {
                    if (AllowContinueWithEmptySerial)
                    {
                        Ok();
                        return;
                    }

                    OpenMsgBox("Requires Serial", string.Format("Serial number required for {0}. Please enter your serial number.", ProductDisplayName));
                    return;
                }

                // Get LRS result using string the LRS library
                int newDaysLeft = 0;
                ZennoNiaLrsError error = ZennoNiaLrsError.OK;
                string msg = null;

                // The wait cursor covers the possibly slow server call; because the catch swallows
                // every exception, the reset below always runs.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                try
                {
                    // A serial with this prefix is stored without a server query when it contains
                    // the second marker, the product is software-only or the hardware check
                    // passes; with the prefix but none of these, the registration is cleared
                    // instead. A registered machine whose Windows lock check is false also stores
                    // the serial without a query.
                    if (EnteredSerial.StartsWith("AVTS", StringComparison.OrdinalIgnoreCase) &&
                        (EnteredSerial.Contains("NC1IO") || IsSwOnlyProduct || FrameWork.Win32Utilities.Utilities.HasZennoNiaHardware()))
                        _Registration.SetSerialNumber(EnteredSerial);
                    else if (EnteredSerial.StartsWith("AVTS", StringComparison.OrdinalIgnoreCase))
                    {
                        _Registration.NukeRegistration();
                        OpenMsgBox("Hardware Not Detected", "ZennoNia Hardware Not Detected. Please contact ZennoNia customer support. http://www.vendor.example/contact-us.html");
                    }
                    else if (_Registration.IsRegistered() && ! WindowsLock.IsWindowsLocked())
                        _Registration.SetSerialNumber(EnteredSerial);
                    else
                    {
                        string rawResult;
                        // This is the only path that contacts the license server. The error out
                        // value picks the branch below, and newDaysLeft is later saved as the
                        // timeout.
                        newDaysLeft = ZennoNiaSubscriptionCheck.GetDaysLeft(EnteredSerial, _Registration.HardwareId(), out error, out rawResult);
                        if (!string.IsNullOrEmpty(rawResult))
                        {
                            try
                            {
                                // rawResult is parsed as XML and the text of its error child is
                                // taken; a missing element or unparsable text both yield the same
                                // generic message.
                                XElement root = XElement.Parse(rawResult);
                                msg = root.Element("error") == null ? "Error Message was in an unexpected format" : root.Element("error").Value;
                                // Capitalises only the first character: "serial not found" becomes
                                // "Serial not found".
                                if (!string.IsNullOrEmpty(msg))
                                    msg = msg[0].ToString().ToUpper() + msg.Substring(1);
                            }
                            catch
                            {
                                msg = "Error Message was in an unexpected format";
                            }
                        }
                    }

                }
                catch
                {}

                System.Windows.Input.Mouse.OverrideCursor = null;

                // Test mode overrides every server result and calls Ok after a plain message box.
                if (_Registration.IsAvTestMode())
                {
                    System.Windows.MessageBox.Show("AV Test Mode.");
                    Ok();
                }
                else if (error == ZennoNiaLrsError.LicenseNotValidForDevice)
                {
                    // The registration is cleared before the conflict is reported, so the rejected
                    // serial is not left stored.
                    _Registration.NukeRegistration();
                    OpenMsgBox("Conflict", "Serial number already registered to another machine. Please contact ZennoNia customer support. http://www.vendor.example/contact-us.html");
                }
                else if (error == ZennoNiaLrsError.NoActiveLicenseForSerial)
                {
                    // Clearing the sent flag first means the sent check below reflects only this
                    // submission.
                    UserInfoDialogModel.ClearHasUserInfoBeenSent();

                    if (!SupportsLicenseCreationForm)
                    {
                        if (OpenOldRegistration(EnteredSerial))
                            Ok();
                    }
                    else if (!hasResubmittedSerial)
                    {
                        UserInfoDestination userInfoDestination = UserInfoDestination.ZennoNia;
                        if (SendUserInfoToWowza)
                            userInfoDestination = UserInfoDestination.All;
                        // The form sends the serial and hardware id. If it reports a successful
                        // send, the loop retries the license check; otherwise OpenOldRegistration
                        // runs.
                        UserInfoDialogModel.OpenDialogAndSendUserInfo(EnteredSerial, RegistrationObject.HardwareId(), userInfoDestination);

                        if (UserInfoDialogModel.HasUserInfoBeenSentToZennoNia())
                            sendingUserInfoBeforeNextIteration = true;
                        else if (OpenOldRegistration(EnteredSerial))
                            Ok();
                        // Set after either outcome, so this branch is entered only once per
                        // Continue call.
                        hasResubmittedSerial = true;
                    }
                    else
                        OpenMsgBox("License creation failed", "Failed to create license. Check that the serial number was entered correctly, or please contact ZennoNia customer support. http://www.vendor.example/contact-us.html");
                }
                else if (error == ZennoNiaLrsError.SubscriptionExpired)
                {
                    // Zero days left marks the stored registration as out of time before the user
                    // is told.
                    _Registration.SetRegistrationTimeout(0);
                    OpenMsgBox("Subscription Expired", "This system has no time remaining on its subscription. Please check your account at https://store.vendor.example/ .");
                }
                else if (error == ZennoNiaLrsError.ServerUnavailable ||
                         error == ZennoNiaLrsError.RequiresLegacyRegistration ||
                         error == ZennoNiaLrsError.UnknownError)
                {
                    // Server trouble, a legacy-only answer or an unknown error falls back to the
                    // old registration window, which only two categories allow.
                    if (OpenOldRegistration(EnteredSerial))
                        Ok();
                }
                else if (error == ZennoNiaLrsError.OK ||
                    error == ZennoNiaLrsError.GracePeriod)
                {
                    // Save the serial number. If it's valid, continuing below will save the time left
                    if (!_Registration.SetSerialNumber(EnteredSerial))
                        OpenMsgBox("Bad serial", string.Format("Registration object rejected Serial {0} for product category {1}. Please contact ZennoNia customer support. http://www.vendor.example/contact-us.html", EnteredSerial, ProductDisplayName));

                    else
                    {
                        // Save time left no matter what if OK.
                        // If expired, we'll set later to 0, but API will be
                        // smart enough to know if limit has been hit
                        _Registration.SetRegistrationTimeout(newDaysLeft);
                        // Ok once the registration object reports itself registered after the
                        // serial and timeout are saved; otherwise the legacy window gets one more
                        // chance.
                        if (_Registration.IsRegistered())
                            Ok();
                        else if (OpenOldRegistration(EnteredSerial))
                            Ok();
                    }
                }
                else
                    OpenMsgBox("License Error", "There was an error checking your license. Please contact ZennoNia customer support. http://www.vendor.example/contact-us.html");
            } while (sendingUserInfoBeforeNextIteration);
        }

        public override object Clone()
        {
            // The copy is rebuilt from the category alone: AllowContinueWithEmptySerial falls back
            // to true and EnteredSerial is read again from the registration object.
            return new RegistrationDialogModel(RegistrationObject.ProductCategory());
        }

        private void OpenMsgBox(string title, string message)
        {
            MessageDialogModel model = new MessageDialogModel(title, message);
            // Opens the message as a child dialog through the base OpenDialog, passing
            // TemplatedDialog.
            OpenDialog(model, TemplatedDialog);
        }

        private void KeyboardOptions()
        {
            // Launches the Control Panel with input.dll, the Windows text services and input
            // language applet.
            SystemUtilities.RunCommandLine("control", "input.dll");
        }

        /// <summary>
        /// Shows the legacy RegistrationWindow modally for the two categories that allow it,
        /// prefilled with the serial when one is given. It returns true only when ShowDialog
        /// returns true; other categories get a logged note, a License Error message and false.
        /// </summary>
        private bool OpenOldRegistration(string serialToUse = null)
        {
            bool success = false;

            if (CanUseOldRegistration)
            {
                // using disposes the window once the modal call returns.
                using (RegistrationWindow registrationWindow = new RegistrationWindow())
                {
                    if (serialToUse != null)
                        registrationWindow.SetSerialNumberText(serialToUse);
                    registrationWindow.SetMaskEnabled(false);
                    if (registrationWindow.ShowDialog() == true)
                        success = true;
                }
            }
            else
            {
                DebugOut.FrameworkDebugOutput("Can't use old registration", "Reg");
                OpenMsgBox("License Error", "There was an error checking your license. Please contact ZennoNia customer support. http://www.vendor.example/contact-us.html");
            }
            return success;
        }

    }
}
