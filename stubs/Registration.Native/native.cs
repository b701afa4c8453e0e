// Stand-in for the engine's native registration library (the `native` functions that
// FrameWork.Versions.Base.CLR.Registration calls): it keeps a product_info block in unmanaged
// memory, and it always answers not registered, not developer mode, time limited and expired;
// it refuses every serial number, registration code and feature unlock code, and gives feature
// hardware ids from the network adapters.
using System;
using System.Runtime.InteropServices;

public static unsafe class native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct product_info
    {
        public enum e_product_category
        {
            IxteZo, IxteZoUpgrade, _3_Play, VSE, TalkShow, NDI_Connect, NDI_Record, NDI_Transmit,
            NDI_Telestrator, NDI_AdobeCC, VMC1_InOut, NC1IO, HLC
        }

        public enum e_product_type
        {
            _unknown_, _tci45_v1_, _tci45_v2_, _tci40_hdmi_, _tci300_, _tci410_sdi_, _tci3p4_hd900_,
            _tci3p4_v2_hd900_, _tci850_, _tci470_, _tci850v2_, _tci470v2_, _tci3p8_, _tci850v3_,
            _tci470v3_, _tci850v3_sdi_, _tci470v3_sdi_, _tci3p8v2_, _tci8000_, _vse2_, _fbs3p16_,
            _tci_3p1_, _tci_minimicro_sdi_, _tci_3p1_minisdi_, _3p4_hdmi_, _tc1_, _vmc1_, _ndi_xd400_,
            _ndi_rec_, _ndi_transmit_, _ndi_telestrator_, _ndi_cc_, _vmc1_in_, _vs4_, _vmc1_out_,
            _MDX_, _NC1IO_, _HLC100_, _NC1IOIP_, _NC1IOSDI_
        }

        public enum e_NTK_hardware_type
        {
            unknown, DGT_XD850, DGT_XD450, DGT_XD300, DGT_XD40, DGT_XD400_SDI, DGT_MINISYSTEM_HDMI,
            FBS_VS100, DGT_VS4_INOUT, DGT_VS4000
        }

        public enum e_computer_platform_type { no_value, k64, other }

        public enum e_product_sku { no_value, multistandard, standard }

        public const int TextLength = 40;

        public e_product_category category;
        public e_product_type type;
        public e_NTK_hardware_type hardware;
        public e_computer_platform_type platform;
        public e_product_sku sku;
        public uint hardware_id_dword;
        public fixed char serial_number[TextLength];
        public fixed char registration_code[TextLength];
        public fixed char hardware_id[TextLength];
    }

    public static void* @new(int size)
    {
        return (void*)Marshal.AllocHGlobal(Math.Max(size, sizeof(product_info)));
    }

    public static void delete(void* block)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    /// <summary>
    /// Builds the block for a category. Nothing is registered on this machine: the product type,
    /// hardware, platform and SKU are unknown, and the serial number and code are empty.
    /// </summary>
    public static product_info* AAQ_NR_create_registration(product_info* info, product_info.e_product_category category)
    {
        *info = default(product_info);
        info->category = category;
        info->hardware_id_dword = MachineHash();
        string hardwareId = info->hardware_id_dword.ToString("X8");
        for (int i = 0; i < hardwareId.Length; ++i)
        {
            info->hardware_id[i] = hardwareId[i];
        }
        return info;
    }

    /// <summary>There is no registration server: nothing is sent.</summary>
    public static void AAR_NR_add_auto_registration(product_info* info)
    {
    }

    public static product_info.e_product_category AAS_NR_get_product_category(product_info* info) { return info->category; }
    public static product_info.e_product_type AAT_NR_get_product_type(product_info* info) { return info->type; }
    public static product_info.e_NTK_hardware_type AAU_NR_get_zennonia_hardware_type(product_info* info) { return info->hardware; }
    public static product_info.e_computer_platform_type AAV_NR_get_computer_platform_type(product_info* info) { return info->platform; }
    public static product_info.e_product_sku AAW_NR_get_product_sku(product_info* info) { return info->sku; }
    public static char* ABA_NR_get_serial_number(product_info* info) { return info->serial_number; }
    public static char* ABC_NR_get_registration_code(product_info* info) { return info->registration_code; }
    public static char* ABF_NR_get_hardware_id(product_info* info) { return info->hardware_id; }
    public static uint ABG_NR_get_hardware_id_dword(product_info* info) { return info->hardware_id_dword; }

    /// <summary>No serial number is valid here: refused, nothing is kept.</summary>
    public static bool ABB_NR_set_serial_number(product_info* info, char* serialNumber) { return false; }

    /// <summary>No registration code unlocks a serial number here: refused, nothing is kept.</summary>
    public static bool ABD_NR_set_registration_code(product_info* info, char* registrationCode) { return false; }

    /// <summary>The trial period is the engine's to change: refused.</summary>
    public static bool ABE_NR_set_registration_timeout(product_info* info, int newNumberOfDays) { return false; }

    /// <summary>Forgets the serial number and registration code.</summary>
    public static bool ABK_NR_nuke_registration(product_info* info)
    {
        info->serial_number[0] = '\0';
        info->registration_code[0] = '\0';
        return true;
    }

    public static bool ABH_NR_get_is_registered(product_info* info) { return false; }
    public static bool ABJ_NR_get_is_developer_mode(product_info* info) { return false; }
    public static bool ABI_NR_is_avtest_mode(product_info* info) { return false; }
    public static bool AAX_NR_is_time_limited_system(product_info* info) { return true; }
    public static bool AAZ_NR_time_limited_has_expired(product_info* info) { return true; }
    public static int AAY_NR_time_limited_hours_left(product_info* info) { return 0; }

    /// <summary>
    /// Feature hardware id number index: the physical address of the machine's network adapter
    /// number index (the machine name where there is none), hashed into the library's 19-character
    /// form (XXXX-XXXX-XXXX-XXXX); empty when there is no such adapter.
    /// </summary>
    public static string PF_hardware_id(int index)
    {
        var addresses = new System.Collections.Generic.List<string>();
        foreach (var adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
        {
            string address = adapter.GetPhysicalAddress().ToString();
            if (address.Length > 0 && address.Trim('0').Length > 0)
            {
                addresses.Add(address);
            }
        }
        if (addresses.Count == 0)
        {
            addresses.Add(Environment.MachineName);
        }
        if (index < 0 || index >= addresses.Count)
        {
            return string.Empty;
        }
        ulong hash = 14695981039346656037;
        foreach (char c in addresses[index])
        {
            hash = (hash ^ c) * 1099511628211;
        }
        string hex = hash.ToString("X16");
        return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
    }

    /// <summary>Feature unlocking is the engine's: refused, no code is made.</summary>
    public static string PF_unlock_code(string featureId, string hardwareId) { return string.Empty; }

    private static uint MachineHash()
    {
        uint hash = 2166136261;
        foreach (char c in Environment.MachineName.ToUpperInvariant())
        {
            hash = (hash ^ c) * 16777619;
        }
        return hash;
    }
}
