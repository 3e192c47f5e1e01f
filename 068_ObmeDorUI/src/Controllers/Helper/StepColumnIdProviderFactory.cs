/*
 * Builds column id providers from the schema of one pipeline step, found by step id, together with
 * optional extra name-to-id mappings.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper;

[SingleInstance(As = new[] { typeof(IStepColumnIdProviderFactory) })]
public class StepColumnIdProviderFactory: IStepColumnIdProviderFactory
    {
    public IColumnIdProvider Create(IPipeline pipeline, System.Guid stepId)
        {
        // Without extra mappings, an empty array is passed, so the provider gets an empty
        // dictionary.
        return Create(pipeline, stepId, System.Array.Empty<(string columnName, ColumnId id)>());
        }

    public IColumnIdProvider Create(IPipeline pipeline, System.Guid stepId, IEnumerable<(string name, ColumnId id)> bonusMappings)
        {
        // ToDictionary throws if two extra mappings share the same name.
        return new PipelineSchemaColumnIdProvider(pipeline[stepId].GetSchema(), bonusMappings.ToDictionary(i => i.name, i => i.id));
        }
    }
