using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// Performs file serialization of <see cref="ConfiguredCube"/> BI Resources.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IResourcePersistHandler<ConfiguredCube>) })]
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "ConfiguredCube is a well-defined type block concept.")]
	public class ConfiguredCubeResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<ConfiguredCube>
	{
	}
}
