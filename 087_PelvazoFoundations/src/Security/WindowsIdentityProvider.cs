using System;
using System.Security.Principal;

namespace Pelvazo.Security;

/// <summary>
/// The identity of the running process (its Windows account).
/// </summary>
public class WindowsIdentityProvider : ICurrentIdentityProvider
{
	public bool HasIdentity => true;

	public IIdentity CurrentIdentity => WindowsIdentity.GetCurrent();

	public SecurityIdentifier Sid => WindowsIdentity.GetCurrent().User;

	public string MachineKey => Environment.MachineName;
}
