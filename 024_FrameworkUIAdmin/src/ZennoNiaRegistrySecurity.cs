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
            // Built once and shared, so every caller gets the same instance. Changes made by one
            // caller affect all.
            if(m_RegistrySecurity == null)
            {
                m_RegistrySecurity = new RegistrySecurity();

                // grant the Everyone identity read, write and delete access
                RegistryAccessRule ar = new RegistryAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    RegistryRights.ReadKey | RegistryRights.WriteKey | RegistryRights.Delete,
                    InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

                // ContainerInherit carries the rule to subkeys of any key that uses this security.
                m_RegistrySecurity.AddAccessRule(ar);
            }

            return m_RegistrySecurity;
        }
    }
}
