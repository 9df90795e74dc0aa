/*
 * COM interop declarations that let managed code drive the Windows Firewall API through late-bound
 * IDispatch calls. A caller gets INetFwMgr, follows LocalPolicy to CurrentProfile, and there reads
 * or sets FirewallEnabled or reaches AuthorizedApplications. A configured
 * INetFwAuthorizedApplication is passed to Add on that collection. The TypeIdentifier attributes
 * mark these types for type equivalence with the firewall type library, so they match its types by
 * GUID instead of by assembly.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each getter and setter pair shares one DispId, so both calls reach the same dispatch
    /// property on the COM object.
    /// </summary>
    [ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("B5E64FFA-C2C5-444e-A301-FB5E00018050")]
    public interface INetFwAuthorizedApplication
    {
        string Name
        {
            // Strings travel as BSTRs in both directions, matching the Automation string type.
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string ProcessImageFileName
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        NET_FW_IP_VERSION_ IpVersion
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: In]
            set;
        }

        NET_FW_SCOPE_ Scope
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: In]
            set;
        }

        /// <summary>
        /// Setting true makes the entry active once it has been added to a profile's collection.
        /// </summary>
        bool Enabled
        {
            [DispId(6)]
            get;
            [DispId(6)]
            [param: In]
            set;
        }
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        /// <summary>
        /// The object passed in should already carry its name, path, scope and IP version, since
        /// Add registers it as given.
        /// </summary>
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwAuthorizedApplication app);
    }

    [ComImport, TypeIdentifier, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport, TypeIdentifier, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport, TypeIdentifier, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProfile
    {
        /// <summary>
        /// Setting this to true turns the firewall on for the current profile only.
        /// </summary>
        bool FirewallEnabled
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }

        /// <summary>
        /// Only a getter is declared, so callers change the list through Add rather than by
        /// replacing it.
        /// </summary>
        INetFwAuthorizedApplications AuthorizedApplications
        {
            [DispId(10)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// The first argument is the type library's GUID and the second the full type name. Together
    /// they let the runtime treat this enum as the library's own.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_VERSION_")]
    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_V4 = 0,
        NET_FW_IP_VERSION_V6 = 1,
        NET_FW_IP_VERSION_ANY = 2,
        NET_FW_IP_VERSION_MAX = 3
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0,
        NET_FW_SCOPE_LOCAL_SUBNET = 1,
        NET_FW_SCOPE_CUSTOM = 2,
        NET_FW_SCOPE_MAX = 3
    }
}
