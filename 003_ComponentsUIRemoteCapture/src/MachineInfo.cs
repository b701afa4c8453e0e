/*
 * Exposes the computer's name and an editable flag as bindable properties, and offers a static
 * helper that renames the computer's physical DNS host name through a native call.
 */
using Components.UI.Controls;
using Framework.UI;
using System;
using System.Linq;

namespace Components.UI.RemoteCapture
{
    public class MachineInfo : DynamicBindableObject
    {
        public string MachineName
        {
            get { return this.GetPropertyValue<string>("MachineName"); }
            set { this.SetPropertyValue("MachineName", value); }
        }

        public bool IsMachineEditable
        {
            get { return this.GetPropertyValue<bool>("IsMachineEditable"); }
            set { this.SetPropertyValue("IsMachineEditable", value); }
        }

        public MachineInfo()
        {
            MachineName = Framework.UI.NetworkUtilities.GetComputerName();
            IsMachineEditable = false;
        }

        /// <summary>
        /// Rejects null, empty or one-character names, removes spaces and keeps at most 14
        /// characters; for example, "My Studio PC Main" becomes "MyStudioPCMain". It returns false
        /// when the native call fails or throws.
        /// </summary>
        public static bool SetComputerName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length < 2)
            {
                return false;
            }
            bool result = false;

            string mainName = name.Replace(" ", string.Empty);
            mainName = mainName.Substring(0, Math.Min(mainName.Length, 14));
            try
            {
                NativeMethods.COMPUTER_NAME_FORMAT type = NativeMethods.COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname;
                result = NativeMethods.SetComputerNameEx(type, mainName);
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
