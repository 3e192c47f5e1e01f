/*
 * Gathers the resource pointers a pipeline state refers to: pointers from the injected
 * dependent-pointer provider, process script dependencies, relationship keys and bridge pipelines,
 * and the data sources of its loader. GetAllReferences drains the lazy GetReferences chain into a
 * list in that fixed order. Duplicates are kept, so one data source or pipeline can appear more
 * than once. The class keeps no state beyond the injected provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources
{
    [SingleInstance]
    public class PipelineResourcePointersProvider
    {
        private readonly IPipelineDependentPipelineResourcePointersProvider dependentPipelineResourcePointersProvider;
        public PipelineResourcePointersProvider(IPipelineDependentPipelineResourcePointersProvider dependentPipelineResourcePointersProvider)
        {
            this.dependentPipelineResourcePointersProvider = dependentPipelineResourcePointersProvider;
        }

        /// <summary>
        /// Materializing here runs the lazy chain once, so enumerating the returned list again does
        /// not re-read the pipeline state.
        /// </summary>
        public IReadOnlyList<IResourcePointer> GetAllReferences(IPipelineState fromPipeline)
        {
            return GetReferences(fromPipeline).ToList();
        }

        /// <summary>
        /// Nothing here runs until enumerated; the four groups are yielded strictly in sequence,
        /// dependent pointers first and data sources last.
        /// </summary>
        private IEnumerable<IResourcePointer> GetReferences(IPipelineState fromPipeline)
        {
            foreach (var reference in dependentPipelineResourcePointersProvider.GetResourcePointers(fromPipeline))
            {
                yield return reference;
            }
            foreach (var reference in fromPipeline.ProcessScriptDependencies)
            {
                yield return reference;
            }
            foreach (var reference in GetRelationshipReferences(fromPipeline))
            {
                yield return reference;
            }
            foreach (var reference in GetDataSourceReferences(fromPipeline))
            {
                yield return reference;
            }
        }
        
        /// <summary>
        /// Only table and query loaders contribute pointers; the date settings, data entry,
        /// pipeline and warehouse query loaders yield an empty sequence.
        /// </summary>
        private static IEnumerable<IResourcePointer> GetDataSourceReferences(IPipelineState fromPipeline)
        {
            return fromPipeline.Loader.Match<IEnumerable<IResourcePointer>>(
                dataSourceTableLoader => FromDataSourceTableLoaderReferences(dataSourceTableLoader),
                dataSourceQueryLoader => FromDataSourceQueryLoaderReferences(dataSourceQueryLoader),
                dateSettingsLoader => Array.Empty<IResourcePointer>(),
                dataEntryLoader => Array.Empty<IResourcePointer>(),
                pipelineLoader => Array.Empty<IResourcePointer>(),
                warehouseQueryLoader => Array.Empty<IResourcePointer>()
            );
        }

        /// <summary>
        /// Yields the loader's own data source first, then one reference per supplier source table
        /// schema; with two schemas that is three pointers, which may repeat the same source.
        /// </summary>
        private static IEnumerable<IResourcePointer> FromDataSourceTableLoaderReferences(IFromDataSourceTableLoaderState loader)
        {
            yield return loader.DataSource;
            foreach (var reference in loader.DataSupplierSourceTablesSchemas.AllSchemas.Select(s => s.DataSupplierReference.DataSourceReference))
            {
                yield return reference;
            }
        }
        private static IEnumerable<IResourcePointer> FromDataSourceQueryLoaderReferences(IFromDataSourceQueryLoaderState loader)
        {
            yield return loader.DataSource;
        }

        private static IEnumerable<IResourcePointer> GetRelationshipReferences(IPipelineState fromPipeline)
        {
            // Cube and flexible primary keys, many-to-many bridge and relation-to-bridge entries,
            // and the last known primary keys of intermediate and referenced dimensions are joined
            // as nullable references; NotNull then drops every null entry.
            return fromPipeline.CubeRelationshipsState.CubeRelationshipStates.Select(r => r.PrimaryKeyReferenceState).Concat<IPipelineReferenceState?>(fromPipeline.FlexibleRelationshipsState.FlexibleRelationshipStates.Select(r => r.PrimaryKeyReferenceState))
                .Concat(fromPipeline.ManyToManyRelationshipsState.ManyToManyRelationshipStates.SelectMany(r => r.BridgePipeline))
                .Concat(fromPipeline.ManyToManyRelationshipsState.ManyToManyRelationshipStates.SelectMany(r => r.RelationToBridgePipeline))
                .Concat(fromPipeline.ReferenceRelationshipsState.ReferenceRelationshipStates.SelectMany(r => r.IntermediateDimension.Select(rr => rr.LastKnownState.PrimaryKey)))
                .Concat(fromPipeline.ReferenceRelationshipsState.ReferenceRelationshipStates.SelectMany(r => r.ReferencedDimension.Select(rr => rr.LastKnownState.PrimaryKey)))
                .NotNull();
        }
    }
}
