namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    using System.Linq;
    using Autofac.AttributeExtensions;

    [SingleInstance(As = new[] { typeof(IGlobalDateFilterSettingsProvider) })]
    public class GlobalDateFilterSettingsProvider : IGlobalDateFilterSettingsProvider
    {
        private readonly IDatePipelinesProvider datePipelinesProvider;

        public GlobalDateFilterSettingsProvider(IDatePipelinesProvider datePipelinesProvider)
        {
            this.datePipelinesProvider = datePipelinesProvider;
        }

        public GlobalDateFilterSettings GetGlobalDateFilterSettings(IReadOnlyModel model)
        {
            // Only the first date pipeline counts; with no pipelines the result is disabled
            // settings, and any further pipelines are ignored.
            return this.datePipelinesProvider
                       .GetDatePipelines(model)
                       .FirstOrDefault()
                       ?.Loader
                       .GlobalDateFilterSettings ?? new GlobalDateFilterSettings();
        }
    }
}
