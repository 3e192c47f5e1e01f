using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// Describes an <see cref="IConfiguredCube"/>.
	/// </summary>
	[Serializable]
	public class ConfiguredCubeItem : ICubeItem
	{
		/// <summary>
		/// This field is set by the checked constructor or by SerializedCube; after XML
		/// deserialization with a null value, the members that dereference it throw.
		/// </summary>
		private IConfiguredCube _cube;

		/// <summary>
		/// Gets the name of the native cube - i.e. the real cube in the actual OLAP database.
		/// </summary>
		public string NativeCubeName
		{
			get { return _cube.Connection.CubeName; }
		}

		///<summary>
		///The connection ID that has been configured for this cube. This is
		///different from the unique name of the cube - this field identifies
		///the full connection with configuration (cube configuration), while the
		///way the cube is named according to the connection (server connection,
		///database connection information + cube configuration) is only
		///<see cref="IPelvazoCube.UniqueName"/>.
		///</summary>
		public string CubeId
		{
			get { return _cube.Id.ToString(); }
		}

		/// <inheritdoc />
		public LocalizableCubeString Caption
		{
			get { return _cube.CubeName; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfiguredCubeItem" /> class.
		/// </summary>
		[ForXmlSerializationOnly]
		public ConfiguredCubeItem() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfiguredCubeItem" /> class.
		/// </summary>
		/// <param name="cube">The cube.</param>
		/// <exception cref="ArgumentNullException">cube</exception>
		public ConfiguredCubeItem(IConfiguredCube cube)
		{
			if (cube == null) {
				throw new ArgumentNullException(nameof(cube));
			}
			// NativeCubeName and MatchesConnectionCube dereference Connection, so it is required
			// up front.
			if (cube.Connection == null) {
				throw new ArgumentException("cube must have a Connection set", nameof(cube));
			}
			_cube = cube;
		}

		/// <summary>
		/// Creates the actual cube connection information.
		/// </summary>
		/// <param name="serverConnectionInfo">The server connection information.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <returns></returns>
		public ICubeConnectionInfo CreateCubeConnection(IServerConnectionInfo serverConnectionInfo, string databaseName)
		{
			return _cube.CreateConfiguredCubeConnection(serverConnectionInfo, databaseName);
		}

		/// <summary>
		/// Determines whether this instance is the same <see cref="ICubeConnectionInfo"/>.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns>
		/// 	<see langword="true"/> if this instance is the same <see cref="ICubeConnectionInfo"/>;
		/// 	otherwise, <see langword="false"/>.
		/// </returns>
		public bool MatchesConnectionCube(ICubeConnectionInfo connection)
		{
			// A connection without a configuration is compared through the null object, so it
			// matches only when this cube's Id equals NullConfiguredCube.Instance's Id.
			var sameCube = (connection as ICubeConnectionInfoWithConfiguration)?.CubeConfiguration ?? NullConfiguredCube.Instance;
			// All three parts must agree: the same database and cube name under a different
			// configuration is a different cube item.
			return connection.DatabaseName == _cube.Connection.DatabaseName &&
				connection.CubeName == _cube.Connection.CubeName &&
				sameCube.Id == _cube.Id;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Equality and the hash code both rest on the wrapped cube, so two items for the same
			// cube are interchangeable as keys.
			return obj.IfIs<ConfiguredCubeItem>(cc => Equals(_cube, cc._cube));
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return _cube.GetHashCode();
		}

		/// <summary>
		/// Returns a <see cref="String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The Id is included because several configurations can share one native cube name.
			return $"{NativeCubeName} ({_cube.Id})";
		}

		/// <summary>
		/// Ser/Deser <see cref="IConfiguredCube"/> inside a <see cref="SerializableUnknownType{T}"/>
		/// so that serialization is not pulling in all implementations
		/// (<see cref="ConfiguredCube"/> etc.).
		/// <note type="caution">
		/// Do not call from code - XML serialization friendly hook only. Use
		/// <see cref="ForXmlSerializationOnlyAttribute"/> on <paramref name="value"/> to
		/// control the risk of incorrect usage.
		/// </note>
		/// </summary>
		public SerializableUnknownType<IConfiguredCube> SerializedCube
		{
			// The wrapper keeps the XML serializer from needing every IConfiguredCube
			// implementation at load time.
			[ForXmlSerializationOnly]
			get { return new SerializableUnknownType<IConfiguredCube>(_cube); }
			[ForXmlSerializationOnly]
			set { _cube = value?.Value; }
		}
	}
}
