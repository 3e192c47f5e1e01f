namespace System.Runtime.CompilerServices
{
	// Normally, the definition in the BCL wouldn't be visible, but this is defensive in case the BCL dll
	// is included in assemblies, which has been an issue in the past.
	//
	// Just allows the compiler to use the RequiredMemberAttribute when defining required properties as
	// seen in updated core.cs from Roslyn.
	internal class RequiredMemberAttribute : Attribute
	{
		public RequiredMemberAttribute()
		{
		}
	}

	// The goal of this class is to just match all the properties of CompilerFeatureRequired from the Roslyn
	// compiler in core so the compiler can define the appropriate attribute when required properties are defined.
	internal class CompilerFeatureRequiredAttribute : Attribute
	{
		// The Feature param is emitted by the compiler-hence why no default value
		public CompilerFeatureRequiredAttribute(string feature) {}
	}

	public static class RuntimeHelpers
	{
		/// <summary>
		/// Index/Range slicing on this runtime is lowered to this method, so its signature must
		/// stay as the compiler expects.
		/// </summary>
		public static T[] GetSubArray<T>(T[] array, Range range)
		{
			Index startIndex = range.Start;
			Index endIndex = range.End;

			// A from-end index counts back from the length: with 10 elements, ^3 gives start 7.
			int resultStartIndex = startIndex.IsFromEnd ? array.Length - startIndex.Value : startIndex.Value;
			int resultEndIndex = endIndex.IsFromEnd ? array.Length - endIndex.Value : endIndex.Value;

			// A range ending before it starts gives a negative length here and the array
			// allocation throws.
			T[] resultArray = new T[resultEndIndex - resultStartIndex];

			// Copies only the slice; with 10 elements, 2..^3 copies indices 2 to 6 into a new
			// array of 5.
			Array.Copy(array, resultStartIndex, resultArray, 0, resultArray.Length);

			return resultArray;
		}
	}

	/// <summary>
	/// Compiler support for net48: lets records and init-only setters compile.
	/// </summary>
	internal static class IsExternalInit
	{
	}
}
