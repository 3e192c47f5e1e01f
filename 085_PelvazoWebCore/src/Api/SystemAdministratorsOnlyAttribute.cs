namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Specifies that the controller or action will be used only for system administration.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
public sealed class SystemAdministratorsOnlyAttribute: Attribute
{
}
