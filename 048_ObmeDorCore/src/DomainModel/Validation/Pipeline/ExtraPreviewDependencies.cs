/*
 * Wraps a read-only list of pipelines in its own typed list type and exposes the given list as
 * WrappedList.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    internal class ExtraPreviewDependencies : TypedList<IPipeline>
    {
        public ExtraPreviewDependencies(IReadOnlyList<IPipeline> list)
        {
            WrappedList = list;
        }
        
        protected override IReadOnlyList<IPipeline> WrappedList { get; }
    }
}
