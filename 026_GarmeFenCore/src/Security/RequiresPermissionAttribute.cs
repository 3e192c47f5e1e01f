using System;

namespace GarmeFen.Core.Security;

/// <summary>
/// On an enum member: using that member needs the named permission action (a member of PermissionEnumType).
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = false)]
public sealed class RequiresPermissionAttribute : Attribute
{
	public RequiresPermissionAttribute(Type permissionEnumType, string permisionActionName)
	{
		PermissionEnumType = permissionEnumType;
		PermisionActionName = permisionActionName;
	}

	public Type PermissionEnumType { get; }

	public string PermisionActionName { get; }
}
