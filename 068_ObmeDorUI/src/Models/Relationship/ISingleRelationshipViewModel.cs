/*
 * Single relationship view model that adds primary key details, detection origin and score, an
 * active flag, a history revision inference column and a cardinality to the common relationship
 * fields.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public interface ISingleRelationshipViewModel : IRelationshipViewModel
    {
        Guid? PrimaryKeyId { get; }

        string PrimaryKeyName { get; }

        string ForeignKeyName { get; }

        bool PrimaryKeyDimensionEnabled { get; }

        bool PrimaryKeyLiteMode { get; }

        bool PrimaryKeyChangeTracking { get; }

        RelationshipOrigin DetectionOrigin { get; }

        double DetectionScore { get; }

        bool IsActive { get; set; }

        string HistoryRevisionInferenceColumnId { get; set; }

        string HistoryRevisionInferenceColumnName { get; }

        /// <summary>
        /// Cardinality is nullable and settable, so it can be left unset or cleared.
        /// </summary>
        RelationshipCardinality? Cardinality { get; set; }

        bool IsAttributeRelationship { get; set; }
    }
}
