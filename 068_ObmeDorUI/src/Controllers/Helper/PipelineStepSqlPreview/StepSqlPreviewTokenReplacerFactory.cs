/*
 * Supplies the token replacers that turn a step's tokenized SQL into a previewable query.
 * Source-table tokens map to inTableId, current-table tokens map to outTableId, and parameter
 * tokens are resolved from the pipeline's parameters.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public class StepSqlPreviewTokenReplacerFactory : IStepSqlPreviewTokenReplacerFactory
    {
        private readonly IParameterListValueProvider _parameterListValueProvider;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;

        public StepSqlPreviewTokenReplacerFactory(IParameterListValueProvider parameterListValueProvider,
                                                  IPipelineParametersProvider pipelineParametersProvider)
        {
            _parameterListValueProvider = parameterListValueProvider;
            _pipelineParametersProvider = pipelineParametersProvider;
        }

        public IEnumerable<ISqlTokenReplacer> Create(IPipeline pipeline,
                                                     ITableId inTableId,
                                                     ITableId outTableId)
        {
            // Create is an iterator, so this line runs, and ParametersFor is called, only when the
            // sequence is enumerated, and again on every later enumeration.
            var parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));

            yield return SourceTableSqlTokenReplacer.ForTable(inTableId);
            yield return new CurrentTableSqlTokenReplacer(outTableId);
            yield return new ParametersSqlTokenReplacer(parameterResolver,
                                                        new ParameterTokenReplacer(),
                                                        _parameterListValueProvider);
        }
    }
}
