namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// Lets flow analysis treat code after a call to the marked method as unreachable, e.g. for
	/// throw helpers.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited=false)]
	internal sealed class DoesNotReturnAttribute : Attribute
	{
		public DoesNotReturnAttribute()
		{
		}
	}

	// The goal of this class is to match just the 'SetRequiredMembers' attribute from
	// Roslyn's definition so that the correct attribute value is emitted by the compiler
	// in updated core.cs from Roslyn.
	internal class SetsRequiredMembersAttribute : Attribute
	{
		/// <summary>
		/// Marks a constructor as setting every required member, so callers need no object
		/// initializer for them.
		/// </summary>
		public SetsRequiredMembersAttribute()
		{
		}
	}
}
