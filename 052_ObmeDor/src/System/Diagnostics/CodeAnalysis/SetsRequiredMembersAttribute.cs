#nullable enable
namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// Used to indicate to the compiler that a constructor sets all required members for a given type.
	/// </summary>
	internal class SetsRequiredMembersAttribute : Attribute
	{
	}
}
