#nullable enable

using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
	/// <summary>Specifies that a type has required members or that a member is required.</summary>
	internal class RequiredMemberAttribute : Attribute
	{
	}

	internal class CompilerFeatureRequiredAttribute : Attribute
	{
		/// <summary>
		/// The feature name is accepted but not stored; only the constructor's existence matters.
		/// </summary>
		public CompilerFeatureRequiredAttribute(string feature) { }
	}
}
