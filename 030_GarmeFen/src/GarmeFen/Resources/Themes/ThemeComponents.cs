/*
 * Attributes that mark a field with the ComponentType of theme component it stands for. Each
 * attribute allows one instance per field and is not inherited. The public base attribute takes
 * the type as an argument. Each sealed subclass passes one fixed ComponentType to the base, so a
 * field can be marked with a shorthand such as a Color or Length attribute.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Resources.Themes
{
	/// <summary>
	///		Specifies the type of theme component.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	public class ComponentTypeAttribute : Attribute
	{
		private ComponentType type;
		/// <summary>
		/// Stores the given type unchanged and exposes it read-only through ComponentType.
		/// </summary>
		public ComponentTypeAttribute(ComponentType type)
		{
			this.type = type;
		}

		public ComponentType ComponentType { get { return type; } }
	}

	/// <summary>
	/// These shorthand subclasses are internal, so code outside this assembly must use the public
	/// base attribute with an explicit ComponentType.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class TextComponentAttribute : ComponentTypeAttribute
	{
		public TextComponentAttribute() : base(ComponentType.Text) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class ColorComponentAttribute : ComponentTypeAttribute
	{
		public ColorComponentAttribute() : base(ComponentType.Color) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class LengthComponentAttribute : ComponentTypeAttribute
	{
		public LengthComponentAttribute() : base(ComponentType.Length) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class ImageComponentAttribute : ComponentTypeAttribute
	{
		public ImageComponentAttribute() : base(ComponentType.Image) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class FontFaceComponentAttribute : ComponentTypeAttribute
	{
		public FontFaceComponentAttribute() : base(ComponentType.FontFace) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	internal sealed class BooleanComponentAttribute : ComponentTypeAttribute
	{
		public BooleanComponentAttribute() : base(ComponentType.Boolean) { }
	}
}
