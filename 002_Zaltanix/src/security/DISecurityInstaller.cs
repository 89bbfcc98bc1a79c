/*
 * Zenject installer for the security namespace that binds nothing.
 */
using Zenject;

namespace zaltanix.security
{
    public class DISecurityInstaller : MonoInstaller<DISecurityInstaller>
    {
        public override void InstallBindings()
        {
        }
    }
}
