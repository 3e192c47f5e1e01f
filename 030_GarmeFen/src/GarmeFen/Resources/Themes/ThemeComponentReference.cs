using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Text;

namespace GarmeFen.Resources.Themes
{
	/// <summary>
	/// This is the parsed form of one bracketed reference: the text inside the brackets, the enum
	/// key it maps to, and an optional adjustment.
	/// </summary>
	public class ThemeComponentReference
	{
		internal ThemeComponentReference()
		{
		}

		internal ThemeComponentReference(string reference, Enum referenceKey, Adjustment adjustment)
		{
			Reference = reference;
			ReferenceKey = referenceKey;
			Adjustment = adjustment;
		}

		public string Reference { get; }

		public Enum ReferenceKey { get; }

		public Adjustment Adjustment { get; private set; }

		/// <summary>
		/// Gets a value indicating whether <see cref="Reference"/> contains a text.
		/// </summary>
		/// <value>
		/// <see langword="true" /> if <see cref="Reference"/> contains a text; otherwise, <see langword="false" />.
		/// </value>
		[MemberNotNullWhen(true, nameof(Reference))] // instruct the compiler that when this property is true, Reference is not null
		public bool IsReference => Reference.IsNotEmpty();

		/// <summary>
		/// Gets a value indicating whether <see cref="ReferenceKey"/> contains a valid key.
		/// </summary>
		/// <value>
		/// <see langword="true" /> if <see cref="ReferenceKey"/> contains a valid key; otherwise, <see langword="false" />.
		/// </value>
		[MemberNotNullWhen(true, nameof(ReferenceKey))] // instruct the compiler that when this property is true, ReferenceKey is not null
		public bool IsValidReference => ReferenceKey != null;
	}
}
