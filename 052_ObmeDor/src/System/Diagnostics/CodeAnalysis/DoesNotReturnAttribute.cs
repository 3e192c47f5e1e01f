#nullable enable
using System.Runtime.CompilerServices;

namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// Specifies that a method will not return.
	/// </summary>
	/// <remarks>
	/// <para>This can be used to inform the compiler that expressions or statements that follow an invocation of the method represent unreachable code.</para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class DoesNotReturnAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DoesNotReturnAttribute"/> class.
		/// </summary>
		public DoesNotReturnAttribute()
		{
		}
	}
}
