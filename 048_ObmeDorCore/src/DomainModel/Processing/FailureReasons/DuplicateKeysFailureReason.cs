/*
 * Failure reason for duplicate keys, classed under Model. Its message fills the localized template
 * with the pipeline name and, when known, the duplicate value.
 */
using GarmeFen.Core.Cultures;
using System;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public class DuplicateKeysFailureReason : IModellerTaskFailureReason<DuplicateKeysFailureContext>
    {
        DuplicateKeysFailureContext context;

        public DuplicateKeysFailureReason(DuplicateKeysFailureContext context)
        {
            this.context = context;
        }

        public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Model;

        public String HelpCode => "ModelProcessDuplicateKeys";

        public String GetMessage(CultureSet cultures)
        {
            String messageFormat = FailureReasonText.ResourceManager.GetString("DuplicateKeys_Message", cultures.Content);

            return String.Format(cultures.Formatting, messageFormat, context.PipelineName, DuplicateValue);
        }

        /// <summary>
        /// Gives an empty string for a null value, otherwise a colon-prefixed suffix; for example a
        /// value of 42 becomes ": 42".
        /// </summary>
        String DuplicateValue => context.DuplicateValue == null ? "" : $": {context.DuplicateValue}";
    }
}
