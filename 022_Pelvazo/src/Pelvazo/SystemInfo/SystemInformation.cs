/*
 * Gathers host, user, OS, memory and processor facts behind the ISystemInformation interface,
 * mostly by reading Environment on each property access. The AD domain is queried once through WMI
 * and kept in a field, and the fully qualified host name reuses it. Memory figures come from a
 * ComputerInfo instance held for the object's lifetime and are converted from bytes to gigabytes.
 * Processor name and speed are read from the first processor's registry key. A failed WMI query,
 * or one of the two caught registry exceptions, is logged as a warning and leaves an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Serilog;
using Pelvazo.Text;

namespace Pelvazo.SystemInfo
{
	[StrongNameIdentityPermission ( SecurityAction.InheritanceDemand )]
	public class SystemInformation
		: ISystemInformation
	{
		private string _activeDirectoryDomainName = string.Empty;

		private readonly ComputerInfo _computerInfo = new ComputerInfo();

		public static ISystemInformation Static;

		public string ActiveDirectoryDomainName
		{
			get
			{
				// An empty value means the domain has not been found yet, so a failed or empty
				// lookup is tried again on the next read instead of being cached.
				if ( string.IsNullOrEmpty ( _activeDirectoryDomainName ) )
				{
					try
					{
						using ( var mo = new ManagementObject ( string.Format ( "Win32_ComputerSystem.Name='{0}'", Environment.MachineName ) ) )
						{
							_activeDirectoryDomainName = mo[ "domain" ].ToString();
						}
					}
					catch ( Exception e )
					{
						Log.Warning ( e, "Error trying to get server's AD domain" );
					}
				}
				return _activeDirectoryDomainName;
			}
		}

		/// <summary>
		/// If the domain lookup failed, this is the machine name followed by a bare dot.
		/// </summary>
		public string FullyQualifiedHostName => string.Format ( "{0}.{1}", Environment.MachineName, ActiveDirectoryDomainName ).ToLowerInvariantSafe();

		public string NetBIOSMachineName => Environment.MachineName;

		public string ProcessOwnerUserName => WindowsIdentity.GetCurrent().Name;

		public string LoggedOnUserName => string.Format ( "{0}\\{1}", Environment.UserDomainName, Environment.UserName );

		public IReadOnlyList<string> MacAddresses => MachineFingerprint.GetMacAddressList().ToArray();

		public string OSVersion => Environment.OSVersion.ToString();

		public string DotNetVersion => Environment.Version.ToString();

		public string[] LogicalDrives => Environment.GetLogicalDrives();

		public double AvailableSystemMemoryGB => ToGBFromBytes ( _computerInfo.AvailablePhysicalMemory );

		public double TotalSystemMemoryGB => ToGBFromBytes ( _computerInfo.TotalPhysicalMemory );

		/// <summary>
		/// WorkingSet is the current process's physical memory and is never negative, so the ulong
		/// cast keeps its value.
		/// </summary>
		public double ApplicationPoolMemoryGB => ToGBFromBytes ( ( ulong ) Environment.WorkingSet );

		public int ProcessorCount => Environment.ProcessorCount;

		public bool Is64BitAppPool => Environment.Is64BitProcess;

		public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

		public string ProcessorName => ReadRegistryData ( "ProcessorNameString" );

		public string ProcessorMhz => ReadRegistryData ( "~MHZ" );

		private static double ToGBFromBytes ( ulong bytes )
		{
			// Divides by 1024^3 = 1,073,741,824, so 8,589,934,592 bytes gives 8.0.
			return bytes / Math.Pow ( 1024, 3 );
		}

		private static string ReadRegistryData ( string key )
		{
			try
			{
				// If the key does not exist, OpenSubKey returns null and the ?. makes the whole
				// expression null rather than throwing.
				var centralProcessorRegistryKey = Registry.LocalMachine.OpenSubKey ( @"Hardware\Description\System\CentralProcessor\0" );
				return centralProcessorRegistryKey?.GetValue ( key ).ToStringSafe();
			}
			catch ( ObjectDisposedException e )
			{
				Log.Warning ( e, "Error trying to read central processor's {RegistryKey} from registry", key );
			}
			catch ( SecurityException e )
			{
				Log.Warning ( e, "Error trying to read central processor's {RegistryKey} from registry", key );
			}
			// Reached only after one of the two logged exceptions; any other exception passes to
			// the caller.
			return string.Empty;
		}
	}
}
