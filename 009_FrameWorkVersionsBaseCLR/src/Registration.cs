/*
 * Wraps a native product_info registration object behind one process-wide managed instance and
 * translates its native enums and strings into managed types. InitRegistrationObject builds the
 * instance through the private constructor, which allocates and creates the native object. After
 * that, every instance query passes m_productInfo to a native getter and converts the result.
 * RefetchRegistration replaces the native object in place. KillRegistrationObject and Dispose both
 * free it through FreeProductInfo, which first calls AAR_NR_add_auto_registration and then deletes
 * it. The static Parse helpers work without an instance, matching strings against Desc_Attr texts
 * by reflection.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace FrameWork.Versions.Base.CLR
{
    public partial class Registration : IDisposable
    {
        /// <summary>
        /// The one shared instance. It is set only by InitRegistrationObject and cleared only by
        /// KillRegistrationObject, so it stays null until the first Init call.
        /// </summary>
        private static Registration               m_RegistrationSingleton = null;
        /// <summary>
        /// Pointer to the native object owned by this instance. FreeProductInfo nulls it after
        /// deleting it, so a null here means nothing is left to free, and the getters then pass
        /// that null on to the native calls.
        /// </summary>
        private unsafe native.product_info*       m_productInfo;
        /// <summary>
        /// Static rather than per instance, and written only when InitRegistrationObject actually
        /// builds a new instance. A later Init call that returns the existing instance leaves it as
        /// the first call set it.
        /// </summary>
        private static bool                       m_permanent_demo = false;

        // Accessor method
        public  static Registration GetRegistrationObject()
        {
            // Returns the current instance or null, and never creates one; callers must run
            // InitRegistrationObject first or handle the null.
            if (m_RegistrationSingleton == null)
            {
                return null;
            }

            return m_RegistrationSingleton;
        }

        /// <summary>
        /// Frees the native object first and then drops the static reference, so the next
        /// InitRegistrationObject builds a fresh instance and re-evaluates m_permanent_demo.
        /// Calling it when no instance exists does nothing.
        /// </summary>
        public static void KillRegistrationObject()
        {
            if (m_RegistrationSingleton != null)
            {
                m_RegistrationSingleton.FreeProductInfo();
                m_RegistrationSingleton = null;
            }
        }

        /// <summary>
        /// Creates the instance only on the first call, or on the first call after
        /// KillRegistrationObject. Any other call returns the existing instance and ignores
        /// product, so a second call with a different category does not change the native
        /// registration. Use RefetchRegistration for that.
        /// </summary>
        public static Registration InitRegistrationObject(ProductCategory product)
        {
            if (m_RegistrationSingleton == null)
            {
                // Only CategoryVSE sets the permanent demo flag; every other category clears it.
                // The flag is set before the constructor runs, so it is in place even if
                // construction throws.
                if (product == Versions.Base.CLR.ProductCategory.CategoryVSE)
                {
                    m_permanent_demo = true;        // VSE1...always in Demo mode
                }
                else
                {
                    m_permanent_demo = false;
                }
                // The private constructor allocates and creates the native object. If creation
                // throws, the exception propagates and the static field stays null.
                m_RegistrationSingleton = new Registration(product);
            }

            return m_RegistrationSingleton;
        }

        /// <summary>
        /// Scans the public static fields of ProductType, which are its enum members, and returns
        /// the first member whose first Desc_Attr text equals productString, ignoring case. For
        /// example, input "abc" matches a member whose Desc_Attr text is "ABC". A string that
        /// matches nothing gives ProductType.Unknown.
        /// </summary>
        public static ProductType ParseProductType(string productString)
        {
            // BindingFlags.Static limits the scan to the enum members themselves and skips the
            // instance field that every enum type carries for its underlying value.
            var members = typeof (ProductType).GetFields(BindingFlags.Public | BindingFlags.Static);
            String descText = null;

            for ( int x = 0; x < members.Length; ++x )
            {
                var member = members[x];

                // Only the first Desc_Attr on a member is read; the false argument skips inherited
                // attributes.
                var customDescriptions =
                    member.GetCustomAttributes(typeof(Desc_Attr), false) as Desc_Attr[];
                if ( customDescriptions != null && customDescriptions.Length > 0 )
                {
                    descText = customDescriptions[0].Text;
                }

                // The true argument makes the comparison case-insensitive. A return value of 0
                // means the two strings are equal.
                if ( String.Compare(descText, productString, true) == 0 )
                {
                    // Turns the matched field back into its enum value by name, so the value
                    // returned is exactly the member whose description matched.
                    return (ProductType) Enum.Parse(typeof (ProductType), member.Name);
                }
            }

            // couldn't match it...so return --> Unknown!
            return Versions.Base.CLR.ProductType.Unknown;
        }

        /// <summary>
        /// This works like ParseProductType, but an unmatched string falls back to
        /// CategoryIxteZo, not to an unknown value. Callers cannot tell "no match" from a real
        /// IxteZo string.
        /// </summary>
        public static ProductCategory ParseProductCategory(string productString)
        {
            var members = typeof (ProductCategory).GetFields(BindingFlags.Public | BindingFlags.Static);
            String descText = null;

            for ( int x = 0; x < members.Length; ++x )
            {
                var member = members[x];

                var customDescriptions =
                    member.GetCustomAttributes(typeof(Desc_Attr), false) as Desc_Attr[];
                if ( customDescriptions != null && customDescriptions.Length > 0 )
                {
                    descText = customDescriptions[0].Text;
                }

                // Uses the same case-insensitive test as ParseProductType; the first field whose
                // Desc_Attr text matches decides the result.
                if ( String.Compare(descText, productString, true) == 0 )
                {
                    return (ProductCategory) Enum.Parse(typeof (ProductCategory), member.Name);
                }
            }

            // couldn't match it...so return --> IxteZo!
            return Versions.Base.CLR.ProductCategory.CategoryIxteZo;
        }

        /// <summary>
        /// Replaces the native object held by this instance with one created for a new category,
        /// without replacing the managed object. m_permanent_demo is not updated here, so it still
        /// reflects the category given when the instance was created.
        /// </summary>
        public void RefetchRegistration(ProductCategory product)
        {
            // always delete the native product_info class object!
            unsafe
            {
                // This block does the same work as FreeProductInfo: it registers the old native
                // object and then deletes it before a replacement is made.
                if (m_productInfo != null)
                {
                    native.product_info* localCopy = m_productInfo;
                    // Called before delete because it receives the still-live native object.
                    native.AAR_NR_add_auto_registration(localCopy);
                    native.delete(localCopy);
                    m_productInfo = null;
                }

                // Allocates raw native storage and passes it to AAQ_NR_create_registration, which
                // returns the pointer that gets stored. If the allocation returns null, create is
                // skipped and m_productInfo ends up null.
                native.product_info* newInfo = (native.product_info*) native.@new(288);
                native.product_info* createdInfo;
                bool created = false;
                // The created flag is set only after create returns. If create throws, the finally
                // block deletes the allocated storage and the exception propagates. m_productInfo
                // was already nulled above, so it stays null.
                try
                {
                    if (newInfo != null)
                    {
                        createdInfo = native.AAQ_NR_create_registration(newInfo,
                                                                        (native.product_info.e_product_category) product);
                    }
                    else
                    {
                        createdInfo = null;
                    }
                    created = true;
                }
                finally
                {
                    // On success, created is true and the storage is kept, because createdInfo now
                    // owns it and is stored below.
                    if (!created)
                    {
                        native.delete(newInfo);
                    }
                }

                // The cast of product to e_product_category converts by underlying number. The
                // managed ProductCategory values therefore have to line up numerically with the
                // native ones for the right category to reach the native side.
                m_productInfo = createdInfo;
            }
        }

        /// <summary>
        /// Maps the native product type to the managed ProductType one case at a time. ModelNumber
        /// repeats this same table, so a case added or changed here has to be made in both
        /// switches.
        /// </summary>
        public ProductType ProductType()
        {
            unsafe
            {
                // Reads the type from the current native object on each call; nothing is cached on
                // the managed side.
                switch (native.AAT_NR_get_product_type(m_productInfo))
                {
                    case native.product_info.e_product_type._unknown_:
                        return Versions.Base.CLR.ProductType.Unknown;

                    case native.product_info.e_product_type._tci45_v1_:
                        return Versions.Base.CLR.ProductType.TCXD45_v1;

                    case native.product_info.e_product_type._tci45_v2_:
                        return Versions.Base.CLR.ProductType.TCXD45_v2;

                    case native.product_info.e_product_type._tci40_hdmi_:
                        return Versions.Base.CLR.ProductType.TCXD40HDMI;

                    case native.product_info.e_product_type._tci300_:
                        return Versions.Base.CLR.ProductType.TCXD300;

                    case native.product_info.e_product_type._tci410_sdi_:
                        return Versions.Base.CLR.ProductType.TCXD410;

                    case native.product_info.e_product_type._tci3p4_hd900_:
                        return Versions.Base.CLR.ProductType.ThreePlayXD425;

                    case native.product_info.e_product_type._tci3p4_v2_hd900_:
                        return Versions.Base.CLR.ProductType.ThreePlayXD480;

                    case native.product_info.e_product_type._tci850_:
                        return Versions.Base.CLR.ProductType.TCXD450;

                    case native.product_info.e_product_type._tci470_:
                        return Versions.Base.CLR.ProductType.TCXD470;

                    case native.product_info.e_product_type._tci850v2_:
                        return Versions.Base.CLR.ProductType.TCXD455;

                    case native.product_info.e_product_type._tci470v2_:
                        return Versions.Base.CLR.ProductType.TCXD460;

                    case native.product_info.e_product_type._tci3p8_:
                        return Versions.Base.CLR.ProductType.ThreePlayXD820;

                    case native.product_info.e_product_type._tci850v3_:
                        return Versions.Base.CLR.ProductType.TCXD850;

                    case native.product_info.e_product_type._tci470v3_:
                        return Versions.Base.CLR.ProductType.TCXD870;

                    case native.product_info.e_product_type._tci850v3_sdi_:
                        return Versions.Base.CLR.ProductType.TCXD855;

                    case native.product_info.e_product_type._tci470v3_sdi_:
                        return Versions.Base.CLR.ProductType.TCXD860;

                    case native.product_info.e_product_type._tci3p8v2_:
                        return Versions.Base.CLR.ProductType.ThreePlayXD830;

                    case native.product_info.e_product_type._tci8000_:
                        return Versions.Base.CLR.ProductType.TCXD8000;

                    case native.product_info.e_product_type._vse2_:
                        return Versions.Base.CLR.ProductType.VSE2;

                    case native.product_info.e_product_type._fbs3p16_:
                        return Versions.Base.CLR.ProductType.VS100;

                    case native.product_info.e_product_type._tci_3p1_:
                        return Versions.Base.CLR.ProductType.ThreePlay3P1;

                    case native.product_info.e_product_type._tci_minimicro_sdi_:
                        return Versions.Base.CLR.ProductType.TCXDMiniSDI;

                    case native.product_info.e_product_type._tci_3p1_minisdi_:
                        return Versions.Base.CLR.ProductType.ThreePlayMiniSdi;

                    case native.product_info.e_product_type._3p4_hdmi_:
                        return Versions.Base.CLR.ProductType.ThreePlayXD440HDMI;

                    case native.product_info.e_product_type._tc1_:
                        return Versions.Base.CLR.ProductType.TC1;

                    case native.product_info.e_product_type._vmc1_:
                        return Versions.Base.CLR.ProductType.VMC1;

                    case native.product_info.e_product_type._ndi_xd400_:
                        return Versions.Base.CLR.ProductType.NDIXD400;

                    case native.product_info.e_product_type._ndi_rec_:
                        return Versions.Base.CLR.ProductType.NDIRec;

                    case native.product_info.e_product_type._ndi_transmit_:
                        return Versions.Base.CLR.ProductType.NDITransmit;

                    case native.product_info.e_product_type._ndi_telestrator_:
                        return Versions.Base.CLR.ProductType.NDITelestrator;

                    case native.product_info.e_product_type._ndi_cc_:
                        return Versions.Base.CLR.ProductType.NDIAdobeCC;

                    case native.product_info.e_product_type._vmc1_in_:
                        return Versions.Base.CLR.ProductType.VMC1IN;

                    case native.product_info.e_product_type._vs4_:
                        return Versions.Base.CLR.ProductType.VS4000;

                    case native.product_info.e_product_type._vmc1_out_:
                        return Versions.Base.CLR.ProductType.VMC1OUT;

                    case native.product_info.e_product_type._MDX_:
                        return Versions.Base.CLR.ProductType.MDS1;

                    case native.product_info.e_product_type._NC1IO_:
                        return Versions.Base.CLR.ProductType.NC1IO;

                    case native.product_info.e_product_type._HLC100_:
                        return Versions.Base.CLR.ProductType.HLC100;

                    case native.product_info.e_product_type._NC1IOIP_:
                        return Versions.Base.CLR.ProductType.NC1IOIP;

                    case native.product_info.e_product_type._NC1IOSDI_:
                        return Versions.Base.CLR.ProductType.NC1IOSDI;

                    // A native type with no case above comes back as NotWrappedByClr, not as
                    // Unknown, so callers can tell an unmapped native value apart from the native
                    // _unknown_.
                    default:
                        return Versions.Base.CLR.ProductType.NotWrappedByClr;
                }
            }
        }

        /// <summary>
        /// Any native category without a case here, including an out-of-range value, is reported as
        /// CategoryIxteZo.
        /// </summary>
        public ProductCategory ProductCategory()
        {
            unsafe
            {
                // Reads the category fresh from the native object. Note that ParseProductCategory
                // and this method both fall back to CategoryIxteZo.
                switch (native.AAS_NR_get_product_category(m_productInfo))
                {
                    case native.product_info.e_product_category.IxteZo:
                        return Versions.Base.CLR.ProductCategory.CategoryIxteZo;

                    case native.product_info.e_product_category.IxteZoUpgrade:
                        return Versions.Base.CLR.ProductCategory.CategoryIxteZoUpgrade;

                    case native.product_info.e_product_category._3_Play:
                        return Versions.Base.CLR.ProductCategory.Category3Play;

                    case native.product_info.e_product_category.VSE:
                        return Versions.Base.CLR.ProductCategory.CategoryVSE;

                    case native.product_info.e_product_category.TalkShow:
                        return Versions.Base.CLR.ProductCategory.CategoryTalkShow;

                    case native.product_info.e_product_category.NDI_Connect:
                        return Versions.Base.CLR.ProductCategory.CategoryNdiConnect;

                    case native.product_info.e_product_category.NDI_Record:
                        return Versions.Base.CLR.ProductCategory.CategoryNdiRecord;

                    case native.product_info.e_product_category.NDI_Transmit:
                        return Versions.Base.CLR.ProductCategory.CategoryNdiTransmit;

                    case native.product_info.e_product_category.NDI_Telestrator:
                        return Versions.Base.CLR.ProductCategory.CategoryNdiTelestrator;

                    case native.product_info.e_product_category.NDI_AdobeCC:
                        return Versions.Base.CLR.ProductCategory.CategoryNdiAdobeCC;

                    case native.product_info.e_product_category.VMC1_InOut:
                        return Versions.Base.CLR.ProductCategory.CategoryVMC1InOut;

                    // The native and managed names differ here: native NC1IO is reported as
                    // CategoryStreamBox.
                    case native.product_info.e_product_category.NC1IO:
                        return Versions.Base.CLR.ProductCategory.CategoryStreamBox;

                    case native.product_info.e_product_category.HLC:
                        return Versions.Base.CLR.ProductCategory.CategoryHLC;

                    default:
                        return Versions.Base.CLR.ProductCategory.CategoryIxteZo;
                }
            }
        }

        /// <summary>
        /// Maps the native type to a ProductType and returns that member's Desc_Attr text, falling
        /// back to the member name when it has none. For example, _tci850v3_ becomes TCXD850, which
        /// returns its Desc_Attr text if one is present and "TCXD850" otherwise.
        /// </summary>
        public string ModelNumber()
        {
            // since this relies heavily upon the native portion of this DLL ---
            // CHANGES HERE IN THE NATIVE DLL MUST BE REFLECTED HERE!!
            unsafe
            {
                ProductType productType;
                // Same table as ProductType(). The resulting value is kept in productType so its
                // attribute can be looked up below.
                switch (native.AAT_NR_get_product_type(m_productInfo))
                {
                    case native.product_info.e_product_type._unknown_:
                        productType = Versions.Base.CLR.ProductType.Unknown;
                        break;

                    case native.product_info.e_product_type._tci45_v1_:
                        productType = Versions.Base.CLR.ProductType.TCXD45_v1;
                        break;

                    case native.product_info.e_product_type._tci45_v2_:
                        productType = Versions.Base.CLR.ProductType.TCXD45_v2;
                        break;

                    case native.product_info.e_product_type._tci40_hdmi_:
                        productType = Versions.Base.CLR.ProductType.TCXD40HDMI;
                        break;

                    case native.product_info.e_product_type._tci300_:
                        productType = Versions.Base.CLR.ProductType.TCXD300;
                        break;

                    case native.product_info.e_product_type._tci410_sdi_:
                        productType = Versions.Base.CLR.ProductType.TCXD410;
                        break;

                    case native.product_info.e_product_type._tci3p4_hd900_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayXD425;
                        break;

                    case native.product_info.e_product_type._tci3p4_v2_hd900_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayXD480;
                        break;

                    case native.product_info.e_product_type._tci850_:
                        productType = Versions.Base.CLR.ProductType.TCXD450;
                        break;

                    case native.product_info.e_product_type._tci470_:
                        productType = Versions.Base.CLR.ProductType.TCXD470;
                        break;

                    case native.product_info.e_product_type._tci850v2_:
                        productType = Versions.Base.CLR.ProductType.TCXD455;
                        break;

                    case native.product_info.e_product_type._tci470v2_:
                        productType = Versions.Base.CLR.ProductType.TCXD460;
                        break;

                    case native.product_info.e_product_type._tci3p8_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayXD820;
                        break;

                    case native.product_info.e_product_type._tci850v3_:
                        productType = Versions.Base.CLR.ProductType.TCXD850;
                        break;

                    case native.product_info.e_product_type._tci470v3_:
                        productType = Versions.Base.CLR.ProductType.TCXD870;
                        break;

                    case native.product_info.e_product_type._tci850v3_sdi_:
                        productType = Versions.Base.CLR.ProductType.TCXD855;
                        break;

                    case native.product_info.e_product_type._tci470v3_sdi_:
                        productType = Versions.Base.CLR.ProductType.TCXD860;
                        break;

                    case native.product_info.e_product_type._tci3p8v2_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayXD830;
                        break;

                    case native.product_info.e_product_type._tci8000_:
                        productType = Versions.Base.CLR.ProductType.TCXD8000;
                        break;

                    case native.product_info.e_product_type._vse2_:
                        productType = Versions.Base.CLR.ProductType.VSE2;
                        break;

                    case native.product_info.e_product_type._fbs3p16_:
                        productType = Versions.Base.CLR.ProductType.VS100;
                        break;

                    case native.product_info.e_product_type._tci_3p1_:
                        productType = Versions.Base.CLR.ProductType.ThreePlay3P1;
                        break;

                    case native.product_info.e_product_type._tci_minimicro_sdi_:
                        productType = Versions.Base.CLR.ProductType.TCXDMiniSDI;
                        break;

                    case native.product_info.e_product_type._tci_3p1_minisdi_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayMiniSdi;
                        break;

                    case native.product_info.e_product_type._3p4_hdmi_:
                        productType = Versions.Base.CLR.ProductType.ThreePlayXD440HDMI;
                        break;

                    case native.product_info.e_product_type._tc1_:
                        productType = Versions.Base.CLR.ProductType.TC1;
                        break;

                    case native.product_info.e_product_type._vmc1_:
                        productType = Versions.Base.CLR.ProductType.VMC1;
                        break;

                    case native.product_info.e_product_type._ndi_xd400_:
                        productType = Versions.Base.CLR.ProductType.NDIXD400;
                        break;

                    case native.product_info.e_product_type._ndi_rec_:
                        productType = Versions.Base.CLR.ProductType.NDIRec;
                        break;

                    case native.product_info.e_product_type._ndi_transmit_:
                        productType = Versions.Base.CLR.ProductType.NDITransmit;
                        break;

                    case native.product_info.e_product_type._ndi_telestrator_:
                        productType = Versions.Base.CLR.ProductType.NDITelestrator;
                        break;

                    case native.product_info.e_product_type._ndi_cc_:
                        productType = Versions.Base.CLR.ProductType.NDIAdobeCC;
                        break;

                    case native.product_info.e_product_type._vmc1_in_:
                        productType = Versions.Base.CLR.ProductType.VMC1IN;
                        break;

                    case native.product_info.e_product_type._vs4_:
                        productType = Versions.Base.CLR.ProductType.VS4000;
                        break;

                    case native.product_info.e_product_type._vmc1_out_:
                        productType = Versions.Base.CLR.ProductType.VMC1OUT;
                        break;

                    case native.product_info.e_product_type._MDX_:
                        productType = Versions.Base.CLR.ProductType.MDS1;
                        break;

                    case native.product_info.e_product_type._NC1IO_:
                        productType = Versions.Base.CLR.ProductType.NC1IO;
                        break;

                    case native.product_info.e_product_type._HLC100_:
                        productType = Versions.Base.CLR.ProductType.HLC100;
                        break;

                    case native.product_info.e_product_type._NC1IOIP_:
                        productType = Versions.Base.CLR.ProductType.NC1IOIP;
                        break;

                    case native.product_info.e_product_type._NC1IOSDI_:
                        productType = Versions.Base.CLR.ProductType.NC1IOSDI;
                        break;

                    default:
                        productType = Versions.Base.CLR.ProductType.NotWrappedByClr;
                        break;
                }

                // Boxing the value as Enum lets GetType and ToString work on the ProductType
                // member by name.
                Enum myEnum = productType;
                // ToString yields the member name, and GetMember looks that name up on the enum
                // type to reach the field that carries Desc_Attr.
                var memInfo = myEnum.GetType().GetMember( myEnum.ToString() );
                if ( memInfo != null && memInfo.Length > 0 )
                {
                    var attrs = memInfo[0].GetCustomAttributes(typeof(Desc_Attr), false);
                    if ( attrs != null && attrs.Length > 0 )
                    {
                        return ((Desc_Attr)attrs[0]).Text;
                    }
                }

                // Reached when the member has no Desc_Attr, so the plain member name becomes the
                // model number.
                return myEnum.ToString();
            }
        }

        /// <summary>
        /// Maps the native hardware type to the managed one. A native value with no case here gives
        /// NotWrappedByClr, just as ProductType() does.
        /// </summary>
        public ZennoNiaHardwareType ZennoNiaHardwareType()
        {
            unsafe
            {
                switch ( native.AAU_NR_get_zennonia_hardware_type(m_productInfo) )
                {
                    case native.product_info.e_NTK_hardware_type.unknown:
                        return Versions.Base.CLR.ZennoNiaHardwareType.Unknown;

                    case native.product_info.e_NTK_hardware_type.DGT_XD850:
                        return Versions.Base.CLR.ZennoNiaHardwareType.XD850;
                    case native.product_info.e_NTK_hardware_type.DGT_XD450:
                        return Versions.Base.CLR.ZennoNiaHardwareType.XD450;
                    case native.product_info.e_NTK_hardware_type.DGT_XD300:
                        return Versions.Base.CLR.ZennoNiaHardwareType.XD300;
                    case native.product_info.e_NTK_hardware_type.DGT_XD40:
                        return Versions.Base.CLR.ZennoNiaHardwareType.XD40;
                    case native.product_info.e_NTK_hardware_type.DGT_XD400_SDI:
                        return Versions.Base.CLR.ZennoNiaHardwareType.XD400Sdi;
                    case native.product_info.e_NTK_hardware_type.DGT_MINISYSTEM_HDMI:
                        return Versions.Base.CLR.ZennoNiaHardwareType.MiniHdmi;
                    case native.product_info.e_NTK_hardware_type.FBS_VS100:
                        return Versions.Base.CLR.ZennoNiaHardwareType.VS100;
                    case native.product_info.e_NTK_hardware_type.DGT_VS4_INOUT:
                        return Versions.Base.CLR.ZennoNiaHardwareType.FourInFourOut3g;
                    case native.product_info.e_NTK_hardware_type.DGT_VS4000:
                        return Versions.Base.CLR.ZennoNiaHardwareType.VS4000;

                    default:
                        return Versions.Base.CLR.ZennoNiaHardwareType.NotWrappedByClr;
                }
            }
        }

        /// <summary>
        /// Only no_value and k64 have their own managed values.
        /// </summary>
        public ComputerPlatform ComputerPlatform()
        {
            unsafe
            {
                switch ( native.AAV_NR_get_computer_platform_type(m_productInfo) )
                {
                    case native.product_info.e_computer_platform_type.no_value:
                        return Versions.Base.CLR.ComputerPlatform.Unknown;

                    case native.product_info.e_computer_platform_type.k64:
                        return Versions.Base.CLR.ComputerPlatform.K64;

                    // Any other native platform value, known or not, collapses to Other, so Other
                    // does not identify a specific platform.
                    default:
                        return Versions.Base.CLR.ComputerPlatform.Other;
                }
            }
        }

        /// <summary>
        /// Maps the native SKU to the managed one.
        /// </summary>
        public ProductSku ProductSku()
        {
            unsafe
            {
                switch ( native.AAW_NR_get_product_sku(m_productInfo) )
                {
                    case native.product_info.e_product_sku.no_value:
                        return Versions.Base.CLR.ProductSku.Unknown;

                    case native.product_info.e_product_sku.multistandard:
                        return Versions.Base.CLR.ProductSku.Multistandard;

                    case native.product_info.e_product_sku.standard:
                        return Versions.Base.CLR.ProductSku.Standard;

                    // Unlisted native values fall back to Unknown, the same result as no_value, so
                    // Unknown covers both "no value" and "unrecognised".
                    default:
                        return Versions.Base.CLR.ProductSku.Unknown;
                }
            }
        }

        /// <summary>
        /// Reads the serial number from the current native object on each call.
        /// </summary>
        public string SerialNumber()
        {
            unsafe
            {
                var tempStr = native.ABA_NR_get_serial_number(m_productInfo);
                // new string copies the native characters up to the terminating zero, so the
                // managed result stays valid after the native object is deleted or refetched.
                var tempUnicodeString = new string(tempStr);

                return tempUnicodeString;
            }
        }

        public string RegistrationCode()
        {
            unsafe
            {
                var tempStr = native.ABC_NR_get_registration_code(m_productInfo);
                var tempUnicodeString = new string(tempStr);

                return tempUnicodeString;
            }
        }

        /// <summary>
        /// MarshalAs U1 makes the bool travel as a single byte when this method is called across
        /// interop; managed callers see an ordinary bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetRegistrationTimeout(int newNumberOfDays)
        {
            unsafe
            {
                // The day count goes to the native side unchanged; no range checks are done here,
                // and the native bool result is returned as is.
                return native.ABE_NR_set_registration_timeout(m_productInfo, newNumberOfDays);
            }
        }

        /// <summary>
        /// Passes the native object to the native nuke call and returns its bool. The managed
        /// instance keeps its pointer afterwards, so later getters still read the same native
        /// object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool NukeRegistration()
        {
            unsafe
            {
                return native.ABK_NR_nuke_registration(m_productInfo);
            }
        }

        /// <summary>
        /// Like SerialNumber, this copies the native zero-terminated text into a new managed
        /// string.
        /// </summary>
        public string HardwareId()
        {
            unsafe
            {
                var tempStr = native.ABF_NR_get_hardware_id(m_productInfo);
                var tempUnicodeString = new string(tempStr);

                return tempUnicodeString;
            }
        }

        /// <summary>
        /// The same hardware identity returned as a raw unsigned 32-bit value from the native side,
        /// with no conversion here.
        /// </summary>
        public uint HardwareIdDword()
        {
            unsafe
            {
                return native.ABG_NR_get_hardware_id_dword(m_productInfo);
            }
        }

        /// <summary>
        /// Passed straight through from the native object. Nothing is cached, so the result follows
        /// any change made by RefetchRegistration or NukeRegistration.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsRegistered()
        {
            unsafe
            {
                return native.ABH_NR_get_is_registered(m_productInfo);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDeveloperMode()
        {
            unsafe
            {
                return native.ABJ_NR_get_is_developer_mode(m_productInfo);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsTimeLimitedSystem()
        {
            unsafe
            {
                return native.AAX_NR_is_time_limited_system(m_productInfo);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool TimeLimitedSystemHasExpired()
        {
            unsafe
            {
                return native.AAZ_NR_time_limited_has_expired(m_productInfo);
            }
        }

        /// <summary>
        /// The hours come back from the native object unchanged as a signed int; this wrapper
        /// neither clamps nor checks them.
        /// </summary>
        public int TimeLimitedHoursLeft()
        {
            unsafe
            {
                return native.AAY_NR_time_limited_hours_left(m_productInfo);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAvTestMode()
        {
            unsafe
            {
                return native.ABI_NR_is_avtest_mode(m_productInfo);
            }
        }

        /// <summary>
        /// Unlike the other queries, this one does not touch the native object. It returns the
        /// static flag that InitRegistrationObject set from the category given when the instance
        /// was created.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool PermanentDemo()
        {
            // The value is shared by every caller, because both the flag and the instance it
            // describes are static.
            return m_permanent_demo;
        }

        /// <summary>
        /// Private, so instances are created only through InitRegistrationObject. It runs the same
        /// allocate, create and clean-up-on-throw sequence as the second half of
        /// RefetchRegistration, and both copies must be kept the same.
        /// </summary>
        private Registration(ProductCategory product)
        {
            unsafe
            {
                // The byte count passed to native.@new matches the one in RefetchRegistration.
                // AAQ_NR_create_registration then builds the native object in that storage.
                native.product_info* newInfo = (native.product_info*) native.@new(288);
                native.product_info* createdInfo;
                bool created = false;
                try
                {
                    if (newInfo != null)
                    {
                        createdInfo = native.AAQ_NR_create_registration(newInfo,
                                                                        (native.product_info.e_product_category) product);
                    }
                    else
                    {
                        createdInfo = null;
                    }
                    created = true;
                }
                finally
                {
                    if (!created)
                    {
                        native.delete(newInfo);
                    }
                }

                m_productInfo = createdInfo;
            }
        }

        /// <summary>
        /// The disposing-path clean-up, which only frees the native object.
        /// </summary>
        private void RealDispose()
        {
            FreeProductInfo();
        }

        /// <summary>
        /// Single point that releases the native object; KillRegistrationObject and both Dispose
        /// paths call it.
        /// </summary>
        private unsafe void FreeProductInfo()
        {
            // The local copy is what gets registered and deleted, while the field itself is
            // cleared afterwards.
            native.product_info* localCopy = m_productInfo;
            if ( localCopy != null )
            {
                // Registers the native object before deleting it, so this call still sees valid
                // memory.
                native.AAR_NR_add_auto_registration(localCopy);
                native.delete(localCopy);
                // Nulling the field makes repeated calls safe. A second Kill or Dispose finds null
                // and does nothing, so the same pointer is never deleted twice.
                m_productInfo = null;
            }
        }

        /// <summary>
        /// Both branches end in FreeProductInfo, so the native object is released whether disposing
        /// is true or false; only the route differs.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose releases only the native object. The static singleton reference still points
            // at this instance afterwards, with a null m_productInfo, until KillRegistrationObject
            // clears it.
            if (disposing)
            {
                RealDispose();
            }
            else
            {
                FreeProductInfo();
            }
        }

        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }
    }
}
