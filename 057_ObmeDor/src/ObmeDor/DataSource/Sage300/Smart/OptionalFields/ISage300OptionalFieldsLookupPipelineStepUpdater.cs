/*
 * Declares a synchronous update of a single aggregate pipeline step that returns nothing. Its only
 * effect is on the step object the caller passes in, or on other state.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;


namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields
{
    /// <summary>
    /// What Sage300OptionalFieldsLookupPipelineStepUpdater offers its callers (written from it).
    /// </summary>
    public interface ISage300OptionalFieldsLookupPipelineStepUpdater
    {
        void Update(IAggregateStep step);
    }
}
