#nullable enable
namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Indicates that compiler support for a particular feature is required for the location where this attribute is applied.
	/// </summary>
	internal class CompilerFeatureRequiredAttribute : Attribute
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CompilerFeatureRequiredAttribute"/> type.
		/// </summary>
		/// <param name="feature">
		/// The name of the compiler feature.
		/// </param>
		/// <remarks>
		/// This attribute is used to indicate that a particular compiler feature is required to
		/// use the target element. The name of the feature is passed as a parameter to the attribute.
		/// </remarks>
		public CompilerFeatureRequiredAttribute(string feature)
		{
		}
	}
}
