/*
 * Holds a pipeline's analytics settings: dimension and measure-group switches, hierarchies,
 * analytics per column and per DAX measure, and the key columns. Keys can be replaced in one call,
 * cleared, or edited one at a time, then read back as a list or tested with IsKey.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineAnalytics
	{
		bool DimensionEnabled { get; set; }

		AnalyticsDimensionType DimensionType { get; set; }

		IReadOnlyList<IHierarchyAnalytics> DimensionHierarchies { get; }

		void AddHierarchy(IHierarchyAnalytics hierarchy);

		void RemoveHierarchy(HierarchyId hierarchyId);

		bool MeasureGroupEnabled { get; set; }

		bool CountMeasureEnabled { get; set; }

		GarmeFen.Core.Localization.LocalizableString CountMeasureName { get; }

		IDimensionAnalytics DimensionAnalytics { get; }

		IMeasureGroupAnalytics MeasureGroupAnalytics { get; }

		IDictionary<ColumnId, IColumnAnalytics> ColumnAnalytics { get; }

		/// <summary>
		/// The setter's value is marked AllowNull, so assigning null through the indexer is part of
		/// the contract. The getter carries no such mark.
		/// </summary>
		IColumnAnalytics this[ColumnId columnId] { get; [param: AllowNull] set; }

		IDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> TabularAnalytics { get; }

		void ClearKeys();

		void AddKey(ILocalColumnReference additionalKey);

		void RemoveKey(ColumnId columnId);

		/// <summary>
		/// Sets the primary key and all additional keys together, unlike SetPrimaryKeyColumn,
		/// AddKey and RemoveKey, which each change one key.
		/// </summary>
		void SetKeys(ILocalColumnReference primaryKeyReference, IEnumerable<ILocalColumnReference> additionalKeys);

		IEnumerable<ILocalColumnReference> AdditionalKeys { get; }

		IReadOnlyList<ColumnId> Keys { get; }

		bool IsKey(ColumnId columnId);

		ColumnId PrimaryKeyColumnId { get; }

		void SetPrimaryKeyColumn(ILocalColumnReference localColumnReference);

		ILocalColumnReference PrimaryKeyColumnReference { get; }
	}
}
