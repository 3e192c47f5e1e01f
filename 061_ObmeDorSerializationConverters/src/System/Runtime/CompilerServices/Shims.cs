/*
 * Supplies, in their System namespaces, attribute types for required members and DoesNotReturn,
 * plus RuntimeHelpers.GetSubArray, which C# array slicing by range calls.
 */
namespace System.Runtime.CompilerServices
{
	internal class RequiredMemberAttribute : Attribute { public RequiredMemberAttribute() { } }
	internal class CompilerFeatureRequiredAttribute : Attribute { public CompilerFeatureRequiredAttribute( string feature ) { } }

	public static class RuntimeHelpers
	{
		/// <summary>
		/// Resolves both indexes against the array length and copies between them: a length-5 array
		/// sliced with 1..^1 gives offset 1, end 4 and length 3. An end before the start yields a
		/// negative length, and the array allocation then throws OverflowException.
		/// </summary>
		public static T[] GetSubArray<T>( T[] array, Range range )
		{
			var startIndex = range.Start;
			var endIndex = range.End;
			int offset = startIndex.IsFromEnd ? array.Length - startIndex.Value : startIndex.Value;
			int length = ( endIndex.IsFromEnd ? array.Length - endIndex.Value : endIndex.Value ) - offset;
			T[] destinationArray = new T[length];
			Array.Copy( array, offset, destinationArray, 0, length );
			return destinationArray;
		}
	}
}

namespace System.Diagnostics.CodeAnalysis
{
	[AttributeUsage( AttributeTargets.Method, Inherited = false )]
	internal sealed class DoesNotReturnAttribute : Attribute { public DoesNotReturnAttribute() { } }

	internal class SetsRequiredMembersAttribute : Attribute { public SetsRequiredMembersAttribute() { } }
}
