/*
 * Hydrated settings of a common output transform. They hold an optional template reference that
 * can be resolved to a common pipeline definition, plus mappings from input column ids to database
 * names. The mapped and unmapped column lists, and the single-column lookups, are worked out
 * against the input schema passed to each call.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedCommonOutputTransformSettings
    {
        Maybe<ICommonOutputStepTemplateReference> Template { get; }
        Maybe<ICommonPipelineDefinition> ResolveTemplate();
        void SetTemplate(ICommonOutputStepTemplateReferenceState template);
        void ClearSettings();

        void MapColumn(ColumnId columnId, DatabaseName databaseName);
        /// <summary>
        /// Unmapping is keyed by database name alone, while mapping takes both the column id and
        /// the name.
        /// </summary>
        void UnmapColumn(DatabaseName databaseName);
        bool HasUnmappedColumn(DatabaseName nameDatabase, IPipelineTableSchema inputSchema);

        IReadOnlyList<MappedCommonOutputColumnSetting> MappedOutputColumns(IPipelineTableSchema inputSchema);
        IReadOnlyList<UnmappedCommonOutputColumnSetting> UnmappedOutputColumns(IPipelineTableSchema inputSchema);
        MappedCommonOutputColumnSetting GetMappedColumnSetting(ColumnId columnId, IPipelineTableSchema inputSchema);
        UnmappedCommonOutputColumnSetting GetUnmappedColumnSetting(ColumnId columnId, IPipelineTableSchema inputSchema);
    }
}
