/*
 * Describes two ways of adding pipelines, as two implementations of IAddPipelinesOptions: a plain
 * list of selected virtual tables, or one primary table plus a selection of additional tables.
 * Match takes a handler for each case, runs the one that fits the concrete type of the options and
 * returns its result.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Pelvazo.Attributes;
    using Pelvazo.DataSource.Api.Common.Schema;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;

    #endregion

    public class AddPipelinesOptions : IAddPipelinesOptions
    {
        public AddPipelinesOptions(IReadOnlyList<VirtualTableId> selectedTableIds)
        {
            // The list is kept as given, with no copy and no null check.
            SelectedTableIds = selectedTableIds;
        }

        public IReadOnlyList<VirtualTableId> SelectedTableIds { get; }
    }

    public class AddUnionPipelineOptions : IAddPipelinesOptions
    {
        public AddUnionPipelineOptions(VirtualTableId primaryTableId, AdditionalTablesSelection additionalTablesSelection)
        {
            PrimaryTableId = primaryTableId;
            AdditionalTablesSelection = additionalTablesSelection;
        }

        public VirtualTableId PrimaryTableId { get; }

        public AdditionalTablesSelection AdditionalTablesSelection { get; }
    }

    [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
    public static class AddPipelineOptionsExtensions
    {
        [Pure]
        public static T Match<T>(
            this IAddPipelinesOptions options,
            [InstantHandle] Func<AddPipelinesOptions, T> addPipelines,
            [InstantHandle] Func<AddUnionPipelineOptions, T> addUnionPipeline)
        {
            // Dispatch is on the runtime type; a null options value or any other implementation of
            // the interface matches neither pattern and throws ArgumentOutOfRangeException.
            switch (options)
            {
                case AddPipelinesOptions o:
                    return addPipelines.Invoke(o);
                case AddUnionPipelineOptions o:
                    return addUnionPipeline.Invoke(o);
                default:
                    throw new ArgumentOutOfRangeException(nameof(options));
            }
        }
    }
}
