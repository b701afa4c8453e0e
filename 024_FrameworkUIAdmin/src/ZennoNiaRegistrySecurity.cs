using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace Framework.UI.Admin
{
    public class ZennoNiaRegistrySecurity
    {
        static RegistrySecurity m_RegistrySecurity;

        public static RegistrySecurity GetZennoNiaRegistrySecurity()
        {
            if(m_RegistrySecurity == null)
            {
                m_RegistrySecurity = new RegistrySecurity();

                // grant the Everyone identity read and write access, as every user of the programs stores
                // these settings; deleting the keys is left to the rights inherited from the parent key
                RegistryAccessRule ar = new RegistryAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    RegistryRights.ReadKey | RegistryRights.WriteKey,
                    InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

                m_RegistrySecurity.AddAccessRule(ar);
            }

            return m_RegistrySecurity;
        }
    }
}
