/*
 * Bundles the platform services that the shared logic calls into one object, which is handed to
 * view models and services. All of the interfaces are fixed at construction. The database context
 * is attached later through AssignDBContext, so code such as EmailViewModel that reads
 * CoreDBContext needs that call to have happened first.
 */
using CoreLogic.Interfaces;
using CoreLogic.Models.Data;
using COREShared;
using COREShared.CoreValue;
using COREShared.Helpers;

namespace CoreLogic.Models
{
    public class CoreOSBridge
    {
        /// <summary>
        /// Null until AssignDBContext runs; the private setter keeps other classes from replacing
        /// it.
        /// </summary>
        public CoreDBContext CoreDBContext { get; private set; }
        public readonly IPhoneAlerter PhoneAlerter;
        public readonly IAppManagement appManagement;
        public readonly IAuthStorage authStorage;
        public readonly IFileSystem fileSystem;
        public readonly ICoreContext coreContext;
        public readonly ICoreDBInfo coreDBInfo;
        public readonly ICoreInsights coreInsights;
        public readonly IPowerLock powerLock;

        public CoreOSBridge(IPhoneAlerter phoneAlerter, IAuthStorage p_authStorage, IAppManagement p_appManagement, IFileSystem p_fileSystem, ICoreContext p_coreContext, ICoreDBInfo p_coreDBInfo, ICoreInsights p_coreInsights, IPowerLock p_powerLock)
        {
            PhoneAlerter = phoneAlerter;
            authStorage = p_authStorage;
            appManagement = p_appManagement;
            fileSystem = p_fileSystem;
            coreContext = p_coreContext;
            coreDBInfo = p_coreDBInfo;
            coreInsights = p_coreInsights;
            powerLock = p_powerLock;
        }

        public void AssignDBContext(CoreDBContext coreDBContext)
        {
            CoreDBContext = coreDBContext;
        }
    }
}
