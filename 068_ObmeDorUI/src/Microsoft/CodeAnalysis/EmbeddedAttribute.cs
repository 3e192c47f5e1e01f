using System;

namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Marks types the compiler generated into this assembly.
	/// </summary>
	internal sealed class EmbeddedAttribute : Attribute { }
}
