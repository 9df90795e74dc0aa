// Stand-in for the COM class registry and the Windows Firewall (HNetCfg), compiled into the program only off Windows.
// Its Type answers Program.cs's Type.GetTypeFromCLSID/GetTypeFromProgID with the stand-in classes below, or null for
// any class nobody registered. The firewall keeps its state in firewall.txt in the current directory: the first line
// says whether it is on (True or False; off while there is no file), then one tab-separated line per authorized
// application: name, path, scope, IP version, enabled.
namespace WinFirewallHandler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using NetFwTypeLib;

    static class Type
    {
        public static System.Type GetTypeFromCLSID(Guid clsid)
        {
            return clsid == new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}") ? typeof(Firewall) : null;
        }

        public static System.Type GetTypeFromProgID(string progID)
        {
            return progID == "HNetCfg.FwAuthorizedApplication" ? typeof(AuthorizedApplication) : null;
        }
    }

    class AuthorizedApplication : INetFwAuthorizedApplication
    {
        public string Name { get; set; }
        public string ProcessImageFileName { get; set; }
        public NET_FW_IP_VERSION_ IpVersion { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// The firewall manager, its local policy, current profile and authorized applications, all kept in firewall.txt
    /// </summary>
    class Firewall : INetFwMgr, INetFwPolicy, INetFwProfile, INetFwAuthorizedApplications
    {
        private const string _stateFile = "firewall.txt";

        public INetFwPolicy LocalPolicy { get { return this; } }

        public INetFwProfile CurrentProfile { get { return this; } }

        public INetFwAuthorizedApplications AuthorizedApplications { get { return this; } }

        public bool FirewallEnabled
        {
            get { return ReadState()[0] == bool.TrueString; }
            set
            {
                List<string> state = ReadState();
                state[0] = value.ToString();
                File.WriteAllLines(_stateFile, state);
            }
        }

        public void Add(INetFwAuthorizedApplication app)
        {
            List<string> state = ReadState();
            state.RemoveAll(line => line.Split('\t').ElementAtOrDefault(1) == app.ProcessImageFileName);
            state.Add(string.Join("\t", app.Name, app.ProcessImageFileName, app.Scope, app.IpVersion, app.Enabled));
            File.WriteAllLines(_stateFile, state);
        }

        public IEnumerator GetEnumerator()
        {
            return ReadState().Skip(1).Select(line => line.Split('\t')).Select(fields => new AuthorizedApplication
            {
                Name = fields[0],
                ProcessImageFileName = fields[1],
                Scope = Enum.Parse<NET_FW_SCOPE_>(fields[2]),
                IpVersion = Enum.Parse<NET_FW_IP_VERSION_>(fields[3]),
                Enabled = bool.Parse(fields[4])
            }).GetEnumerator();
        }

        static List<string> ReadState()
        {
            return File.Exists(_stateFile) ? File.ReadAllLines(_stateFile).ToList() : new List<string> { bool.FalseString };
        }
    }
}
