/*
 * Declares read-only facts about the host machine and the running process. These cover identity
 * names, MAC addresses, OS and runtime versions, drives, memory in gigabytes, processor details
 * and whether the process and the OS are 64-bit. Implementations decide how each value is
 * gathered.
 */
using System.Collections.Generic;

namespace Pelvazo.SystemInfo
{
	/// <summary>
	/// Facts about the machine and process the application runs in.
	/// </summary>
	public interface ISystemInformation
	{
		string ActiveDirectoryDomainName { get; }
		string FullyQualifiedHostName { get; }
		string NetBIOSMachineName { get; }
		string ProcessOwnerUserName { get; }
		string LoggedOnUserName { get; }
		IReadOnlyList<string> MacAddresses { get; }
		string OSVersion { get; }
		string DotNetVersion { get; }
		string[] LogicalDrives { get; }
		double AvailableSystemMemoryGB { get; }
		double TotalSystemMemoryGB { get; }
		double ApplicationPoolMemoryGB { get; }
		int ProcessorCount { get; }
		bool Is64BitAppPool { get; }
		bool Is64BitOperatingSystem { get; }
		string ProcessorName { get; }
		string ProcessorMhz { get; }
	}
}
