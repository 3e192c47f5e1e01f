using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    /// <summary>
    /// A summary provider for union settings.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnionTransformSummaryProvider) })]
    public class UnionTransformSummaryProvider : IUnionTransformSummaryProvider
    {
        private IUnionMappingSettingSummaryProvider _unionMappingSummaryProvider;

        /// <summary>
        /// Don't manually construct this type, obtain it from the container instead
        /// </summary>
        public UnionTransformSummaryProvider(IUnionMappingSettingSummaryProvider unionMappingSummaryProvider)
        {
            _unionMappingSummaryProvider = unionMappingSummaryProvider;
        }

        /// <summary>
        /// Summarizes the setting
        /// </summary>
        public IWarehouseTransformSettingSummary SummarizeSettings(UnionSettings settings)
        {
            // The pipeline id is null when no union pipeline has been chosen.
            return new UnionSettingSummary(settings.ColumnSettings.Select(m => _unionMappingSummaryProvider.SummarizeSettings(m)).ToList(),
                settings.UnionPipeline?.Id.ToString());
        }
    }
}
