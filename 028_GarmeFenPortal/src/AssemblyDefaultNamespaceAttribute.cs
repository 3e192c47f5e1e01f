using System;

// The portal assembly names its default namespace; BaseResourceProvider reads it to find its resources.
[assembly: GarmeFen.Portal.AssemblyDefaultNamespace("GarmeFen.Portal")]

namespace GarmeFen.Portal
{
	/// <summary>
	/// The root namespace of an assembly's embedded resources (written from BaseResourceProvider, its only reader).
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class AssemblyDefaultNamespaceAttribute : Attribute
	{
		public AssemblyDefaultNamespaceAttribute(string defaultNamespace)
		{
			DefaultNamespace = defaultNamespace;
		}

		public string DefaultNamespace { get; }
	}
}
