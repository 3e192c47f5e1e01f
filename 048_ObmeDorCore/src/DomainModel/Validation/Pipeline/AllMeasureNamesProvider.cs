/*
 * Collects the measure names of every pipeline in the model into one flat list, built on first
 * request and then cached. Names come from the per-pipeline provider with no de-duplication, so
 * repeats across or within pipelines stay in the list, which lets callers count clashes.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DomainModel.Pipelines;

    public class AllMeasureNamesProvider : IAllMeasureNamesProvider
    {
        private readonly IReadOnlyModel _model;
        
        private readonly IPipelineMeasureNamesProvider _pipelineMeasureNamesProvider;
        
        private readonly Lazy<IReadOnlyList<string>> _measureNamesLazy;

        public AllMeasureNamesProvider(
            IReadOnlyModel model,
            IPipelineMeasureNamesProvider pipelineMeasureNamesProvider)
        {
            this._model = model;
            this._pipelineMeasureNamesProvider = pipelineMeasureNamesProvider;
            // Thread-safe lazy initialization runs GetAllMeasureNames at most once, even under
            // concurrent first calls, and later changes to the model are not seen by this
            // instance.
            this._measureNamesLazy = new Lazy<IReadOnlyList<string>>(this.GetAllMeasureNames, isThreadSafe: true);
        }

        public IReadOnlyList<string> MeasureNames()
        {
            return this._measureNamesLazy.Value;
        }

        private List<string> GetAllMeasureNames()
        {
            return this._model.AllPipelines
                              .SelectMany(this._pipelineMeasureNamesProvider.MeasureNames)
                              .ToList();
        }
    }
}
