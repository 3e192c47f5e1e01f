/*
 * Reads cube metadata through AMO (Analysis Management Objects) and answers questions about it:
 * measure groups, dimensions, hierarchies, attributes, levels, timestamps and model annotations.
 * Nearly every public method borrows a pooled server context from the connection factory, in
 * either its user or system variant, and disposes it at the end of the call. Inside that context
 * the configured cube name is tried first as a cube and then as a perspective. Hierarchy and
 * dimension lookups often start from the cube definition returned by CubeDefinitionFactory and
 * then find the matching AMO object by name. Results are bracketed unique names built according to
 * each dimension's HierarchyUniqueNameStyle. Failures are handled per method: some wrap
 * AmoException in an OlapException or a more specific exception, and others log the error and
 * return a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Xml;
using Destructurama.Attributed;
using Microsoft.AnalysisServices;
using NodaTime;
using Newtonsoft.Json;
using Serilog;
using SerilogTracing;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Licensing;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.CubeModel;
using Pelvazo.Logging;
using GarmeFen.Core.Cultures;
using Pelvazo.Olap.Adomd;
using Pelvazo.Pooling;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using CubeLevel = Pelvazo.Query.CubeModel.IPelvazoLevel;
using Pelvazo.Serialization;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.JsonSerialization;
using Pelvazo.Mdx;
using Pelvazo.Olap;
using Pelvazo.Security;
using DataItem = Microsoft.AnalysisServices.DataItem;

namespace Pelvazo.Olap.Amo
{
	/// <summary>
	///     AMO wrapper
	/// </summary>
	public class AmoDataManager : IAmoDataManager
	{
		/// <summary>
		/// Maps an attribute's AMO OrderBy setting to the member property name that GetAttribute
		/// passes on. Key orderings map to "MEMBER_VALUE" and name orderings map to "Caption". Any
		/// other OrderBy value makes the indexer lookup in GetAttribute throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<OrderBy, string> OrderByProperties = new()
		{
			{
				OrderBy.Key,
				"MEMBER_VALUE"
			},
			{
				OrderBy.AttributeKey,
				"MEMBER_VALUE"
			},
			{
				OrderBy.Name,
				"Caption"
			},
			{
				OrderBy.AttributeName,
				"Caption"
			}
		};

		/// <summary>
		///     Represents an AMO dimension to make abstraction to how baseobject and cubeSource are handled in different methods
		/// </summary>
		private class CubeOrPerspectiveDimensionDecorator
		{
			/// <summary>
			/// Wraps either a perspective dimension or a cube dimension, so that callers can read
			/// the name, naming style, type and default hierarchy without caring which of the two
			/// they have. At most one of the two fields is set; the perspective field takes
			/// precedence.
			/// </summary>
			private readonly PerspectiveDimension _perspectiveDimension;
			private readonly CubeDimension _cubeDimension;

			public CubeOrPerspectiveDimensionDecorator(ModelComponent cubeOrPerspectiveDimension)
			{
				// The `as` cast leaves the perspective field null for anything that is not a
				// PerspectiveDimension. Only in that case is the cube dimension cast attempted.
				if ((_perspectiveDimension = cubeOrPerspectiveDimension as PerspectiveDimension) == null)
				{
					_cubeDimension = cubeOrPerspectiveDimension as CubeDimension;
				}
			}

			/// <summary>
			/// For a perspective, the name comes from the underlying cube dimension. Both branches
			/// therefore yield the cube dimension name that GetCubeDimension and unique-name
			/// building expect.
			/// </summary>
			public string Name => _perspectiveDimension == null ? _cubeDimension.Name : _perspectiveDimension.CubeDimension.Name;

			public HierarchyUniqueNameStyle HierarchyUniqueNameStyle =>
				_perspectiveDimension == null
					? _cubeDimension.HierarchyUniqueNameStyle
					: _perspectiveDimension.CubeDimension.HierarchyUniqueNameStyle;

			/// <summary>
			/// Both branches read the type of the database Dimension behind the wrapper, so a
			/// perspective reports the same type as its cube dimension.
			/// </summary>
			public DimensionType Type => _perspectiveDimension == null ? _cubeDimension.Dimension.Type : _perspectiveDimension.Dimension.Type;

			/// <summary>
			/// A hierarchy name is returned only when the wrapped dimension has exactly one
			/// hierarchy. Zero hierarchies, or two or more, give null, and
			/// GetDefaultHierarchyForDimensionType then returns null.
			/// </summary>
			public string DefaultHierarchyName
			{
				get
				{
					// All Dimension (<Name> <type>) are basically <Name> dimensions with a single hierarchy `<Name>`
					if (_perspectiveDimension != null && _perspectiveDimension.Hierarchies.Count == 1)
					{
						return _perspectiveDimension.Hierarchies[0].Hierarchy.Name;
					}

					if (_cubeDimension != null && _cubeDimension.Hierarchies.Count == 1)
					{
						return _cubeDimension.Hierarchies[0].Hierarchy.Name;
					}

					return null;
				}
			}
		}
		/// <summary>
		/// Connection settings supplied at construction. They provide the server, database name,
		/// storage engine and the annotation-security switch.
		/// </summary>
		private IDatabaseConnectionInfo _connectionInfo;

		/// <summary>
		/// Supplies the pooled ASServer contexts. The user variant and the system variant are
		/// chosen per method, and each context is disposed with `using`.
		/// </summary>
		private IAmoConnectionFactory _amoConnectionFactory;

		/// <summary>
		/// Turns deserialized role and module annotations into security and whole-model annotation
		/// info objects.
		/// </summary>
		private IAnnotationInfoFactory _annotationInfoFactory;

		/// <summary>
		/// The same connection object seen as a cube connection. The `as` cast makes it null when
		/// the connection is not an ICubeConnectionInfo. Every method that reads CubeName
		/// dereferences it, so those methods require a cube connection.
		/// </summary>
		private readonly ICubeConnectionInfo _cubeConnectionInfo;
		
		// ReSharper disable once InconsistentNaming
		private readonly string _serverRole;

		/// <summary>
		///     Constructor
		/// </summary>
		/// <param name="connectionInfo" >Connection to use</param>
		/// <param name="amoConnectionFactory">The connection factory wrapping around a single ASServer instance</param>
		/// <param name="annotationFactory">The annotation factory used to unpack cube annotations</param>
		public AmoDataManager(IDatabaseConnectionInfo connectionInfo, IAmoConnectionFactory amoConnectionFactory,
			IAnnotationInfoFactory annotationFactory)
		{
			_connectionInfo = connectionInfo;
			_amoConnectionFactory = amoConnectionFactory;
			_annotationInfoFactory = annotationFactory;
			_cubeConnectionInfo = _connectionInfo as ICubeConnectionInfo;
			// Fixed role identifier in string form. FetchDatabaseSecurityMembers assigns it to
			// every member of a server-level role.
			_serverRole = new Guid("{2bbf04a0-bd9e-415d-89bc-c1d3979dae56}").ToString();
		}

		/// <summary>
		/// Returns, for each visible measure group, the names of the cube dimensions it relates to.
		/// A perspective contributes the measure groups behind its perspective measure groups. When
		/// neither a cube nor a perspective matches the name, the dictionary comes back empty.
		/// </summary>
		public IReadOnlyDictionary<string, IReadOnlyList<string>> FetchMeasureGroupRelationships()
		{
			var measureGroupRelationships = new Dictionary<string, IReadOnlyList<string>>();
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);
				var enumerable = cube is null
					? pelvazoServer.Perspective(_cubeConnectionInfo.CubeName)
						?.MeasureGroups.Cast<PerspectiveMeasureGroup>().Select(pmg => pmg.MeasureGroup) ??
					  Array.Empty<MeasureGroup>()
					: cube.MeasureGroups.Cast<MeasureGroup>();
				// GetVisibleMeasureGroups filters lazily. It is enumerated here, while the server
				// context is still open, so the AMO objects are read before the context is
				// disposed.
				foreach (var measureGroup in GetVisibleMeasureGroups(enumerable))
				{
					var relatedDimensions = new List<string>();
					foreach (MeasureGroupDimension measureGroupDimension in measureGroup.Dimensions)
					{
						relatedDimensions.Add(measureGroupDimension.CubeDimension.Name);
					}

					// Keyed by measure group name with the indexer, so a repeated name keeps the
					// last list instead of throwing.
					measureGroupRelationships[measureGroup.Name] = relatedDimensions;
				}
			}
			catch (AmoException exception)
			{
				Log.Warning(
					exception,
					"Failed to fetch measure group related dimensions for cube {Server}/{Database}/{CubeName}",
					_cubeConnectionInfo.Server, _cubeConnectionInfo.DatabaseName, _cubeConnectionInfo.CubeName);
				// The failure is logged with the server, database and cube, then rethrown
				// unchanged, so callers still see the AmoException.
				throw;
			}

			return measureGroupRelationships;
		}

		/// <summary>
		/// Builds a map from cube dimension name to AMO dimension ID. For a perspective, its
		/// dimensions are first mapped back to their cube dimensions. An unknown cube or
		/// perspective name gives an empty map.
		/// </summary>
		public IReadOnlyDictionary<string, string> FetchAllDimensionIds()
		{
			var dimensionIds = new Dictionary<string, string>();
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);
				var cubeDimensions = cube == null
					? pelvazoServer.Perspective(_cubeConnectionInfo.CubeName)
						?.Dimensions.Cast<PerspectiveDimension>().Select(pd => pd.CubeDimension) ?? Array.Empty<CubeDimension>()
					: cube.Dimensions.Cast<CubeDimension>();
				foreach (var dimension in cubeDimensions)
				{
					dimensionIds[dimension.Name] = dimension.DimensionID;
				}
			}
			catch (AmoException exception)
			{
				Log.Warning(exception, "Failed to fetch dimension ids for cube {Server}/{Database}/{CubeName}",
					_cubeConnectionInfo.Server, _cubeConnectionInfo.DatabaseName, _cubeConnectionInfo.CubeName);
				throw;
			}

			return dimensionIds;
		}

		/// <summary>
		/// A measure group counts as visible only when the cube definition lists at least one
		/// measure for it by name. Groups whose measures are all absent from the definition are
		/// dropped.
		/// </summary>
		private IEnumerable<MeasureGroup> GetVisibleMeasureGroups(IEnumerable<MeasureGroup> measureGroups)
		{
			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			return measureGroups
				.Where(mg => cubeDefinition.GetMeasureGroupMeasures(mg.Name).Any());

		}

		/// <summary>
		/// Returns the hierarchy unique names that key each visible dimension of a measure group.
		/// Degenerate dimensions come first, then normal ones, then reference dimensions. Reference
		/// dimensions are keyed by their granularity attribute; all others by the dimension's key
		/// attribute. An unknown group in the cube branch yields an empty array.
		/// </summary>
		public IReadOnlyList<string> FetchMeasureGroupKeyAttributes(string measureGroupName)
		{
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var amoMeasureGroup = FindMeasureGroup(measureGroupName, pelvazoServerContext.Resource);
			if (amoMeasureGroup != null)
			{
				var regularMeasureGroupDimensions =
					amoMeasureGroup.Dimensions
						.OfType<RegularMeasureGroupDimension>()
						.Where(mgd => mgd.CubeDimension.Visible)
						.ToArray();

				// For PowerPivot no dimension is treated as degenerate. The Except on the next
				// statement then removes nothing for that case, so such dimensions land in the
				// normal group in the middle of the order.
				var degenerateMeasureGroupDimensions =
					_connectionInfo.StorageEngine == StorageEngine.PowerPivot
						? Array.Empty<DegenerateMeasureGroupDimension>()
						: regularMeasureGroupDimensions.OfType<DegenerateMeasureGroupDimension>().ToArray();

				var referenceMeasureGroupDimensions = regularMeasureGroupDimensions.OfType<ReferenceMeasureGroupDimension>().ToArray();

				// Except removes the degenerate and reference entries, so each dimension appears
				// in exactly one of the three groups. It also removes duplicates, though the AMO
				// collection holds each dimension once.
				var normalMeasureGroupDimensions =
					regularMeasureGroupDimensions.Except(degenerateMeasureGroupDimensions).Except(referenceMeasureGroupDimensions);


				return
					degenerateMeasureGroupDimensions
						.Concat(normalMeasureGroupDimensions)
						.Concat(referenceMeasureGroupDimensions)
						.Select(
							d =>
							{
								if (d is ReferenceMeasureGroupDimension referenceMeasureGroupDimension)
								{
									return
										BuildHierarchyUniqueName(d.CubeDimension,
											ReferenceDimensionGranularityAttribute(referenceMeasureGroupDimension));
								}

								// Example: a cube dimension "Product" with key attribute "Product
								// Key" and the IncludeDimensionName style yields
								// "[Product].[Product Key]".
								return BuildHierarchyUniqueName(d.CubeDimension, d.Dimension.KeyAttribute.Name);
							})
						.ToArray();
			}

			return Array.Empty<string>();
		}

		/// <summary>
		/// In the cube branch FindByName returns null for an unknown name. In the perspective
		/// branch First throws InvalidOperationException when no measure group matches. The
		/// empty-array result of FetchMeasureGroupKeyAttributes is therefore reached only through
		/// the cube branch.
		/// </summary>
		private MeasureGroup FindMeasureGroup(string measureGroupName, ASServer pelvazoServer)
		{
			var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);
			if (cube is null)
			{
				var perspective = pelvazoServer.Perspective(_cubeConnectionInfo.CubeName);
				return perspective.MeasureGroups.Cast<PerspectiveMeasureGroup>()
				       .First(pmg => pmg.MeasureGroup.Name == measureGroupName).MeasureGroup;
			}

			return cube.MeasureGroups.FindByName(measureGroupName);
		}

		/// <summary>
		/// Picks the first measure group attribute of type Granularity. First throws when the
		/// reference dimension has none.
		/// </summary>
		private static string ReferenceDimensionGranularityAttribute(
			ReferenceMeasureGroupDimension referenceMeasureGroupDimension)
		{
			// Since we don't currently support intermediate dims
			// we'll just assume we're referencing the key attribute
			// between measure group and cube dim
			var granularityMgAttribute = referenceMeasureGroupDimension.Attributes
				.Cast<MeasureGroupAttribute>()
				.First(mga => mga.Type == MeasureGroupAttributeType.Granularity);
			return granularityMgAttribute.Attribute.Name;
		}

		/// <summary>
		/// Example: a dimension "Date" with attribute "Month" yields "[Date].[Month]" under
		/// IncludeDimensionName. Under any other style, such as ExcludeDimensionName, it yields
		/// "[Month]".
		/// </summary>
		private static string BuildHierarchyUniqueName(CubeDimension cubeDimension, string hierarchyName)
		{
			if (cubeDimension.HierarchyUniqueNameStyle != HierarchyUniqueNameStyle.IncludeDimensionName)
			{
				return $"[{hierarchyName}]";
			}

			return $"[{cubeDimension.Name}].[{hierarchyName}]";
		}

		/// <summary>
		/// Collects database role membership by member SID using the system context. GetByName
		/// looks the database up by the configured name. The role-name-to-SIDs dictionary is turned
		/// around by ReverseDictionary before server roles are added.
		/// </summary>
		public IDictionary<string, IEnumerable<string>> FetchDatabaseSecurityMembers()
		{
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var securityMemberIds = pelvazoServer
				.AmoServer
				.Databases
				.GetByName(_connectionInfo.DatabaseName)
				.Roles
				.Cast<Role>()
				.ToDictionary(r => r.Name, r => r.Members.Cast<RoleMember>().Select(m => m.Sid))
				.ReverseDictionary();

			// Members of server-level roles are written in by SID with the indexer. A SID already
			// present from a database role has its entry replaced by the single server-role
			// identifier.
			foreach (var member in pelvazoServer.AmoServer.Roles.Cast<Role>().SelectMany(r => r.Members.Cast<RoleMember>()))
			{
				securityMemberIds[member.Sid] = _serverRole.ToEnumerable();
			}
			return securityMemberIds;
		}

		/// <summary>
		/// Delegates to the factory so it refreshes the pool for this connection. Contexts taken
		/// afterwards come from the refreshed pool.
		/// </summary>
		public void RefreshConnection()
		{
			_amoConnectionFactory.RefreshPool(_connectionInfo);
		}

		public string DatabaseCaption
		{
			get
			{
				// Uses the system context and disposes it once the caption has been read.
				using var pelvazoServer = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				return GetDatabase(pelvazoServer.Resource).Caption();
			}
		}

		/// <summary>
		///     Get the last time the cube associated with this <see cref="AmoDataManager" /> was modified.
		///     This method was retrofitted to account for pulling the cube definition from
		///     perspectives, and handling the case where this method throws an exception.
		/// </summary>
		public DateTime FetchCubeLastUpdated()
		{
			// Refreshes the server if it is stale before reading timestamps. An AmoException
			// becomes an OlapException that carries the FetchLastUpdateTimeFailed text; any other
			// exception propagates unchanged.
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				pelvazoServer.RefreshIfStale();
				return FetchCubeLastActionTime(pelvazoServer);
			}
			catch (AmoException e)
			{
				Log.Verbose(e, "Error fetching cube action time");
				throw new OlapException("Error fetching cube action time", OlapText.FetchLastUpdateTimeFailed, e);
			}
		}

		/// <summary>
		///     According to the documentation, all of these properties maintain UTC.
		///     https://learn.microsoft.com/en-us/dotnet/api/microsoft.analysisservices.core.database.lastupdate?view=analysisservices-dotnet#microsoft-analysisservices-core-database-lastupdate
		/// </summary>
		private DateTime FetchCubeLastActionTime(ASServer pelvazoServer)
		{
			// When the database carries the last-processed annotation, its text alone decides the
			// result. DateTime.Parse reads it with the current culture. Text that does not parse
			// throws FormatException, which the AmoException handler in FetchCubeLastUpdated does
			// not catch.
			var amoDatabase = pelvazoServer.AmoDatabase;
			var lastProcessedAnnotation = amoDatabase.Annotations.Find(AnnotationNames.LastProcessedAnnotationName);
			if (lastProcessedAnnotation is not null)
			{
				return DateTime.Parse(lastProcessedAnnotation.Value.InnerText);
			}

			// Without the annotation, the latest of four timestamps is returned. DateTime
			// comparison looks only at ticks, so the values are compared as stored whatever their
			// Kind. For example, if LastProcessed is the newest, it is the result.
			return new[]
			{
				new CubeLastUpdatedTimeProvider().FetchCubeLastUpdatedTime(pelvazoServer, _cubeConnectionInfo.CubeName), // Could be in Local time
				amoDatabase.LastUpdate, // UTC
				amoDatabase.LastSchemaUpdate, // UTC
				amoDatabase.LastProcessed // UTC
			}.Max();
		}

		private Database GetDatabase(ASServer pelvazoServer)
		{
			// GetByName looks the database up by the configured DatabaseName.
			return pelvazoServer.AmoServer.Databases.GetByName(DatabaseName);
		}
		
		/// <summary>
		///     Gets the cube or perspective cube for the given AMO server.
		/// </summary>
		/// <remarks>
		///     If the <see cref="ICubeConnectionInfo.CubeName" /> specified is a cube, it will be returned.
		///     Otherwise, the parent cube of the perspective specified by
		///     <see cref="ICubeConnectionInfo.CubeName" /> will be returned.
		/// </remarks>
		/// <param name="pelvazoServer">Pelvazo server</param>
		private Cube GetCube(ASServer pelvazoServer)
		{
			// Used where the real Cube object is needed, such as for measure group IDs and cube
			// annotations. A perspective is resolved to its parent cube rather than used directly.
			var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);

			if (cube != null)
			{
				return cube;
			}

			var perspective = pelvazoServer.Perspective(_cubeConnectionInfo.CubeName);
			return perspective?.Parent ?? throw new AmoException(@"Cube server has incorrect cube or perspective");
		}

		/// <summary>
		///     Get the last time the database was  modified.
		/// </summary>
		public DateTime FetchLastDatabaseUpdate()
		{
			// Reports only the database LastUpdate, after refreshing a stale server. It does not
			// consult the last-processed annotation or the cube time used by FetchCubeLastUpdated.
			// An AmoException becomes an OlapException.
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				pelvazoServer.RefreshIfStale();
				return pelvazoServer.AmoDatabase.LastUpdate;
			}
			catch (AmoException e)
			{
				Log.Verbose(e, "Error fetching last cube update on {Server}/{Database}", _connectionInfo.Server,
					_connectionInfo.DatabaseName);
				throw new OlapException("Error fetching last cube update on " + _connectionInfo.Server + "/" + _connectionInfo.DatabaseName,
					OlapText.FetchLastUpdateTimeFailed, e);
			}
		}
		
		/// <summary>
		/// Returns the published-version annotation text from the first data source that carries
		/// it. A database with no data sources, or no such annotation, yields an empty string.
		/// </summary>
		public string FetchPublishedDatabaseVersion()
		{
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			pelvazoServer.RefreshIfStale();
			var database = GetDatabase(pelvazoServer);
			// Guards the empty case up front. The chain below also ends in string.Empty when no
			// data source has the annotation.
			if (!database.DataSources.None())
			{	// DataSource is the __only__ object with an annotation that is propagated when copying
				return
					database.DataSources
						.Cast<DataSource>()
						.Select(ds => ds.Annotations.Find(AnnotationNames.PublishedVersionAnnotationName))
						.NotNull()
						.FirstOrDefault()
						?.Value.InnerText ?? string.Empty;
			}
			return string.Empty;
		}

		/// <summary>
		/// A dimension name that matches nothing in the cube or perspective yields
		/// UnknownMemberBehavior.None.
		/// </summary>
		public UnknownMemberBehavior DimensionUnknownMemberBehavior(string dimensionName)
		{
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
			var cubeDimension = GetCubeDimension(pelvazoServerContext.Resource, dimensionName);
			return cubeDimension?.Dimension.UnknownMember ?? UnknownMemberBehavior.None;
		}

		/// <summary>
		/// True only when the warehouse-warnings annotation exists and bool.TryParse reads it as
		/// true. For example, "True" gives true, while "yes" or a missing annotation gives false.
		/// An AmoException becomes an OlapException carrying FetchWarehouseHealthFailed.
		/// </summary>
		public bool ProcessedWithUnhealthyWarehouse()
		{
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				pelvazoServer.RefreshIfStale();
				var annotation = pelvazoServer.AmoDatabase.Annotations.Find(AnnotationNames.WarehouseProcessedWithWarnings);
				return annotation != null &&
				       bool.TryParse(annotation.Value.InnerText, out var processedWithWarnings) &&
				       processedWithWarnings;
			}
			catch (AmoException e)
			{
				Log.Verbose(e, "Error checking warehouse health on {Server}/{Database}", _connectionInfo.Server,
					_connectionInfo.DatabaseName);
				throw new OlapException("Error checking warehouse health on " + _connectionInfo.Server + "/" + _connectionInfo.DatabaseName,
					OlapText.FetchWarehouseHealthFailed, e);
			}
		}

		// ReSharper disable UnusedParameter.Local
		public string GetDefaultDimensionForDimensionType(string dimensionType)
		{
			// Finds the dimension whose AMO type matches the given type name and returns it as
			// "[Name]". For example, "Time" matching a dimension named "Date" gives "[Date]".
			// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
			// DimensionType member.
			if (dimensionType == null)
			{
				throw new ArgumentNullException(nameof(dimensionType));
			}

			string retDimUniqueName = null;
			using (var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo))
			{
				// get the list of available dimensions
				var cubeDims = GetDimensions(pelvazoServerContext.Resource);
				var dimType = (DimensionType) Enum.Parse(typeof(DimensionType), dimensionType);

				// The returned name is used only when this call yields a non-null dimension;
				// otherwise the method returns null.
				var foundDim = cubeDims.SingleOrDefaultIfMore(d => d.Type == dimType);

				if (foundDim != null)
				{
					retDimUniqueName = "[" + foundDim.Name + "]";
				}
			}
			return retDimUniqueName;
		}
		// ReSharper restore UnusedParameter.Local

		private IEnumerable<CubeOrPerspectiveDimensionDecorator> GetDimensions(ASServer pelvazoServer)
		{
			// The Select is lazy, so callers must enumerate the wrappers while their server
			// context is still open. Both callers do this inside their using block.
			var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);
			if (cube != null)
			{
				return cube.Dimensions
					.Cast<CubeDimension>()
					.Select(cd => new CubeOrPerspectiveDimensionDecorator(cd));
			}

			var perspective = pelvazoServer.Perspective(_cubeConnectionInfo.CubeName);
			return perspective.Dimensions
				.Cast<PerspectiveDimension>()
				.Select(pd => new CubeOrPerspectiveDimensionDecorator(pd));
		}

		/// <summary>
		/// Like GetDefaultDimensionForDimensionType, but returns the single hierarchy of the
		/// matched dimension. For example, a Time dimension "Date" whose only hierarchy is
		/// "Calendar" gives "[Date].[Calendar]" under IncludeDimensionName, or "[Calendar]"
		/// otherwise. A dimension with several hierarchies gives null.
		/// </summary>
		public string GetDefaultHierarchyForDimensionType(string dimensionType)
		{
			if (dimensionType == null)
			{
				throw new ArgumentNullException(nameof(dimensionType));
			}

			string retHierUniqueName = null;
			using (var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo))
			{
				var cubeDims = GetDimensions(pelvazoServerContext.Resource);

				var dimType = (DimensionType) Enum.Parse(typeof(DimensionType), dimensionType);

				var foundDim = cubeDims.SingleOrDefaultIfMore(d => d.Type == dimType);

				if (foundDim != null)
				{
					var hier = foundDim.DefaultHierarchyName;

					if (hier.IsNotEmpty())
					{
						retHierUniqueName = foundDim.HierarchyUniqueNameStyle == HierarchyUniqueNameStyle.IncludeDimensionName
							? "[" + foundDim.Name + "].[" + hier + "]"
							: "[" + hier + "]";
					}
				}
			}
			return retHierUniqueName;
		}

		/// <summary>
		/// Checks whether a hierarchy belongs to a dimension of the given type. For "Time", any
		/// hierarchy the cube definition counts as a time hierarchy is accepted without contacting
		/// the server. Otherwise, the user hierarchy's cube dimension type is compared with the
		/// requested type.
		/// </summary>
		public bool ValidateHierarchyForDimensionType(string uniqueName, string dimensionType)
		{
			if (uniqueName == null)
			{
				throw new ArgumentNullException(nameof(uniqueName));
			}
			if (dimensionType == null)
			{
				throw new ArgumentNullException(nameof(dimensionType));
			}

			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var offCalChain = dimensionType == "Time" && cubeDefinition.IsTimeHierarchy(uniqueName);

			if (offCalChain)
			{
				return true;
			}

			var hier = cubeDefinition.GetHierarchy(uniqueName);

			// Attribute hierarchies, and names the cube definition does not know, are never
			// accepted here.
			if (hier is null or { HierarchyOrigin: PelvazoHierarchyOrigin.AttributeHierarchy })
			{
				return false;
			}

			var pelvazoDim = cubeDefinition.GetDimension(hier.DimensionUniqueName);
			if (pelvazoDim == null)
			{
				return false;
			}

			// The server context is opened only after every cube-definition check has passed, so
			// rejected names cost no pooled connection.
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var cubeDim = GetCubeDimension(pelvazoServerContext.Resource, pelvazoDim.Name);
			return cubeDim.Dimension.Type == dimensionType.ToEnumOrDefault<DimensionType>();
		}

		/// <summary>
		/// Resolves a dimension name to a CubeDimension. The cube branch uses FindByName. The
		/// perspective branch takes the first perspective dimension whose cube dimension has that
		/// name. Both branches yield null when the name is absent.
		/// </summary>
		private CubeDimension GetCubeDimension(ASServer pelvazoServer, string dimensionName)
		{
			var cube = pelvazoServer.Cube(_cubeConnectionInfo.CubeName);

			if (cube != null)
			{
				return cube.Dimensions.FindByName(dimensionName);
			}

			var perspective = pelvazoServer.Perspective(_cubeConnectionInfo.CubeName);
			var perspectiveDimension = perspective.Dimensions.Cast<PerspectiveDimension>().FirstOrDefault(pd => pd.CubeDimension.Name == dimensionName);
			return perspectiveDimension?.CubeDimension;
		}

		/// <summary>
		///     Gets the AMO measure group ID for the specified measure group name
		/// </summary>
		/// <param name="measureGroupUniqueName">Measure Group unique name</param>
		/// <returns>Measure Group ID</returns>
		public string GetMeasureGroupId(string measureGroupUniqueName)
		{
			// An unknown measure group name leads to a null ID through the null-conditional on the
			// result. A cube name matching neither a cube nor a perspective makes GetCube throw
			// AmoException.
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			// A perspective name is looked up in the perspective's cube.
			var mg = GetCube(pelvazoServer).MeasureGroups.FindByName(measureGroupUniqueName);
			return mg?.ID;
		}

		/// <summary>
		///     Gets the AMO dimension ID for the specified dimension name
		/// </summary>
		/// <param name="dimensionName">Dimension name</param>
		/// <returns>Dimension ID</returns>
		public string GetDimensionId(string dimensionName)
		{
			// Returns the ID of the underlying cube dimension, also when the cube name refers to a
			// perspective. An unknown dimension gives null.
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var cubeDimension = GetCubeDimension(pelvazoServer, dimensionName);
			return cubeDimension?.DimensionID;
		}

		public PowerBIModelInformation GetPowerBIModelInformation()
		{
			// We cannot determine this while pointing Pelvazo at an AS cube
			return null;
		}

		/// <summary>
		/// Resolves the attribute through GetAttributeByUniqueName and discards the dimension it
		/// also finds. An attribute that cannot be found yields CalendarMonths instead of an error.
		/// </summary>
		public AttributeType GetAttributeTypeForAttribute(string attributeUniqueName)
		{
			if (attributeUniqueName == null)
			{
				throw new ArgumentNullException(nameof(attributeUniqueName));
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var attribute = GetAttributeByUniqueName(pelvazoServerContext,
				_cubeConnectionInfo.CubeName, attributeUniqueName, out _);
			return attribute != null ? attribute.Type : AttributeType.CalendarMonths; // Arbitrary time attribute when nothing found
		}

		/// <summary>
		/// Finds, within a user hierarchy, the first level whose source attribute maps to the
		/// requested time attribute type. For example, "[Date].[Calendar]" with a month type might
		/// give "[Date].[Calendar].[Month]". Attribute hierarchies, unknown names, missing
		/// dimensions and unmatched types all give null.
		/// </summary>
		public string GetHierarchyLevelForTimeAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType)
		{
			if (hierarchyUniqueName == null)
			{
				throw new ArgumentNullException(nameof(hierarchyUniqueName));
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var cubeDef = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var hier = cubeDef.GetHierarchy(hierarchyUniqueName);
			if (hier is null or { HierarchyOrigin: PelvazoHierarchyOrigin.AttributeHierarchy })
			{
				return null;
			}
			var pelvazoDim = cubeDef.GetDimension(hier.DimensionUniqueName);
			if (pelvazoDim == null)
			{
				return null;
			}

			//gets the cube dimension for the dimension
			var dim = GetCubeDimension(pelvazoServer, pelvazoDim.Name);
			if (dim == null)
			{
				return null;
			}

			//gets the specified level from the specified hierarchy of the cube dim
			var level = dim.Dimension.Hierarchies.GetByName(hier.Name).Levels.Cast<Level>()
				.FirstOrDefault(l => l.SourceAttribute.Type.ToTimeAttributeType() == attributeType);

			if (level is null) return null;

			// The level's parent is its AMO hierarchy, so the name is built from dimension,
			// hierarchy and level, or from hierarchy and level when the dimension name is
			// excluded.
			return dim.HierarchyUniqueNameStyle == HierarchyUniqueNameStyle.IncludeDimensionName
				? $"[{dim.Name}].[{level.Parent.Name}].[{level.Name}]"
				: $"[{level.Parent.Name}].[{level.Name}]";
		}

		/// <summary>
		///     Gets a hierarchy by its unique name
		/// </summary>
		/// <param name="serverContext" >The server context</param>
		/// <param name="cubeName" >The name of the cube that contains the hierarchy</param>
		/// <param name="hierarchyUniqueName">Unique unique name</param>
		/// <returns>Matching hierarchy, becomes null if none found</returns>
		private static Hierarchy GetHierarchyByUniqueName(IPooledResourceContext<ASServer> serverContext, string cubeName,
			string hierarchyUniqueName)
		{
			// A name without a dot, such as "[Calendar]", is searched by hierarchy name alone. In
			// a cube only dimensions using ExcludeDimensionName are searched; in a perspective
			// every dimension is searched. A dotted name such as "[Date].[Calendar]" is split on
			// every dot. Its first segment is taken as the dimension and its last as the
			// hierarchy.
			var pelvazoServer = serverContext.Resource;
			CubeDimension amoCubeDim = null;
			if (!hierarchyUniqueName.Contains(@"."))
			{
				var hierarchyName = hierarchyUniqueName.Trim('[', ']');

				if (pelvazoServer.Cube(cubeName) is not null)
				{
					var cube = pelvazoServer.Cube(cubeName);

					return cube.Dimensions.Cast<CubeDimension>()
						.Where(cd => cd.HierarchyUniqueNameStyle == HierarchyUniqueNameStyle.ExcludeDimensionName)
						.SelectMany(cd => cd.Hierarchies.Cast<CubeHierarchy>())
						.Where(ca => ca.Hierarchy.Name == hierarchyName)
						.FirstOrDefault()?.Hierarchy;
				}
				var perspective = pelvazoServer.Perspective(cubeName);
				return perspective.Dimensions.Cast<PerspectiveDimension>()
					.SelectMany(pd => pd.Hierarchies.Cast<PerspectiveHierarchy>())
					.Where(pa => pa.Hierarchy.Name == hierarchyName)
					.FirstOrDefault()?.Hierarchy;
			}
			{
				// Only the first and last dot-separated segments are used, with brackets trimmed.
				// Any middle segments are ignored.
				var dimensionName = hierarchyUniqueName.Split('.').First().Trim('[', ']');
				var hierarchyName = hierarchyUniqueName.Split('.').Last().Trim('[', ']');

				try
				{
					if (pelvazoServer.Cube(cubeName) is null)
					{
						var perspective = pelvazoServer.Perspective(cubeName);
						var pDim = perspective.Dimensions.Cast<PerspectiveDimension>()
							.FirstOrDefault(pd => pd.CubeDimension.Name == dimensionName);

						if (pDim != null)
						{
							amoCubeDim = pDim.CubeDimension;
						}
					}
					else
					{
						amoCubeDim = pelvazoServer.Cube(cubeName).Dimensions.FindByName(dimensionName);
					}

					// A missing dimension or hierarchy gives null. An AmoException raised during
					// the dotted lookup is also turned into null by the handler below.
					return amoCubeDim?.Dimension.Hierarchies.FindByName(hierarchyName);
				}
				catch (AmoException)
				{
					return null;
				}
			}
		}

		/// <summary>
		///     Gets an attribute by it's unique name
		/// </summary>
		/// <param name="serverContext" >The server context</param>
		/// <param name="cubeName">The name of the cube containing the attribute</param>
		/// <param name="attributeUniqueName">Unique unique name</param>
		/// <param name="cubeDimension">
		///     The cube dimension containing the attribute, provided because (for attribute hierarchies)
		///     we need the cube dimension unique name.
		/// </param>
		/// <returns>Matching dimension attribute, becomes null if none found</returns>
		private static DimensionAttribute GetAttributeByUniqueName(IPooledResourceContext<ASServer> serverContext,
			string cubeName, string attributeUniqueName, out CubeDimension cubeDimension)
		{
			// Follows the same two name forms as GetHierarchyByUniqueName, but matches attributes.
			// In the dotted form, cubeDimension is set as soon as the dimension is found, even if
			// the attribute then is not, so callers must test the returned attribute before using
			// cubeDimension. An AmoException gives null.
			var pelvazoServer = serverContext.Resource;
			DimensionAttribute attribute = null;
			cubeDimension = null;
			if (!attributeUniqueName.Contains("."))
			{
				//The name may be that of an attribute hierarchy or a property
				string attributeName = attributeUniqueName.Trim(new[] { '[', ']' });

				if (pelvazoServer.Cube(cubeName) is not null)
				{
					var cube = pelvazoServer.Cube(cubeName);
					var matchedCubeAttribute = cube.Dimensions.Cast<CubeDimension>()
						.Where(cd => cd.HierarchyUniqueNameStyle == HierarchyUniqueNameStyle.ExcludeDimensionName)
						.SelectMany(cd => cd.Attributes.Cast<CubeAttribute>())
						.Where(ca => ca.Attribute.Name == attributeName)
						.FirstOrDefault();

					if (matchedCubeAttribute != null)
					{
						// The matched cube attribute's parent dimension is reported through the
						// out parameter. For perspectives the next branch reaches it through the
						// perspective attribute's CubeAttribute.
						cubeDimension = matchedCubeAttribute.Parent;
						attribute = matchedCubeAttribute.Attribute;
					}
				}
				else
				{
					var perspective = pelvazoServer.Perspective(cubeName);
					var matchedPerspectiveAttribute = perspective.Dimensions.Cast<PerspectiveDimension>()
						.SelectMany(pd => pd.Attributes.Cast<PerspectiveAttribute>())
						.Where(pa => pa.Attribute.Name == attributeName)
						.FirstOrDefault();

					if (matchedPerspectiveAttribute != null)
					{
						cubeDimension = matchedPerspectiveAttribute.CubeAttribute.Parent;
						attribute = matchedPerspectiveAttribute.Attribute;
					}
				}
			}
			else
			{
				// For example, "[Date].[Month]" gives the dimension "Date" and the attribute
				// "Month". Names with more than two segments keep only the first and the last.
				string dimensionName = attributeUniqueName.Split('.').First().Trim(new[] { '[', ']' });
				string name = attributeUniqueName.Split('.').Last().Trim(new[] { '[', ']' });
				try
				{
					if (pelvazoServer.Cube(cubeName) is null)
					{
						var perspective = pelvazoServer.Perspective(cubeName);
						var pDim = perspective.Dimensions.Cast<PerspectiveDimension>()
							.FirstOrDefault(pd => pd.CubeDimension.Name == dimensionName);

						if (pDim != null)
						{
							cubeDimension = pDim.CubeDimension;
						}
					}
					else
					{
						cubeDimension = pelvazoServer.Cube(cubeName).Dimensions.FindByName(dimensionName);
					}
					if (cubeDimension != null)
					{
						attribute = cubeDimension.Dimension.Attributes.FindByName(name);
					}
				}
				catch (AmoException)
				{
					return null;
				}
			}

			return attribute;
		}

		/// <summary>
		///     Gets an attribute by its unique name
		/// </summary>
		/// <param name="attributeUniqueName">Unique name of the attribute</param>
		/// <returns>Matching attribute, becomes null if none found</returns>
		public IPelvazoHierarchy GetAttribute(string attributeUniqueName)
		{
			// Builds an attribute-hierarchy description for an attribute unique name. Attributes
			// that are missing, or have AttributeHierarchyEnabled off, give null.
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var attribute = GetAttributeByUniqueName(pelvazoServerContext,
				_cubeConnectionInfo.CubeName, attributeUniqueName, out var cubeDimension);
			if (attribute is null || !attribute.AttributeHierarchyEnabled)
			{
				// "Invisible" attributes have AttributeHierarchyEnabled = false
				// Which means they are black holes in the AS cube that have to be checked for
				return null;
			}

			// Captions use the translation for the current cube culture's LCID and fall back to
			// the object name. For example, an untranslated "Date" and "Month" give the combined
			// caption "Date Month".
			string dimCaption = cubeDimension.Translations.FindByLanguage(CurrentCultures.Cube.LCID)?.Caption ?? cubeDimension.Name;
			string attributeCaption = attribute.Translations.FindByLanguage(CurrentCultures.Cube.LCID)?.Caption ?? attribute.Name;

			var dimAndAttrCaption = dimCaption + " " + attributeCaption;
			var isAggregatable = attribute.IsAggregatable;
			// The unique name follows the dimension's naming style, and the dimension unique name
			// is always bracketed with the dimension name. Time dimensions are flagged. The
			// argument after isAggregatable is 2 when the attribute is aggregatable and 1
			// otherwise. The ordering attribute, if any, is given as a unique name, otherwise as
			// an empty string.
			var attr = new PelvazoHierarchy(BuildHierarchyUniqueName(cubeDimension, attribute.Name)
				, attribute.Name
				, dimAndAttrCaption
				, attribute.Description
				, string.Empty
				, "[" + cubeDimension.Name + "]"
				, PelvazoHierarchyOrigin.AttributeHierarchy
				, string.Empty
				, cubeDimension.Dimension.Type == DimensionType.Time,
				false,
				isAggregatable,
				isAggregatable ? 2 : 1,
				OrderByProperties[attribute.OrderBy],
				attribute.OrderByAttribute == null ? string.Empty : BuildHierarchyUniqueName(cubeDimension, attribute.OrderByAttribute.Name));
			return attr;
		}

		/// <summary>
		/// Maps a cube-definition dimension unique name to the AMO dimension and returns its key
		/// attribute as a unique name, for example "[Customer].[Customer Key]". This uses the
		/// system context.
		/// </summary>
		public string GetDimensionKeyAttribute(string dimensionUniqueName)
		{
			var cubeDimension = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo).GetDimension(dimensionUniqueName);
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_cubeConnectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var cubeDim = GetCubeDimension(pelvazoServer, cubeDimension.Name);
			return BuildHierarchyUniqueName(cubeDim, cubeDim.Dimension.KeyAttribute.Name);
		}

		/// <summary>
		/// Returns the attributes that the given attribute relates to, as unique names within the
		/// same cube dimension. An unknown attribute is logged as a warning and gives an empty
		/// list.
		/// </summary>
		public IReadOnlyList<string> GetAttributeRelationshipsForAttribute(string attributeUniqueName)
		{
			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_cubeConnectionInfo);
			var attribute = GetAttributeByUniqueName(pelvazoServerContext, _cubeConnectionInfo.CubeName, attributeUniqueName,
				out var cubeDimension);

			if (attribute is null)
			{
				Log.Warning("Could not find attribute: {AttributeUniqueName}", attributeUniqueName);
				return Array.Empty<string>();
			}

			var attributeRelationships = attribute.AttributeRelationships.Cast<AttributeRelationship>()
				.Select(ar => BuildHierarchyUniqueName(cubeDimension, ar.Attribute.Name)).ToArray();
			Log.Debug("Related attributes for {AttributeUniqueName}: {RelatedAttributesJoined}", attributeUniqueName, attributeRelationships.Join(", "));
			return attributeRelationships;
		}

		/// <summary>
		/// Returns the unique name of the attribute that sources a level. A null level and the All
		/// level (level 0 of a hierarchy with an All level) give null. For example, level "Month"
		/// of "[Date].[Calendar]" sourced from attribute "Month" gives "[Date].[Month]".
		/// </summary>
		public string GetSourceAttributeForLevel(CubeLevel pelvazoLevel)
		{
			if (pelvazoLevel is null)
			{
				return null;
			}

			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var hierarchy = cubeDefinition.GetHierarchy(pelvazoLevel.HierarchyUniqueName);
			// Special case for 'All' level
			if (hierarchy.HasAllLevel && pelvazoLevel.LevelNumber == 0)
			{
				return null;
			}

			var pelvazoDim = cubeDefinition.GetDimension(hierarchy.DimensionUniqueName);

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var cubeDim = GetCubeDimension(pelvazoServer, pelvazoDim.Name);
			if (cubeDim == null)
			{
				return null;
			}

			var amoHierarchy = cubeDim.Dimension.Hierarchies.FindByName(hierarchy.Name);
			if (amoHierarchy != null)
			{
				var amoLevel = amoHierarchy.Levels.FindByName(pelvazoLevel.Name);
				if (amoLevel is null)
				{
					return null;
				}

				return BuildHierarchyUniqueName(cubeDim, amoLevel.SourceAttribute.Name);
			}

			// There is no user hierarchy by that name, so the method falls back to attribute
			// hierarchies. An attribute of the same name in a hierarchy of attribute origin is its
			// own source, so the hierarchy's unique name is returned.
			if (cubeDim.Dimension.Attributes.FindByName(hierarchy.Name) != null
			    && hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy)
			{
				return hierarchy.UniqueName;
			}

			return null;
		}

		/// <summary>
		/// Follows the same resolution as GetSourceAttributeForLevel, but returns the unique names
		/// of the source attribute's key columns. Attribute hierarchies, the All level and
		/// unresolved names give an empty list.
		/// </summary>
		public IReadOnlyList<string> GetKeyAttributesForLevel(CubeLevel pelvazoLevel)
		{
			if (pelvazoLevel is null)
			{
				return Array.Empty<string>();
			}

			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var hierarchy = cubeDefinition.GetHierarchy(pelvazoLevel.HierarchyUniqueName);
			// Special case for 'All' level
			if (hierarchy.HasAllLevel && pelvazoLevel.LevelNumber == 0)
			{
				return Array.Empty<string>();
			}
			var pelvazoDim = cubeDefinition.GetDimension(hierarchy.DimensionUniqueName);

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var pelvazoServer = pelvazoServerContext.Resource;
			var cubeDim = GetCubeDimension(pelvazoServer, pelvazoDim.Name);
			if (cubeDim == null)
			{
				return Array.Empty<string>();
			}

			var amoHierarchy = cubeDim.Dimension.Hierarchies.FindByName(hierarchy.Name);
			if (amoHierarchy is not null)
			{
				var amoLevel = amoHierarchy.Levels.FindByName(pelvazoLevel.Name);
				if (amoLevel is null)
				{
					return Array.Empty<string>();
				}

				return BuildKeyAttributeUniqueNames(cubeDim, amoLevel.SourceAttribute.KeyColumns);
			}

			return Array.Empty<string>();
		}

		/// <summary>
		/// A null or empty name, or an attribute that cannot be found, gives an empty list.
		/// Otherwise one entry is returned per key column of the attribute.
		/// </summary>
		public IReadOnlyList<string> GetKeyAttributesForAttribute(string attributeUniqueName)
		{
			if (attributeUniqueName.IsNullOrEmpty())
			{
				return Array.Empty<string>();
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var amoAttribute = GetAttributeByUniqueName(pelvazoServerContext, _cubeConnectionInfo.CubeName,
				attributeUniqueName, out var cubeDimension);
			if (amoAttribute is null)
			{
				return Array.Empty<string>();
			}

			return BuildKeyAttributeUniqueNames(cubeDimension, amoAttribute.KeyColumns);
		}

		/// <summary>
		/// One entry per key column, in key order. A column bound to a ColumnBinding contributes
		/// its decoded column ID as a unique name; any other binding contributes null, so the list
		/// length still equals the key column count. XmlConvert.DecodeName turns, for example,
		/// "Order_x0020_Date" into "Order Date".
		/// </summary>
		private static IReadOnlyList<string> BuildKeyAttributeUniqueNames(CubeDimension cubeDimension, IEnumerable keyColumns)
		{
			// ReSharper disable once RedundantNameQualifier
			return keyColumns.Cast<DataItem>().Select(c => (c.Source as Microsoft.AnalysisServices.ColumnBinding)?.ColumnID)
				.Select(c => c is null ? null : BuildHierarchyUniqueName(cubeDimension, XmlConvert.DecodeName(c))).ToArray();
		}

		/// <summary>
		/// Only the first key column is inspected. A composite key starting with an integer column
		/// gives false, even if a later column is a date. Empty names and unknown attributes also
		/// give false.
		/// </summary>
		public bool IsAttributeKeyDateTyped(string attributeUniqueName)
		{
			if (string.IsNullOrEmpty(attributeUniqueName))
			{
				return false;
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var dimAttribute =
				GetAttributeByUniqueName(pelvazoServerContext, _cubeConnectionInfo.CubeName, attributeUniqueName, out _);
			var firstKey = dimAttribute?.KeyColumns.Cast<DataItem>().FirstOrDefault();
			bool valid;
			if (firstKey != null)
			{
				switch (firstKey.DataType)
				{
					case OleDbType.Date:
					case OleDbType.Filetime:
					case OleDbType.DBDate:
					case OleDbType.DBTimeStamp:
						valid = true;
						break;
					default:
						valid = false;
						break;
				}
			}
			else
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Returns the unique name of a hierarchy's All member, or the hierarchy name itself when
		/// there is no usable All member. Names the cube definition does not know, or whose
		/// dimension it lacks, give null.
		/// </summary>
		public string GetParentMemberForHierarchy(string hierarchyUniqueName)
		{
			if (hierarchyUniqueName == null)
			{
				throw new ArgumentNullException(nameof(hierarchyUniqueName));
			}

			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var hierarchyOrLevel = cubeDefinition.GetHierarchy(hierarchyUniqueName);

			if (hierarchyOrLevel == null)
			{
				return null;
			}

			var pelvazoDim = cubeDefinition.GetDimension(hierarchyOrLevel.DimensionUniqueName);
			if (pelvazoDim == null)
			{
				return null;
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			if (hierarchyOrLevel is { HierarchyOrigin: PelvazoHierarchyOrigin.AttributeHierarchy })
			{
				// It's an attribute, so we only need to return anything if it has an hierarchy associated with it.
				var cubeAttribute =
					GetAttributeByUniqueName(pelvazoServerContext, _cubeConnectionInfo.CubeName, hierarchyUniqueName,
						out var amoCubeDimension);
				// A non-aggregatable attribute has no All member, so the hierarchy name is
				// returned unchanged. The out dimension is used only after this check confirms the
				// attribute was found.
				if (cubeAttribute is null || !cubeAttribute.IsAggregatable)
				{
					return hierarchyUniqueName;
				}

				var allMemberName = amoCubeDimension.Dimension.AttributeAllMemberName;

				// For example, "[Date].[Month]" with no custom All member name gives
				// "[Date].[Month].[All]".
				return GetAllMemberUniqueName(hierarchyOrLevel, allMemberName ?? "All");
			}

			var amoHierarchy = GetHierarchyByUniqueName(pelvazoServerContext, _cubeConnectionInfo.CubeName, hierarchyUniqueName);

			// If there is only a (fake) All level, then the current hierarchy is already a top level.
			// In this case, the only two levels are All (which is fake and hidden) and the level of this hierarchy
			// which should be hidden from the user.
			if (amoHierarchy.Levels.Count == 1)
			{
				return hierarchyUniqueName;
			}

			var userAllMemberName = amoHierarchy.AllMemberName;
			return GetAllMemberUniqueName(hierarchyOrLevel, userAllMemberName ?? "All");
		}

		/// <summary>
		/// Gives the All member unique name for any hierarchy the cube definition knows. Unlike
		/// GetParentMemberForHierarchy, it does not check aggregatability or level count. Attribute
		/// hierarchies use the dimension's AttributeAllMemberName; user hierarchies use their own
		/// AllMemberName; "All" is used when the name is null.
		/// </summary>
		public string GetAllMemberUniqueName(string hierarchyUniqueName)
		{
			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo);
			var hierarchy = cubeDefinition.GetHierarchy(hierarchyUniqueName);

			if (hierarchy is null)
			{
				return null;
			}

			var pelvazoDim = cubeDefinition.GetDimension(hierarchy.DimensionUniqueName);
			if (pelvazoDim is null)
			{
				return null;
			}

			using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
			var cubeDimension = GetCubeDimension(pelvazoServerContext.Resource, pelvazoDim.Name);

			string allMember = hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy
				? cubeDimension.Dimension.AttributeAllMemberName
				: cubeDimension.Dimension.Hierarchies.FindByName(hierarchy.Name)?.AllMemberName;

			return GetAllMemberUniqueName(hierarchy, allMember ?? "All");
		}

		public ISecurityAnnotationInfo FetchSecurityAnnotationInfo()
		{
			return BaseFetchSecurityAnnotationInfo(true);
		}

		public ISecurityAnnotationInfo FetchSecurityAnnotationInfoNoLogging()
		{
			return BaseFetchSecurityAnnotationInfo(false);
		}

		/// <summary>
		/// When annotation security is disabled, the Null info is returned without contacting the
		/// server. includeWarnings only controls logging. AmoException and
		/// JsonSerializationException become FetchSecurityAnnotationsFailedException, and every
		/// other exception is rethrown unchanged.
		/// </summary>
		private ISecurityAnnotationInfo BaseFetchSecurityAnnotationInfo(bool includeWarnings)
		{
			if (_connectionInfo.DisableAnnotationSecurity)
			{
				return SecurityAnnotationInfo.Null;
			}

			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				pelvazoServer.RefreshIfStale();
				return FetchSecurityAnnotationInfo(pelvazoServer);
			}
			catch (Exception e)
			{
				if (includeWarnings)
				{
					Log.Warning(e, "Error fetching cube security annotations on {Server}/{Database}",
						ServerConnectionInfo.Server, DatabaseName);
				}

				if (e is AmoException or JsonSerializationException)
				{
					throw new FetchSecurityAnnotationsFailedException(e);
				}

				throw;
			}
		}

		/// <summary>
		/// Reads only the database's role annotations. Their absence gives
		/// SecurityAnnotationInfo.Null rather than an error.
		/// </summary>
		private ISecurityAnnotationInfo FetchSecurityAnnotationInfo(ASServer pelvazoServer)
		{
			var roleAnnotations = GetRoleAnnotations(GetDatabase(pelvazoServer));
			if (roleAnnotations == null)
			{
				return SecurityAnnotationInfo.Null;
			}

			return _annotationInfoFactory.Create(roleAnnotations);
		}

		/// <summary>
		/// Always logs failures, then wraps AMO and JSON errors in
		/// FetchModelAnnotationsFailedException. This path does not call RefreshIfStale before
		/// reading, unlike the security path.
		/// </summary>
		public IWholeModelAnnotationInfo FetchModelAnnotationInfo()
		{
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				return FetchModelAnnotationInfo(pelvazoServerContext.Resource);
			}
			catch (Exception e)
			{
				Log.Warning(e, "Error fetching model annotations on {Server}/{Database}",
					ServerConnectionInfo.Server, DatabaseName);

				if (e is AmoException or JsonSerializationException)
				{
					throw new FetchModelAnnotationsFailedException(e);
				}

				throw;
			}
		}
		
		private IWholeModelAnnotationInfo FetchModelAnnotationInfo(ASServer pelvazoServer)
		{
			var cube = GetCube(pelvazoServer);
			var database = GetDatabase(pelvazoServer);

			var moduleAnnotations = GetModuleAnnotations(cube);
			var roleAnnotations = GetRoleAnnotations(database);
			var pelvazoCreatedTimeZoneAnnotation = GetTimeZoneInfo(cube);

			// Module and role annotations are both required. Missing either gives
			// WholeModelAnnotationInfo.Null, while the time-zone annotation may be absent.
			if (moduleAnnotations == null || roleAnnotations == null)
			{
				return WholeModelAnnotationInfo.Null;
			}

			return _annotationInfoFactory.Create(moduleAnnotations, roleAnnotations, new AmoCubeInfo(cube), pelvazoCreatedTimeZoneAnnotation);
		}

		/// <summary>
		/// The chain is lazy and FirstOrDefault stops at the first data source carrying the roles
		/// annotation, so only that one is deserialized. With no such data source the result is
		/// null.
		/// </summary>
		private static List<RoleSummary> GetRoleAnnotations(Database database)
		{
			// DataSource is the __only__ object with an annotation that is propagated when copying
			return database.DataSources.Cast<DataSource>().SelectMany(ds
				=> ds.Annotations.Find(AnnotationNames.RolesAnnotationName).Maybe())
				.Select(a => a.Value.InnerText.PelvazoFromCleanJson<List<RoleSummary>>())
				.FirstOrDefault();
		}

		/// <summary>
		/// Module annotations are read from the cube, or from the parent cube of a perspective, and
		/// are null when the annotation is absent.
		/// </summary>
		private static List<ModuleSummary> GetModuleAnnotations(Cube cube)
		{
			var moduleAnnotation = cube.Annotations.Find(AnnotationNames.ModulesAnnotationName);

			if (moduleAnnotation == null)
			{
				return null;
			}

			return moduleAnnotation.Value.InnerText.PelvazoFromCleanJson<List<ModuleSummary>>();
		}

		/// <summary>
		/// The null-conditional leaves the value null when the cube has no time-zone annotation,
		/// and Maybe wraps whichever result there is.
		/// </summary>
		private static Maybe<BclTimeZoneId> GetTimeZoneInfo(Cube cube)
		{
			var pelvazoCreatedAnnotation = cube.Annotations.Find(AnnotationNames.TimeZoneAnnotationName);

			return (pelvazoCreatedAnnotation?.Value.InnerText.PelvazoFromCleanJson<BclTimeZoneId>()).Maybe();
		}

		/// <summary>
		/// Every exception is logged as a warning and turned into null, so callers cannot tell a
		/// failure from a missing annotation.
		/// </summary>
		public Guid? FetchPelvazoCreatedByModelAnnotation()
		{
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForSystem(_connectionInfo);
				return FetchPelvazoCreatedByModelAnnotation(pelvazoServerContext.Resource);
			}
			catch (Exception e)
			{
				Log.Warning(e, "Error fetching pelvazo created annotation on {Server}/{Database}",
					ServerConnectionInfo.Server, DatabaseName);

				return default(Guid?);
			}
		}

		private Guid? FetchPelvazoCreatedByModelAnnotation(ASServer server)
		{
			var database = GetDatabase(server);

			// Only the first data source is checked for the created-by annotation. Guid.Parse
			// throws on malformed text, and the caller above catches that.
			if (database.DataSources.None())
			{
				return null;
			}

			var pelvazoCreatedAnnotation = database.DataSources[0].Annotations.Find(AnnotationNames.PelvazoCreatedByModelAnnotation);
			{
				return pelvazoCreatedAnnotation != null ? Guid.Parse(pelvazoCreatedAnnotation.Value.InnerText): (Guid?)null;
			}
		}

		/// <summary>
		/// Deserializes the dimension's link-attribute annotation into a dictionary. A missing
		/// dimension or annotation gives an empty dictionary, and so does any exception after
		/// logging, so callers always receive a dictionary.
		/// </summary>
		public IReadOnlyDictionary<string, LinkAttributeAnnotation> GetLinkAttributeAnnotation(string dimensionName)
		{
			try
			{
				using var pelvazoServerContext = _amoConnectionFactory.GetServerContextForUser(_connectionInfo);
				var pelvazoServer = pelvazoServerContext.Resource;
				pelvazoServer.RefreshIfStale();
				var cubeDim = GetCubeDimension(pelvazoServer, dimensionName);
				var linkAttributeAnnotation = cubeDim?.Dimension.Annotations.Find(AnnotationNames.LinkAttributeAnnotationName);
				return linkAttributeAnnotation != null
					? linkAttributeAnnotation.Value.InnerText.PelvazoFromCleanJson<Dictionary<string, LinkAttributeAnnotation>>()
					: new Dictionary<string, LinkAttributeAnnotation>();
			}
			catch (Exception e)
			{
				Log.Warning(e, "Error fetching link templates for dimension {DimensionName}", dimensionName);
				return new Dictionary<string, LinkAttributeAnnotation>();
			}
		}

		private string DatabaseName => _connectionInfo.DatabaseName;

		private IServerConnectionInfo ServerConnectionInfo => _connectionInfo.ServerConnectionInfo;
		
		public IDatabaseConnectionInfo DatabaseConnectionInfo => _connectionInfo;
		public ICubeConnectionInfo CubeConnectionInfo => _cubeConnectionInfo;

		/// <summary>
		/// Appends the All member to the hierarchy unique name. For example, "[Date].[Calendar]"
		/// and "All" give "[Date].[Calendar].[All]".
		/// </summary>
		private static string GetAllMemberUniqueName(IPelvazoHierarchy pelvazoHierarchy, string allMember)
		{
			return pelvazoHierarchy.UniqueName + ".[" + allMember + "]";
		}
	}
}
