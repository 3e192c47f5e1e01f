/*
 * Turns data source failures into task failure contexts for a pipeline. GetContext picks a context
 * from the inner exception's type. A Wamp exception is judged by its first deserialized inner
 * exception, which is checked for out-of-memory, a SQL error or an XML error body, falling back to
 * a plain data source error context. Subclasses override GetContext to report fixed start-up
 * contexts.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Source;
using Pelvazo.Wamp;

namespace ObmeDor.Core.Exceptions;

public class DataSourceException : System.Exception, IExceptionToFailureContext
{
    /// <summary>
    /// The inner exception's message becomes this exception's message, so innerException must not
    /// be null.
    /// </summary>
    public DataSourceException(System.Exception innerException)
        : base(innerException.Message, innerException)
    {
    }

    public DataSourceException(string message) : base(message)
    {
    }

    public DataSourceException(string message, System.Exception innerException) : base(message, innerException)
    {
    }

    public virtual ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        // Any other inner exception, or none at all, yields a null context. First throws
        // InvalidOperationException if the Wamp exception carries no inner exceptions.
        return InnerException switch
        {
            ChannelConnectionTimeoutException => new ChannelConnectionTimeoutFailureContext(),
            DataSourceRemoteProcedureTimeoutException timeoutException =>
                DataSourceTimeoutFailureContext.FromPipeline(pipeline, timeoutException.ProxyTimeout),
            PelvazoWampException wampException =>
                GetContextFromDeserializedException(wampException.GetInnerExceptions().First(), pipeline),
            _ => null
        };
    }

    private static ITaskFailureContext GetContextFromDeserializedException(
        DeserializedException exception, IPipeline pipeline)
    {
        var dataGatewayName = PipelineHelper.DataGatewayName(pipeline);
        var dataGatewayId = PipelineHelper.DataGatewayId(pipeline);
        // Out-of-memory gets its own context only when both the gateway name and the id are known.
        // Otherwise it falls through to the checks below.
        if (exception.OriginalTypeFullName.Equals(typeof(System.OutOfMemoryException).FullName))
            if (dataGatewayName != null && dataGatewayId != (DataGatewayId)null)
                return new DataGatewayOutOfMemoryFailureContext(dataGatewayName, dataGatewayId);

        // The match is on the full type name string, and the original message becomes the error
        // text.
        if (exception.OriginalTypeFullName.Equals("System.Data.SqlClient.SqlException"))
        {
            var processContext = DataSourceErrorFailureContext.FromPipeline(pipeline);
            return processContext with { ErrorMessage = exception.OriginalMessage };
        }

        if (exception.OriginalMessage.StartsWith("<?xml"))
        {
            var xmlString = exception.OriginalMessage;

            (string Code, string Message)? error;
            // Text that starts like XML but fails to parse is kept whole as the message. Parsed
            // XML without an Error/Code node leaves error null and reaches the default return.
            try
            {
                error = GetErrorFromXml(LoadXml(xmlString));
            }
            catch (XmlException)
            {
                error = ("", xmlString);
            }

            if (error != null)
            {
                var processContext = DataSourceErrorFailureContext.FromPipeline(pipeline);
                return processContext with { ErrorMessage = error.Value.Message };
            }
        }

        return DataSourceErrorFailureContext.FromPipeline(pipeline);
    }

    /// <summary>
    /// Returns null when there is no Error/Code node. The message can be null when no Error/Message
    /// node is found.
    /// </summary>
    private static (string Code, string Message)? GetErrorFromXml(XmlDocument xmlDocument)
    {
        var codeNode = xmlDocument.SelectSingleNode("//Error/Code");
        if (codeNode == null)
            return null;

        var messageNode = xmlDocument.SelectSingleNode("//Error/Message");

        var code = codeNode.InnerText;
        var message = messageNode?.InnerText ?? xmlDocument.SelectSingleNode("//Error/Message")?.InnerText;

        return (code, message);
    }

    // Helper method to load XML from string
    private static XmlDocument LoadXml(string content)
    {
        using var stream = new MemoryStream(Encoding.UTF8.GetBytes(content));
        // A null resolver stops loading from fetching external DTDs or entities.
        var xmlDocument = new XmlDocument { XmlResolver = null };
        xmlDocument.Load(stream);
        return xmlDocument;
    }
}
