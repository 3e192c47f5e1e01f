/*
 * Holds the immutable result of a successful preview. It carries the preview table, the query
 * execution time as ready-made text, a row-limit flag and the pipelines whose samples fed the
 * preview. IsValid is fixed to true, so this type only stands for successful previews.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Preview
{
    [UsedInTypeScript]
    public class TimedSampledPreviewResultViewModel : ISuccessfulPreviewViewModel
    {
        private readonly IPreviewTableViewModel _previewTable;
        private readonly IReadOnlyCollection<IPipeline> _previewedFromSample;
        private readonly string _queryExecutionTime;
        private readonly bool _hasExceededRowLimit;

        public TimedSampledPreviewResultViewModel(
            IPreviewTableViewModel previewTable,
            IReadOnlyCollection<IPipeline> previewedFromSample,
            string queryExecutionTime,
            bool hasExceededRowLimit)
        {
            _previewTable = previewTable;
            _previewedFromSample = previewedFromSample;
            _queryExecutionTime = queryExecutionTime;
            _hasExceededRowLimit = hasExceededRowLimit;
        }

        public bool IsValid => true;
        public bool HasExceededRowLimit => _hasExceededRowLimit;
        public IPreviewTableViewModel Table => _previewTable;
        /// <summary>
        /// Exposes only the pipeline ids as raw Guids. The Select is lazy and runs again each time
        /// the sequence is enumerated.
        /// </summary>
        public IEnumerable<Guid> PreviewedFromSample => _previewedFromSample.Select(p => p.Id.Value);
        /// <summary>
        /// True when at least one pipeline is in the collection passed in, and false for an empty
        /// one.
        /// </summary>
        public bool IsFromSample => _previewedFromSample.Any();
        public string QueryExecutionTime => _queryExecutionTime;
    }
}
