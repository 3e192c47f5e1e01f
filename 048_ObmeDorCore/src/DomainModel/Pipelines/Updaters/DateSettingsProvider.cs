/*
 * Gives access to the date settings of a pipeline whose loader is an `IFromDateSettingsLoader`.
 */
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class DateSettingsProvider : IDateSettingsProvider
    {
        private readonly IPipeline pipeline;

        public DateSettingsProvider(IPipeline pipeline)
        {
            this.pipeline = pipeline;
        }

        /// <summary>
        /// Read through the loader on every access, so it follows whatever loader the pipeline
        /// holds at that moment.
        /// </summary>
        public DateSettings DateSettings => FromDateSettingsLoader.DateSettings;

        /// <summary>
        /// The cast throws `InvalidCastException` if the pipeline's loader is of another kind.
        /// </summary>
        private IFromDateSettingsLoader FromDateSettingsLoader => (IFromDateSettingsLoader)pipeline.Loader;
    }
}
