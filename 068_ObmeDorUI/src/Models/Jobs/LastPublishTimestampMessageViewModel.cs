/*
 * Supplies an informational message node that reports when the model was last published, as a leaf
 * in the job message tree. The timestamp is formatted with the current formatting culture's short
 * date pattern followed by its long time pattern.
 */
using System.Collections.Generic;
using System.Globalization;
using GarmeFen.Core.Cultures;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Localization;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Models.Jobs
{
    public class LastPublishTimestampMessageViewModel : IJobMessageViewModelTreeNode
    {
        private readonly ProcessModelResourceJob _job;

        public string Id => GetType().ToString();
        public JobMessageTypeViewModel MessageType => JobMessageTypeViewModel.Info;
        /// <summary>
        /// Turns each plain {0} in the localized text into a composite format item. For example,
        /// with an en-US culture {0} becomes {0:M/d/yyyy h:mm:ss tt}, so the timestamp argument is
        /// rendered in that pattern.
        /// </summary>
        public string Message => ModelText.LastPublished.Replace("{0}", "{0:" + GeneralDateLongTimeFormat(CurrentCultures.Formatting) + "}");
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_job.LastPublishedTime);
        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages
        {
            get { yield break; }
        }

        public LastPublishTimestampMessageViewModel(ProcessModelResourceJob job)
        {
            _job = job;
        }

        private static string GeneralDateLongTimeFormat(CultureInfo culture)
        {
            return culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern;
        }
    }
}
