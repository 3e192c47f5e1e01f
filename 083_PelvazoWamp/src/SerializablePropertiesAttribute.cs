using System;

namespace Pelvazo.Wamp
{
	/// <summary>
	/// Specifies that when an exception is thrown the public properties of the exception will be serialized along with it.
	/// Note that these properties *must* be serializable, think very carefully about what properties you annotate with this attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SerializablePropertiesAttribute : Attribute { }
}
