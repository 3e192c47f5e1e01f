/*
 * Sets a pipeline's keys after an aggregate step that keeps the loader's rows, by mapping the
 * loader's declared key columns onto the step's output schema. When the loader has no primary key,
 * the pipeline's primary key is cleared and no additional keys are populated.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters {
    [SingleInstance(As = new[] { typeof( ICopyFromLoaderAggregateStepKeysUpdater ) })]
    public class CopyFromLoaderAggregateStepKeysUpdater : ICopyFromLoaderAggregateStepKeysUpdater {
        public CopyFromLoaderAggregateStepKeysUpdater( IPipelineKeysPopulator pipelineKeysPopulator ) {
            _pipelineKeysPopulator = pipelineKeysPopulator;
        }

        public void UpdatePipelineKeys( IPipeline pipeline, IAggregateStep step ) {
            ILoader loader = pipeline.Loader;
            if ( loader.PrimaryKeyColumnReference != null ) {
                IPipelineTableSchema schema = step.GetSchema();
                ILocalColumnReference primaryKey = GetPrimaryKey( loader.PrimaryKeyColumnReference, schema );
                IReadOnlyList<ILocalColumnReference> additionalKeys = GetAdditionalKeys( loader, schema );
                _pipelineKeysPopulator.PopulateKeys( pipeline, primaryKey, additionalKeys );
            } else {
                pipeline.ClearPrimaryKey();
            }
        }

        // Looks up the loader key's column id in the step schema. If a column is found, it is
        // wrapped in a new local reference. Otherwise the loader's original reference is kept, so
        // a primary key is always passed on.
        private static ILocalColumnReference GetPrimaryKey( ILocalColumnReference primaryKeyColumnReference, IPipelineTableSchema schema ) =>
            schema[primaryKeyColumnReference.ColumnId].Maybe( c => (ILocalColumnReference)new LocalColumnReference( c ) ).Or( primaryKeyColumnReference );

        // Null ids and repeated ids are dropped, and so are ids that have no column in the step
        // schema, so the result can be shorter than the loader's list. For example, references
        // with ids A, A and B, where B is absent from the schema, yield one key, A.
        private static IReadOnlyList<ILocalColumnReference> GetAdditionalKeys( ILoader loader, IPipelineTableSchema schema ) =>
            loader.AdditionalKeyReferences.Select( r => r.ColumnId )
                .NotNull().Distinct()
                .Select( id => schema[id] )
                .NotNull().Select( c => new LocalColumnReference( c ) )
                .ToList();

        private readonly IPipelineKeysPopulator _pipelineKeysPopulator;
    }
}
