/*
 * Brings a step's lookup column settings into line with the data types now found in the step's
 * pre-lookup schema. Each lookup setting is resolved to a column of that schema. Settings whose
 * recorded source type already matches are dropped. The rest have their source type rewritten and
 * their override or stored column data info adjusted. If at least one setting changed, the change
 * is cascaded to later steps for the affected output columns.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    [SingleInstance]
    public class UpdateLookupStepUpdater
    {
        private readonly ILookupColumnReferenceResolver _lookupColumnReferenceResolver;
        private readonly IClearColumnDataInfoUpdater _clearColumnDataInfoUpdater;
        private readonly IChangeColumnStepCascader _changeColumnStepCascader;

        public UpdateLookupStepUpdater(ILookupColumnReferenceResolver lookupColumnReferenceResolver, IClearColumnDataInfoUpdater clearColumnDataInfoUpdater, IChangeColumnStepCascader changeColumnStepCascader)
        {
            _lookupColumnReferenceResolver = lookupColumnReferenceResolver;
            _clearColumnDataInfoUpdater = clearColumnDataInfoUpdater;
            _changeColumnStepCascader = changeColumnStepCascader;
        }

        public void UpdateLookupDataTypes(IPipeline pipeline, IStep step)
        {
            var preLookupSchema = step.GetPreLookupSchema();
            // ToArray fixes the set of changed settings before the loop rewrites SourceDataType.
            // If left lazy, Any() would rerun the filter after the updates, find no mismatches,
            // and skip the cascade.
            var lookupColumns = LookupColumns(step, preLookupSchema)
                .Where(l => l.Item2.DataType != l.Item1.SourceDataType).ToArray();

            foreach(var lookupColumn in lookupColumns)
            {
                UpdateLookupDataType(pipeline, step, lookupColumn.Item1, lookupColumn.Item2);
            }

            if (lookupColumns.Any())
            {
                _changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, step.Id, lookupColumns.Select(l => l.Item1.OutputColumnId).ToArray());
            }
        }

        private IEnumerable<(IHydratedLookupSettings lookupSettings, IColumn columnReference)> LookupColumns(IStep step, IPipelineTableSchema preLookupSchema)
        {
            var columnSettings = step.LookupTransformSettings.ColumnSettings;
            // A setting whose column reference does not resolve yields an empty Maybe and
            // contributes no pair.
            var lookupColumns = columnSettings.SelectMany(settings => ResolveLookupColumn(settings, preLookupSchema));
            return lookupColumns;
        }

        private Maybe<(IHydratedLookupSettings lookupSettings, IColumn columnReference)> ResolveLookupColumn(IHydratedLookupSettings lookupSettings, IPipelineTableSchema preLookupSchema)
        {
            var resolvedMaybe = _lookupColumnReferenceResolver.Resolve(preLookupSchema, lookupSettings);
            return resolvedMaybe.Maybe(resolved => (lookupSettings, resolved));
        }

        private void UpdateLookupDataType(IPipeline pipeline, IStep step, IHydratedLookupSettings lookup, IColumn lookupSourceColumn)
        {
            lookup.SourceDataType = lookupSourceColumn.DataType;

            // With no override, the data info stored for the output column at this step is
            // cleared. An override that now equals the new source type is set to null: for
            // example, source text becoming integer with an integer override. An override that
            // still differs is kept.
            if (lookup.DataTypeOverride == null)
            {
                _clearColumnDataInfoUpdater.ClearColumnDataInfo(pipeline, lookup.OutputColumnId, step.Id);
            }
            else
            {
                if (lookup.SourceDataType == lookup.DataTypeOverride)
                {
                    lookup.DataTypeOverride = null;
                }
            }
        }
    }
}
