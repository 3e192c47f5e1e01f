/*
 * Supplies one childless information message that shows when the model was last published, with
 * the timestamp formatted in the current formatting culture.
 */
using GarmeFen.Core.Cultures;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Localization;
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class LastPublishTimestampMessageViewModel : IJobMessageViewModelTreeNode
    {
        private readonly ProcessModelResourceJob _job;

        public LastPublishTimestampMessageViewModel(ProcessModelResourceJob job)
        {
            _job = job;
        }

        /// <summary>
        /// The id is the type name alone, so every instance reports the same id.
        /// </summary>
        public string Id => GetType().ToString();

        public JobMessageTypeViewModel MessageType => JobMessageTypeViewModel.Information;
        /// <summary>
        /// Rewrites the "{0}" placeholder to carry a date-time format of the short date pattern
        /// plus the long time pattern. With en-US that gives "{0:M/d/yyyy h:mm:ss tt}". If the text
        /// lacks a literal "{0}", it is left unchanged.
        /// </summary>
        public string Message => ModelText.LastPublished.Replace("{0}", "{0:" + GeneralDateLongTimeFormat(CurrentCultures.Formatting) + "}");
        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(new []{_job.LastPublishedTime});

        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages
        {
            get
            {
                yield break;
            }
        }

        private static string GeneralDateLongTimeFormat(CultureInfo culture)
        {
            return culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern;
        }
    }
}
