/*
 * Holds two public string constants in an otherwise empty class, so other code can share these
 * values by name.
 */
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class PipelineMergeUnion
    {
        public const string PelvazoMergeSource = "Pelvazo_MergeSource";
        public const string PelvazoSourceOrder = "Pelvazo_SourceOrder";
    }
}
