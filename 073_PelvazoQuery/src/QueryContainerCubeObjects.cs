/*
 * Works out which cube objects a query container uses, for each database. Connections are grouped
 * by database name. For each group, the container's schema objects are fetched and kept only if
 * they are flagged for query use or are member properties. Five visitors then pull measure groups,
 * measures, dimensions, hierarchies and member properties out of them as de-duplicated sets. The
 * single-database lookups pick one dictionary entry or fall back to a shared empty collection.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace Pelvazo.Query
{
	/// <summary>
	/// Standard implementation of IQueryContainerCubeObjects.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IQueryContainerCubeObjects) })]
	public class QueryContainerCubeObjects : IQueryContainerCubeObjects
	{
		// One shared instance is returned whenever a database has no entry. Its five lists follow
		// the same order as the sets built at the end of the per-connection method.
		private static readonly QueryCubeObjectCollection EmptyQueryCubeObjectCollection = new QueryCubeObjectCollection(
			new List<MeasureGroupIdentifier>(),
			new List<MeasureIdentifier>(),
			new List<DimensionIdentifier>(),
			new List<AttributeIdentifier>(),
			new List<AttributeIdentifier>()
		);

		private readonly IRemappableSchemaObjectFactory _schemaObjectFactory;
		private readonly MeasureGroupExtractor _measureGroupExtractor;
		private readonly MeasureExtractor _measureExtractor;
		private readonly DimensionExtractor _dimensionExtractor;
		private readonly HierarchyExtractor _hierarchyExtractor;
		private readonly MemberPropertyExtractor _memberPropertyExtractor;

		// The extractors are built once and reused by every call. None of them keeps state between
		// visits.
		public QueryContainerCubeObjects(IRemappableSchemaObjectFactory schemaObjectFactory)
		{
			_schemaObjectFactory = schemaObjectFactory;
			_measureGroupExtractor = new MeasureGroupExtractor();
			_measureExtractor = new MeasureExtractor();
			_dimensionExtractor = new DimensionExtractor();
			_hierarchyExtractor = new HierarchyExtractor();
			_memberPropertyExtractor = new MemberPropertyExtractor();
		}

		public QueryCubeObjectCollection CubeObjectsUsedByQueryContainer(IQueryPartContainer queryPartContainer,
			string databaseName)
		{
			// Recomputes the collections for every database the container connects to and then
			// keeps only the requested one. When the lookup yields null, the shared empty
			// collection is returned instead.
			return KeyedCubeObjectsUsedByQueryContainer(queryPartContainer).GetOrDefault(databaseName)
				   ?? EmptyQueryCubeObjectCollection;
		}

		public QueryCubeObjectCollection CubeObjectsUsedByQueryContainer(QueryPartContainerProperties queryPartContainerProperties, string databaseName)
		{
			// Does the same lookup, but reads collections already stored on the properties object
			// rather than recomputing them.
			return queryPartContainerProperties.KeyedQueryCubeObjectCollections.GetOrDefault(databaseName)
				   ?? EmptyQueryCubeObjectCollection;
		}

		public Dictionary<string, QueryCubeObjectCollection> KeyedCubeObjectsUsedByQueryContainer(
			IQueryPartContainer queryPartContainer)
		{
			// Grouping by database name merges several connections to one database into one
			// collection. The container must also implement ISchemaObjectContainer, or the cast
			// throws InvalidCastException.
			return queryPartContainer.Connections
				.GroupBy(c => c.Key().DatabaseName)
				.ToDictionary(
					g => g.Key,
					g => CubeObjectsUsedByQueryContainer((ISchemaObjectContainer)queryPartContainer, g)
				);
		}

		private QueryCubeObjectCollection CubeObjectsUsedByQueryContainer(
			ISchemaObjectContainer queryPartContainer,
			IEnumerable<ICubeConnectionInfo> connections)
		{
			// Member properties are kept even without the Query usage flag. ToList materializes
			// the objects once because the list is enumerated five times below.
			var schemaObjects = connections
				.SelectMany(c => queryPartContainer.GetSchemaObjects(c.Key(), _schemaObjectFactory))
				.Where(o =>
					o.Usage.HasFlag(SchemaObjectUsages.Query)
					|| o is IRemappableMemberProperty
				)
				.ToList()
				;

			// Each visitor returns None for object kinds it ignores, so only matching objects add
			// identifiers. ToHashSet collapses duplicates, such as one measure group reached
			// through two connections, by the identifiers' equality.
			var measureGroups = schemaObjects
				.SelectMany(o => o.Accept(_measureGroupExtractor))
				.ToHashSet()
				;

			var measures = schemaObjects
				.SelectMany(o => o.Accept(_measureExtractor))
				.ToHashSet()
				;

			var dimensions = schemaObjects
				.SelectMany(o => o.Accept(_dimensionExtractor))
				.ToHashSet()
				;

			var hierarchies = schemaObjects
				.SelectMany(o => o.Accept(_hierarchyExtractor))
				.ToHashSet()
				;

			var expressionMemberProperties = schemaObjects
				.SelectMany(o => o.Accept(_memberPropertyExtractor))
				.ToHashSet()
				;

			// The argument order must match the constructor: measure groups, measures, dimensions,
			// hierarchies, then member properties.
			return new QueryCubeObjectCollection(
				measureGroups, 
				measures, 
				dimensions, 
				hierarchies, 
				expressionMemberProperties);
		}

		// This visitor base answers None for every schema object kind. Subclasses override only
		// the kinds they turn into an identifier.
		private abstract class BaseExtractor<T> : IRemappableSchemaObjectVisitor<Maybe<T>>
		{
			public virtual Maybe<T> MeasureGroup(IRemappableMeasureGroup schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> Measure(IRemappableUniqueNameObject schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> Dimension(IRemappableUniqueNameObject schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> Hierarchy(IRemappableHierarchy schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> DimensionAttribute(IRemappableDimensionAttribute schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> Level(IRemappableHierarchyObject schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> NamedSet(IRemappableHierarchyObject schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> Member(IRemappableHierarchyObject schemaObject)
			{
				return Maybe.None<T>();
			}

			public virtual Maybe<T> MemberProperty(IRemappableMemberProperty schemaObject)
			{
				return Maybe.None<T>();
			}
		}

		private class MeasureGroupExtractor : BaseExtractor<MeasureGroupIdentifier>
		{
			public override Maybe<MeasureGroupIdentifier> MeasureGroup(IRemappableMeasureGroup schemaObject)
			{
				// Returning the bare identifier relies on its conversion to a filled Maybe.
				return new MeasureGroupIdentifier(schemaObject.MeasureGroupName);
			}
		}

		private class MeasureExtractor : BaseExtractor<MeasureIdentifier>
		{
			public override Maybe<MeasureIdentifier> Measure(IRemappableUniqueNameObject schemaObject)
			{
				return new MeasureIdentifier(schemaObject.UniqueName.TrimToName());
			}
		}

		private class DimensionExtractor : BaseExtractor<DimensionIdentifier>
		{
			/// <summary>
			/// Dimensions reached through hierarchy-based objects are read from the same hierarchy
			/// parsing, so they agree with the hierarchy set.
			/// </summary>
			private readonly HierarchyExtractor _hierarchyExtractor = new HierarchyExtractor();

			public override Maybe<DimensionIdentifier> Dimension(IRemappableUniqueNameObject schemaObject)
			{
				return new DimensionIdentifier(schemaObject.UniqueName.TrimToName());
			}

			public override Maybe<DimensionIdentifier> Hierarchy(IRemappableHierarchy schemaObject)
			{
				return FromHierarchy(schemaObject);
			}

			public override Maybe<DimensionIdentifier> DimensionAttribute(IRemappableDimensionAttribute schemaObject)
			{
				return FromHierarchy(schemaObject);
			}

			public override Maybe<DimensionIdentifier> Level(IRemappableHierarchyObject schemaObject)
			{
				return FromHierarchy(schemaObject);
			}

			public override Maybe<DimensionIdentifier> NamedSet(IRemappableHierarchyObject schemaObject)
			{
				return FromHierarchy(schemaObject);
			}

			public override Maybe<DimensionIdentifier> Member(IRemappableHierarchyObject schemaObject)
			{
				return FromHierarchy(schemaObject);
			}

			public override Maybe<DimensionIdentifier> MemberProperty(IRemappableMemberProperty schemaObject)
			{
				// The first part of the level unique name is taken as the dimension. For example,
				// [Customer].[City].[City] yields the [Customer] part, trimmed by TrimToName.
				var dimensionIdentifier = new DimensionIdentifier(schemaObject.LevelUniqueName.SplitUniqueName().First().TrimToName());
				return dimensionIdentifier;
			}

			private Maybe<DimensionIdentifier> FromHierarchy(IRemappableSchemaObject schemaObject)
			{
				var maybeAttributeIdentifier = schemaObject.Accept(_hierarchyExtractor);

				// An absent hierarchy identifier stays absent. Otherwise only its dimension name
				// is kept.
				return maybeAttributeIdentifier
					.Select(h => new DimensionIdentifier(h.DimensionName));
			}
		}

		private class HierarchyExtractor : BaseExtractor<AttributeIdentifier>
		{
			public override Maybe<AttributeIdentifier> Hierarchy(IRemappableHierarchy schemaObject)
			{
				return FromHierarchy(schemaObject.UniqueName);
			}

			public override Maybe<AttributeIdentifier> DimensionAttribute(IRemappableDimensionAttribute schemaObject)
			{
				return FromHierarchy(schemaObject.UniqueName);
			}

			public override Maybe<AttributeIdentifier> Level(IRemappableHierarchyObject schemaObject)
			{
				// Unlike Hierarchy and DimensionAttribute, these kinds read HierarchyUniqueName
				// through Maybe rather than passing it straight in.
				return schemaObject.HierarchyUniqueName
					.Maybe(FromHierarchy);
			}

			public override Maybe<AttributeIdentifier> NamedSet(IRemappableHierarchyObject schemaObject)
			{
				return schemaObject.HierarchyUniqueName
					.Maybe(FromHierarchy);
			}

			public override Maybe<AttributeIdentifier> Member(IRemappableHierarchyObject schemaObject)
			{
				return schemaObject.HierarchyUniqueName
					.Maybe(FromHierarchy);
			}

			/// <summary>
			/// At most two parts are kept, so [Date].[Calendar].[Year] yields the Date and Calendar
			/// parts and the level drops out. With a single part, parts[Length-1] is parts[0], so
			/// both fields come from it. An empty split makes parts[0] throw.
			/// </summary>
			private static AttributeIdentifier FromHierarchy(string hierarchyUniqueName)
			{
				var parts = hierarchyUniqueName.SplitUniqueName()
					.Take(2) // DIM then HIER
					.ToArray();

				return new AttributeIdentifier(
					parts[0].TrimToName(),
					parts[parts.Length-1].TrimToName()
				);
			}
		}

		private class MemberPropertyExtractor : BaseExtractor<AttributeIdentifier>
		{
			public override Maybe<AttributeIdentifier> MemberProperty(IRemappableMemberProperty schemaObject)
			{
				// Pairs the dimension part of the level unique name with the property name, which,
				// unlike the dimension, is not passed through TrimToName.
				var attribute = new AttributeIdentifier(
					schemaObject.LevelUniqueName.SplitUniqueName().First().TrimToName(),
					schemaObject.PropertyName
				);
				return attribute;
			}
		}
	}
}
