using System;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;

namespace WinFirewallHandler
{
    class Program
    {
        static void Main(string[] args)
        {
            // All the work runs in the constructor, which rereads the command line itself rather
            // than using args.
            new FirewallExceptionHandler();
        }
    }

    class FirewallExceptionHandler
    {
        private const string _clsidFirewallManager = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        private const string _progidAuthorizedApplication = "HNetCfg.FwAuthorizedApplication";

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public FirewallExceptionHandler()
        {
            // Element 0 is the executable, so "WinFirewallHandler.exe MyApp C:\app.exe" gives
            // Length 3, title "MyApp" and path "C:\app.exe". With fewer arguments nothing is done.
            string[] arrCmdLnArgs = Environment.GetCommandLineArgs();

            if(arrCmdLnArgs.Length < 3)
                return;
            try
            {
                // Runs first; if enabling the firewall throws, the application is not authorized.
                CheckIfFirewallIsOn();
                AuthorizeApplication(arrCmdLnArgs[1], arrCmdLnArgs[2], NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL, NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the process still exits normally.
                Trace.Write(ex.Message);
            }
        }

        /// <summary>
        /// Get a handle to a firewall manager object
        /// </summary>
        static NetFwTypeLib.INetFwMgr GetFirewallManager()
        {
            // The "as" cast gives null if the object lacks the interface; the first member access
            // then throws, and the constructor's catch handles it.
            return Activator.CreateInstance(Type.GetTypeFromCLSID(
                    new Guid(_clsidFirewallManager)))
                as NetFwTypeLib.INetFwMgr;
        }

        /// <summary>
        /// Checks, whether the windows firewall is on (active and started) and in case not, turns it on.
        /// </summary>
        static void CheckIfFirewallIsOn()
        {
            NetFwTypeLib.INetFwMgr manager = GetFirewallManager();

            if (manager.LocalPolicy.CurrentProfile.FirewallEnabled)
                return;

            manager.LocalPolicy.CurrentProfile.FirewallEnabled = true;
        }

        /// <summary>
        /// Create entrance to firewall manager service and add application to authorized applications list
        /// </summary>
        static bool AuthorizeApplication(string title, string applicationPath, NetFwTypeLib.NET_FW_SCOPE_ scope, NetFwTypeLib.NET_FW_IP_VERSION_ ipVersion)
        {
            // Create the type from prog id
            NetFwTypeLib.INetFwAuthorizedApplication auth = Activator.CreateInstance(Type.GetTypeFromProgID(_progidAuthorizedApplication)) as NetFwTypeLib.INetFwAuthorizedApplication;

            if (null != auth)
            {
                // All properties are set before Add, because Add registers the object as
                // configured.
                auth.Name = title;
                auth.ProcessImageFileName = applicationPath;
                auth.Scope = scope;
                auth.IpVersion = ipVersion;
                auth.Enabled = true;
            }

            // Now add the application to the collection of authorized applications in 
            // the local firewall policy
            NetFwTypeLib.INetFwMgr manager = GetFirewallManager();
            try
            {
                manager.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(auth);
            }
            catch (Exception ex)
            {
                Trace.Write(ex.Message);
                // Add failures are reported through the return value, which the constructor
                // ignores.
                return false;
            }

            return true;
        }
    }
}
