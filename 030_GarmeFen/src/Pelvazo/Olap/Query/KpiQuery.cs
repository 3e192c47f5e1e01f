/*
 * Represents a KPI query as an MDX query built from pins, boundary sets, layer sets and filter
 * sets. MDX text comes from a KpiDomGenerator built over this query and a choice of KPI
 * components; GetMdxCommandText asks for none. Removal and replacement both go through
 * RecurseOnQuery, which walks each pin, then the boundaries, layers and filters, and finally hands
 * the pin list to the process callback. The nested containers act on that pin list by matching
 * Guids, and replacement puts the new pin back at the old index through KpiQueryBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.DomGenerators;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace Pelvazo.Olap.Query
{
	[Serializable]
	public class KpiQuery : MdxQuery
	{
		public static readonly int TrendPoints = 2;
		public SerializableUnknownType<ResourceReference<ExpressionTemplate>> RollupTemplateResource { get; set; }
		public SerializableUnknownType<ResourceReference<ExpressionTemplate>> TrendTemplateResource { get; set; }
		public string ParallelInLevel { get; set; } = ParallelLevel.Year.ToString();
		public int HistoryPoints { get; set; } = 12;

		private PreviousType _previousType = PreviousType.PreviousMemberInPeriod;
		private SerializableUnknownTypeList<KpiPinTemplateInstance> _pins = new SerializableUnknownTypeList<KpiPinTemplateInstance>();
		public PreviousType PreviousType { get => _previousType; set => _previousType = value; }
		/// <summary>
		/// The setter turns null into an empty list, so together with the initializer the getter
		/// never returns null.
		/// </summary>
		public SerializableUnknownTypeList<KpiPinTemplateInstance> Pins { get => _pins; [ForXmlSerializationOnly] set => _pins = value ?? new SerializableUnknownTypeList<KpiPinTemplateInstance>(); }

		private SetList _boundaries = new SetList();
		/// <summary>
		/// Null is replaced by an empty SetList here, as for Pins and Layers, so traversal and
		/// QueryParts can read Sets without a null check.
		/// </summary>
		public SetList Boundaries { get => _boundaries; [ForXmlSerializationOnly] set => _boundaries = (value ?? new SetList()); }

		private SetList _layers = new SetList();
		public SetList Layers { get => _layers; [ForXmlSerializationOnly] set => _layers = value ?? new SetList(); }

		public SetList Filters { get; set; } = new SetList();

		#region MdxQuery
		public override string GetMdxCommandText(string cubeName, ICubeConnectionInfo connectionInfo)
		{
			return GetMdx(cubeName, connectionInfo, KpiComponents.None);
		}

		public string GetMdx(string cubeName, ICubeConnectionInfo connectionInfo, KpiComponents kpiComponents, string kpiName = null)
		{
			return GenerateMdx(cubeName, connectionInfo, kpiComponents, kpiName);
		}

		private string GenerateMdx(string cubeName, ICubeConnectionInfo connectionInfo, KpiComponents kpiComponents, string kpiName)
		{
			var generator = CreateDomGenerator(connectionInfo, kpiComponents);
			return generator.GetMdx(cubeName, kpiName);
		}

		public override DomGenerator CreateDomGenerator(ICubeConnectionInfo connection) => CreateDomGenerator(connection, KpiComponents.None);

		private KpiDomGenerator CreateDomGenerator(ICubeConnectionInfo connectionInfo, KpiComponents kpiComponents)
		{
			return new KpiDomGenerator(connectionInfo, this, kpiComponents);
		}

		/// <summary>
		/// A source that is not a KpiQuery leaves this query unchanged. ParallelInLevel,
		/// HistoryPoints and PreviousType are not taken from the source.
		/// </summary>
		public override void CopyFrom(MdxQuery copyQuery)
		{

			if (copyQuery is KpiQuery kpiQuery)
			{
				RollupTemplateResource = kpiQuery.RollupTemplateResource;
				TrendTemplateResource = kpiQuery.TrendTemplateResource;

				// These fields receive the source's references, so both queries then share the
				// same pin, boundary and layer objects.
				_pins = kpiQuery.Pins;
				_boundaries = kpiQuery.Boundaries;
				_layers = kpiQuery.Layers;

				// Filters keeps its own SetList; only its Sets are initialised from the source's
				// sets.
				Filters.Sets.Init(kpiQuery.Filters.Sets);
			}
		}

		private class KpiRemoveQueryPartContainer : RemoveQueryPartContainer
		{
			public KpiRemoveQueryPartContainer(Guid removeQueryPartId)
					 : base(removeQueryPartId)
			{ }

			public override void RemoveProcessList(object queryParts)
			{
				if (queryParts is List<KpiPinTemplateInstance> pins)
				{
					// RemoveAll returns the number removed, and the OR keeps Success true once any
					// call has found a match.
					Success |= pins.RemoveAll(qp => qp.Guid == RemoveQueryPartId) > 0;
				}

				base.RemoveProcessList(queryParts);
			}
		}

		private class KpiReplaceQueryPartContainer : ReplaceQueryPartContainer
		{
			public KpiReplaceQueryPartContainer(IQueryPart queryPart, IQueryPart replaceWithQueryPart, KpiQuery kpiQuery, ICubeConnectionInfo connection)
				  : base(queryPart, replaceWithQueryPart, kpiQuery, connection)
			{ }

			public override void ReplaceProcessList(object queryParts)
			{
				bool successValue = true;

				if (queryParts is List<KpiPinTemplateInstance> pins)
				{
					// Pins are matched by Guid against the base container's Id, and nothing
					// happens when no pin matches.
					var index = pins.FindIndex(qp => qp.Guid == Id);
					if (index >= 0)
					{
						// The old pin is taken out first so that the builder can add the
						// replacement at the same position.
						pins.RemoveAt(index);

						var builder = new KpiQueryBuilder((KpiQuery)Query, Connection);
						try
						{
							builder.AddPinAt(index, (KpiPinTemplateInstance)ReplaceWithQueryPart);
							// Success is set only when AddPinAt returns without throwing.
							Success |= successValue;
						}
						catch
						{
							// On failure the replacement is removed in case the builder inserted
							// it, and the original goes back at its old index before the exception
							// is rethrown.
							pins.Remove((KpiPinTemplateInstance)ReplaceWithQueryPart);
							pins.Insert(index, (KpiPinTemplateInstance)OriginalQueryPart);
							throw;
						}
					}
				}

				base.ReplaceProcessList(queryParts);
			}
		}
		#endregion

		/// <summary>
		/// Parts are listed in a fixed order: pins, boundary sets, layer sets, then filter sets.
		/// ToList takes a snapshot at the moment of reading.
		/// </summary>
		public override IEnumerable<IQueryPart> QueryParts => ((IEnumerable<IQueryPart>)Pins)
			.Concat(Boundaries.Sets)
			.Concat(Layers.Sets)
			.Concat(Filters.Sets)
			.ToList();

		public override List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate,
			ProcessList processList, PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode, Predicate<IQueryPart> doNotRecurseOnPredicate)
		{
			var findParts = new List<IQueryPart>();

			bool hitMaxQueryParts;

			// Each pin is traversed on its own, while the three SetLists are each traversed as a
			// whole.
			foreach (var pin in Pins)
			{
				findParts.AddRange(QueryPartTraversal.RecurseOnQuery(pin,
					findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out hitMaxQueryParts));
			}

			findParts.AddRange(QueryPartTraversal.RecurseOnQuery(Boundaries,
				findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out hitMaxQueryParts));

			findParts.AddRange(QueryPartTraversal.RecurseOnQuery(Layers,
				findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out hitMaxQueryParts));

			findParts.AddRange(QueryPartTraversal.RecurseOnQuery(Filters,
				findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out hitMaxQueryParts));

			// The callback gets the pin list once, after all traversals, which is where the remove
			// and replace containers act on pins.
			if (processList != null)
			{
				processList(Pins);
			}

			return findParts;
		}

		protected override void RemoveQueryPartInternal(Guid id)
		{
			var processor = new KpiRemoveQueryPartContainer(id);

			// Only the process callback is supplied, and the list of found parts is discarded.
			RecurseOnQuery(null, processor.RemoveProcessList, null, null, null);
		}

		public override IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart, ICubeConnectionInfo connection)
		{
			// The check runs before any traversal, so a null connection leaves the query
			// unchanged.
			if (connection == null) { throw new ArgumentNullException(nameof(connection)); }

			var processor = new KpiReplaceQueryPartContainer(queryPart, replaceWithQueryPart, this, connection);

			RecurseOnQuery(null, processor.ReplaceProcessList, null, null, null);

			// Dimensionality refresh runs only after the whole walk, including the pin
			// replacement.
			TryRefreshDimensionalityIfUnbroken(connection);

			return processor.FinalReplacementQueryParts;
		}
	}
}
