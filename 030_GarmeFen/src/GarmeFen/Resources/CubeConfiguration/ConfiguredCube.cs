using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// Defines a <see cref="BIResource"/> type to manage and share
	/// a configured <see cref="OlapResource"/>.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "IConfiguredCube vs ConfiguredCube, we think it's OK to have type names in identifiers here.")]
	[ResourceTypeInfo(typeof(ConfiguredCubeTypeInfo))]
	public class ConfiguredCube : OlapResource, IConfiguredCube
	{
		/// <summary>
		/// The type <see cref="ConfiguredCubeResourcePersistHandler "/> name for a
		/// <see cref="ConfiguredCube"/>.
		/// </summary>
		/// <seealso cref="ResourceTypeAttribute.PersistHandlerTypeName"/>
		[UsedImplicitly]
		public static readonly string ConfiguredCubeTypeName = "ConfiguredCube";

		/// <summary>
		/// Determines whether the <see cref="IConfiguredCube"/> should be included when
		/// the <see cref="ResourceSupportLevel"/> is supporting. This is almost never the case
		/// cube configurations are usually different from what the client access control wants.
		/// </summary>
		public override bool IncludeIfSupporting
		{
			// Configured cubes are left out of a supporting resource set, because cube
			// configurations usually differ from what client access control expects.
			get { return false; }
		}

        /// <summary>
        /// Gets or sets id of default <see cref="IPerspective"/>.
        /// </summary>
        public Guid DefaultPerspectiveId { get; set; }

        /// <summary>
        /// Date dimension custom format. Only used by old <see cref="Dashboard"/>. New <see cref="Dashboard40"/> is managing is DashboardEditorData.
        /// </summary>
        public string DateDimensionKeyFormat { get; set; }

        /// <summary>
		/// The cube name.
		/// </summary>
		public LocalizableCubeString CubeName
		{
			// The caption is rebuilt from Name on every read, so renaming the resource renames the
			// cube.
			get { return new LocalizableCubeString(Name); }
		}

		/// <inheritdoc />
		public ICubeConnectionInfo CreateConfiguredCubeConnection(IServerConnectionInfo serverConnectionInfo, string database)
		{
			// Passing this instance lets the connection carry the configuration, which
			// ConfiguredCubeItem.MatchesConnectionCube later compares by Id.
			return new Pelvazo.Olap.CubeConnectionInfo(serverConnectionInfo, database, this);
		}

		/// <inheritdoc />
		IPerspectiveCollection IConfiguredCube.Perspectives => Perspectives;

		/// <inheritdoc />
		public override bool RequiresNativeCube => true;

		/// <summary>
		/// Gets or sets the perspectives that this CubeModel should provide. This collection can be a subset
		/// of the "real" perspectives (<see cref="IPelvazoCube.Perspectives"/>), in which case only
		/// the perspectives in this collection will be offered when other components ask for
		/// perspectives.
		/// <note type="caution"> You should not remove <see cref="SerializablePerspective"/>s
		/// from this collection but change the <see cref="SerializablePerspective.IsVisible"/>
		/// property.
		/// </note>
		/// </summary>
		public SerializablePerspectiveCollection Perspectives { get; set; } = new SerializablePerspectiveCollection();
	}

}
