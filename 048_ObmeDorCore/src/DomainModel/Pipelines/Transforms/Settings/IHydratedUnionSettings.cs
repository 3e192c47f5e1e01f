/*
 * Hydrated union settings: the union pipeline and its reference, replaced from a pipeline
 * reference state, and the list of union mappings. Mappings can be found by column id, added,
 * removed one at a time or by a set of column ids, and matched against a union column or an in
 * column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedUnionSettings
    {
        IPipeline UnionPipeline { get; }
        IPipelineReference UnionPipelineReference { get; }
        void SetUnionPipeline(IPipelineReferenceState unionPipeline);

        IReadOnlyList<IUnionMapping> ColumnSettings { get; }

        IUnionMapping GetColumnSettings(ColumnId columnId);

        void AddSettings(IUnionMapping settings);

        void RemoveSettings(IUnionMapping settings);

        void RemoveSettings(IEnumerable<ColumnId> columnIds);

        IEnumerable<IUnionMapping> GetMatchingMappingsAgainstUnionColumn(ColumnId unionColumnId);

        IEnumerable<IUnionMapping> GetMatchingMappingsAgainstInColumn(ColumnId inColumnId);
    }
}
