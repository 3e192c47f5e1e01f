#nullable enable
namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Mimics https://learn.microsoft.com/en-us/dotnet/api/system.runtime.compilerservices.requiredmemberattribute
	/// The attribute serves as a marker for the C# 11 required-modifier and required_member modreq.
	/// </summary>
	internal class RequiredMemberAttribute : Attribute
	{
	}
}
