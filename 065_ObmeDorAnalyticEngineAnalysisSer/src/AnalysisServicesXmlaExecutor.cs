/*
 * Wraps a sequence of XMLA command strings into a single transactional batch and executes it
 * against an Analysis Services server. ExecuteXmlaAsBatch builds the batch text with BatchXmla,
 * which starts from an empty batch element produced by CreateBatch and appends every command to
 * it. The result then goes to ExecuteXmla. When the server's result collection reports errors,
 * each error message is logged at Debug level before a CubePublishingException carrying the joined
 * error text is thrown. Apart from the injected logger, nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Server = Microsoft.AnalysisServices.Core.Server;
using Serilog;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using ObmeDor.Core.Analytics;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = new[] { typeof(IBatchingXmlaExecutor) })]
    internal class AnalysisServicesXmlaExecutor : IBatchingXmlaExecutor
    {
        private readonly ILogger logger;

        public AnalysisServicesXmlaExecutor(ILogger logger)
        {
            this.logger = logger;
        }

        public void ExecuteXmlaAsBatch(Microsoft.AnalysisServices.Server server, IEnumerable<string> xmla)
        {
            // Passing true asks the scripter for a transactional batch, so all commands are sent
            // to the server in one Execute call rather than one call per command.
            var batch = BatchXmla(xmla, true);
            ExecuteXmla(server, batch, logger);
        }

        private static void ExecuteXmla(Microsoft.AnalysisServices.Server server, string xmla, ILogger logger)
        {
            var output = ((Server) server).Execute(xmla);
            // Errors are checked only after the whole batch has run, and every message is logged
            // before the throw, so the per-error details survive even though the exception carries
            // only the joined message text.
            if (output.HasErrors())
            {
                LogXmlaErrors(output, logger);
                throw new CubePublishingException(output.GetJoinedErrorMessage());
            }
        }

        private static void LogXmlaErrors(XmlaResultCollection results, ILogger logger)
        {
            foreach (XmlaResult result in results)
            {
                foreach (XmlaMessage xmlaError in result.Messages)
                {
                    // The callback receives the message as an XmlaError, giving access to
                    // ErrorType, ErrorCode and CallStack, which are attached as log properties
                    // alongside Description and Source.
                    xmlaError.IfIs<XmlaError>(error =>
                    {
                        logger.ForContext(nameof(XmlaMessage.Description), xmlaError.Description)
                            .ForContext(nameof(XmlaMessage.Source), xmlaError.Source)
                            .ForContext(nameof(error.ErrorType), error.ErrorType)
                            .ForContext(nameof(error.ErrorCode), error.ErrorCode)
                            .ForContext(nameof(XmlaError.CallStack), error.CallStack)
                            .Debug("XMLA error caught while executing command");
                    });
                }
            }
        }

        private static string BatchXmla(IEnumerable<string> xmla, bool transaction)
        {
            // The batch element starts empty because CreateBatch writes its start and end back to
            // back. Each command string must be a single well-formed XML element, or
            // XElement.Parse throws XmlException. PreserveWhitespace keeps whitespace inside the
            // commands unchanged.
            var outXml = XElement.Parse(CreateBatch(transaction), LoadOptions.PreserveWhitespace);

            foreach (var item in xmla)
            {
                outXml.Add(XElement.Parse(item, LoadOptions.PreserveWhitespace));
            }

            return outXml.ToString();
        }

        private static string CreateBatch(bool transaction)
        {
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
            {
                using (var writer = CreateXmlTextWriter(stringWriter))
                {
                    Scripter.WriteStartBatch(writer, transaction);
                    Scripter.WriteEndBatch(writer);
                }
            }

            // The builder is read only after both writers are disposed, which flushes the written
            // batch element into it.
            return stringBuilder.ToString();
        }

        private static XmlTextWriter CreateXmlTextWriter(StringWriter stringWriter)
        {
            return new XmlTextWriter(stringWriter)
            {
                Formatting = Formatting.Indented
            };
        }
    }
}
