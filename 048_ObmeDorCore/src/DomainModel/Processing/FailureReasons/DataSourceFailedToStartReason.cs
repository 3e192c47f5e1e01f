/*
 * Builds the failure reason for a data source process that did not start, from a context held for
 * the reason's lifetime. The category is Gateway when a gateway name is present, otherwise
 * Unknown. The message is assembled from localized resource strings: a generic or gateway-specific
 * first line, then, if a failure mode is set, a second line. Log output gains a GatewayId property
 * when the context carries one.
 */
using Serilog;
using GarmeFen.Core.Cultures;
using Pelvazo.Primitives;
using Pelvazo.Text;
using System;
using System.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public class DataSourceFailedToStartReason : IModellerTaskFailureReason<DataSourceProcessFailedToStartContext>, ILogEnricher
    {
        DataSourceProcessFailedToStartContext exn;

        public DataSourceFailedToStartReason(DataSourceProcessFailedToStartContext context)
        {
            exn = context;
        }

        /// <summary>
        /// Tests only for null, so an empty gateway name still gives Gateway here, while GetMessage
        /// picks the generic text for it.
        /// </summary>
        public TaskFailureReasonCategory CategoryCode => exn.DataGatewayName != null
                                                             ? TaskFailureReasonCategory.Gateway
                                                             : TaskFailureReasonCategory.Unknown;

        public String HelpCode => "DataSourceProcessFailedToStart";

        public String GetMessage(CultureSet cultures)
        {
            StringBuilder builder = new StringBuilder();

            if (exn.DataGatewayName.IsNullOrEmpty())
            {
                builder.Append(Resources("DataSourceProcessFailedToStart_Message"));
            }
            else
            {
                builder.AppendFormat(Resources("DataSourceProcessForGatewayFailedToStart_Message"), exn.DataGatewayName);
            }

            if (exn.FailureMode.IsNotEmpty())
            {
                builder.AppendLine();
                // FailureMode is itself used as a resource key, so its localized text, not the raw
                // value, fills the placeholder.
                builder.AppendFormat(Resources("DataSourceProcessFailedReason_Message"), Resources(exn.FailureMode));
            }

            return builder.ToString();


            // Captures cultures, so every lookup in this method uses the same content culture.
            String Resources(String key) => FailureReasonText.ResourceManager.GetString(key, cultures.Content);
        }

        public ILogger EnrichLogContext(ILogger logger) => exn.GatewayId == null
                                                               ? logger
                                                               : logger.ForContext("GatewayId", exn.GatewayId);
    }
}
