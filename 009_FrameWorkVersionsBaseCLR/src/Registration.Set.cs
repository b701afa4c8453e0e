using System.Runtime.InteropServices;

namespace FrameWork.Versions.Base.CLR
{
    public partial class Registration
    {
        /// <summary>
        /// Hands a serial number to the native registration, which keeps it only when it is valid
        /// for this product; returns whether it was kept.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetSerialNumber(string serialNumber)
        {
            unsafe
            {
                fixed (char* serial = serialNumber)
                {
                    return native.ABB_NR_set_serial_number(m_productInfo, serial);
                }
            }
        }

        /// <summary>
        /// Hands a registration code to the native registration, which keeps it only when it
        /// unlocks the serial number on this machine; returns whether it was kept.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetRegistrationCode(string registrationCode)
        {
            unsafe
            {
                fixed (char* code = registrationCode)
                {
                    return native.ABD_NR_set_registration_code(m_productInfo, code);
                }
            }
        }
    }
}
