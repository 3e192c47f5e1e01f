/*
 * Turns any union mapping into a summary by dispatching on its kind with Match and delegating to
 * the matching side-specific provider.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance(As = new[] { typeof(IUnionMappingSettingSummaryProvider) })]
    public class UnionMappingSettingSummaryProvider : IUnionMappingSettingSummaryProvider
    {
        public IUnionMappingSettingSummary SummarizeSettings(IUnionMapping settings)
        {
            // A fresh side provider and inner provider are created on each call rather than
            // injected. The inner providers hold no fields, so the result matches what injected
            // ones would give. A null or unknown mapping kind throws ArgumentOutOfRangeException
            // from Match.
            return settings.Match(
                bothSideUnionMapping => new BothSideUnionMappingSettingSummaryProvider(new UpdatingOutputColumnSettingSummaryProvider())
                    .SummarizeSettings(bothSideUnionMapping),
                hostSideOnlyUnionMapping => new HostSideUnionMappingSettingSummaryProvider(new UpdatingOutputColumnSettingSummaryProvider())
                    .SummarizeSettings(hostSideOnlyUnionMapping),
                unionSideOnlyUnionMapping => new UnionSideSettingSummaryProvider(new CreatingOutputColumnSettingSummaryProvider())
                    .SummarizeSettings(unionSideOnlyUnionMapping));
        }
    }
}
