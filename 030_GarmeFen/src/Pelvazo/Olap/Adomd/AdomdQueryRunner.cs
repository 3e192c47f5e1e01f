/*
 * Runs MDX against Analysis Services through ADOMD and turns the replies into KPI results, cell
 * sets or typed exceptions. The KPI and cell-set methods share one path: FetchQueryResultXml sends
 * the query through SafeAdomdCommandRunner.TrackedRun and gets an XML reply.
 * CheckXmlResultSetForException then turns server and cell errors in that reply into exceptions
 * before a factory builds the result. ExecuteCellSetSafe goes through SafeAdomdCommandRunner.Run
 * instead, which adds connection retries, and returns the ADOMD CellSet itself. Every public query
 * method opens a logging activity through LoggedExecution and, on failure, completes it at Warning
 * before rethrowing.
 */
#region

using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.AnalysisServices.AdomdClient;
using Serilog.Events;
using Serilog;
using SerilogTracing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Resources.Olap.Mdx;
using GarmeFen.Resources.Olap.QueryTracking;
using GarmeFen.Resources.Olap.QueryTracking.Adomd;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap.Kpis;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Text;
using static Serilog.Log;

#endregion

namespace Pelvazo.Olap.Adomd;

public class AdomdQueryRunner: IAdomdQueryRunner
{
    private readonly ICubeConnectionInfo _cubeConnectionInfo;
    /// <summary>
    /// Handed to SafeAdomdCommandRunner on every query, which invalidates it for this connection
    /// when a query fails.
    /// </summary>
    private readonly ICanQueryCache _canQueryCache;

    public AdomdQueryRunner(ICubeConnectionInfo cubeConnectionInfo, ICanQueryCache canQueryCache)
    {
        _cubeConnectionInfo = cubeConnectionInfo;
        _canQueryCache      = canQueryCache;
    }

    /// <summary>
    /// The compiler fills in caller from the calling member, and it only appears in the log
    /// message. The using disposes the activity on every exit.
    /// </summary>
    public IKpiResult GetKpiResult(IKpiMdx mdx, [CallerMemberName] string caller = "")
    {
        using LoggerActivity loggerActivity = LoggedExecution(mdx.CommandText, caller, LogEventLevel.Debug);
        try
        {
            XmlDocument? dataSet           = FetchQueryResultXml(mdx.CommandText);
            IKpiResult   kpiResultFromXml = KpiResultFactory.BuildKpiResult(dataSet, mdx.DesiredFormat);
            return kpiResultFromXml;
        }
        catch (Exception ex)
        {
            // Records the exception on the activity at Warning, then rethrows the original
            // exception unchanged.
            loggerActivity.Complete(LogEventLevel.Warning, ex);
            throw;
        }
    }

    public IPelvazoCellSet GetCellSetResult(IMdx<IPelvazoCellSet> mdx, [CallerMemberName] string caller = "")
    {
        using LoggerActivity loggerActivity = LoggedExecution(mdx.CommandText, caller, LogEventLevel.Debug);
        try
        {
            // doc is not null here and has a DocumentElement, because FetchQueryResultXml throws
            // otherwise. The cube definition is requested again on each call.
            XmlDocument? doc = FetchQueryResultXml(mdx.CommandText);

            // Create PelvazoCellSet from XML
            return new XmlaPelvazoCellSetFactory(CubeDefinitionFactory.GetCubeDef(_cubeConnectionInfo)).BuildPelvazoCellSet(doc.DocumentElement);
        }
        catch (Exception ex)
        {
            loggerActivity.Complete(LogEventLevel.Warning, ex);
            throw;
        }
    }

    /// <summary>
    /// The lambda assigns doc from inside TrackedRun. ADOMD errors raised there become
    /// MdxSyntaxErrorException or OlapException and leave TrackedRun, so the check below only runs
    /// on a reply that was received.
    /// </summary>
    private XmlDocument? FetchQueryResultXml(string commandText)
    {
        XmlDocument? doc = null;
        SafeAdomdCommandRunner.TrackedRun(_cubeConnectionInfo, commandRunner =>
                                          {
                                              try
                                              {
                                                  // Only CR LF pairs become spaces, so a query split
                                                  // over two lines is sent as one line joined by a
                                                  // space. A lone CR or LF is kept, and null or empty
                                                  // text is sent as an empty string.
                                                  string sanitizedCommandText = SanitizedQueryForAS2008(commandText);
                                                  doc = commandRunner.ExecuteXmlDocument(sanitizedCommandText);
                                              }
                                              catch (AdomdErrorResponseException ex)
                                              {
                                                  throw new MdxSyntaxErrorException(ex);
                                              }
                                              catch (AdomdConnectionException ex)
                                              {
                                                  throw new OlapException("Cube connection failed after it was established", OlapText.QueryFailure_Connection, ex);
                                              }
                                              catch (AdomdUnknownResponseException ex)
                                              {
                                                  throw new OlapException("Received unknown response from Analysis Services", OlapText.QueryFailure_UnknownResponse, ex);
                                              }
                                          }, _canQueryCache);

        // Throws if the reply holds a server exception or one of the listed cell errors; otherwise
        // doc is returned as received.
        CheckXmlResultSetForException(doc);
        return doc;
    }

    private static string SanitizedQueryForAS2008(string commandText)
        => commandText.IsNullOrEmpty() ? string.Empty : Regex.Replace(commandText, "\r\n", " ");

    /// <summary>
    /// The checks run in this order: null document, missing root element, an ex:Exception element
    /// anywhere in the document (the // path searches all of it), then cell-level errors. The ex
    /// and xamd prefixes come from the namespace manager of XmlaPelvazoCellSetFactory.
    /// </summary>
    private static void CheckXmlResultSetForException(XmlDocument? doc)
    {
        if (doc == null)
        {
            throw new ArgumentNullException("doc");
        }
        if (doc.DocumentElement == null)
        {
            throw new ArgumentException("Document does not contain a valid DocumentElement property.", "doc");
        }
        // Check for Exceptions
        XmlNamespaceManager xmlaNameSpaceManager = XmlaPelvazoCellSetFactory.GetXmlaNameSpaceManager();
        if (doc.DocumentElement.SelectSingleNode("//ex:Exception", xmlaNameSpaceManager) != null)
        {
            // Exception thrown while evaluating MDX
            var errorCode   = string.Empty;
            // Both stay empty when no ex:Messages/ex:Error element with attributes is found. That
            // reaches the default case and gives an MdxSyntaxErrorException with an empty code and
            // description. Only the first such Error element is read.
            var description = string.Empty;
            if (doc.DocumentElement.SelectSingleNode("//ex:Messages/ex:Error", xmlaNameSpaceManager) is {Attributes: {} attributes})
            {
                errorCode   = attributes["ErrorCode"].Value;
                description = attributes["Description"].Value;
            }
            // The code is compared as the decimal text of the ErrorCode attribute. Each listed
            // value maps to its own exception type, and every other value, empty included, is
            // reported as an MDX syntax error.
            switch (errorCode)
            {
                case "3239837698":
                    throw new AnalysisServicesOperationCanceledException(description);
                case "3239837706":
                    throw new QueryCanceledException();
                case "3238789169":
                    throw new QueryTimedOutException("Query timed out. Error code: " + errorCode + ". Description: " + description, OlapText.QueryFailure_Timeout, OlapText.QueryFailure_Timeout) {ErrorCode = OlapErrorCode.XmlaResultTimeout};
                case "3238002688":
                    throw new OlapException("Internal server error: " + description, OlapText.InternalAnalysisServicesError.FormatLocal(description), OlapText.InternalAnalysisServicesErrorSimple);
                case "3238658208":
                    throw new TooManyTuplesException(false);
                default:
                    throw new MdxSyntaxErrorException(errorCode, description);
            }
        }
        XmlNodeList? errorNodes = doc.DocumentElement.SelectNodes("//xamd:Cell/xamd:Value/xamd:Error", xmlaNameSpaceManager);
        if (errorNodes != null)
        {
            foreach (XmlNode errorNode in errorNodes)
            {
                string? errorCode    = errorNode.SelectSingleNode("xamd:ErrorCode",  xmlaNameSpaceManager)?.InnerText;
                string? errorMessage = errorNode.SelectSingleNode("xamd:Description", xmlaNameSpaceManager)?.InnerText;
                // The first cell error with one of these three codes throws. Cell errors with
                // other codes don't stop the scan, and the document is returned with them in
                // place.
                if (errorCode is "3238658054" or "3238658056" or "3238658057")
                {
                    throw new OlapException("Missing member", errorMessage);
                }
            }
        }
    }

    /// <summary>
    /// Sends an empty-set query on axis 0 of the named cube and discards the result, so the call
    /// only succeeds if the cube can be reached and queried. Failures surface as the exceptions of
    /// ExecuteCellSetSafe. The cube name is placed between brackets as it is.
    /// </summary>
    public void EnsureCanQueryCube(string cubeName, [CallerMemberName] string caller = "")
    {
        // Handle boundary case of dropped connections
        _ = ExecuteCellSetSafe($"SELECT {{}} on 0 FROM [{cubeName}]", caller);
    }

    /// <summary>
    /// Unlike the XML path, this goes through SafeAdomdCommandRunner.Run, so the command gets its
    /// pooled-connection retries and error mapping. The command text is logged at Verbose rather
    /// than Debug.
    /// </summary>
    public CellSet ExecuteCellSetSafe(string commandText, [CallerMemberName] string caller = "")
    {
        LoggerActivity loggerActivity = LoggedExecution(commandText, caller, LogEventLevel.Verbose);
        try
        {
            // Run returns normally only after one attempt of the lambda has finished, so cellSet
            // is assigned by the time it is returned.
            CellSet cellSet = null!;
            SafeAdomdCommandRunner.Run(_cubeConnectionInfo, connection =>
                                                            {
                                                                using AdomdCommand adomdCommand = connection.CreateCommand();
                                                                adomdCommand.CommandText = commandText;
                                                                cellSet                  = adomdCommand.ExecuteCellSet();
                                                            }, _canQueryCache);
            loggerActivity.Complete();
            return cellSet;
        }
        catch (Exception ex)
        {
            loggerActivity.Complete(LogEventLevel.Warning, ex);
            throw;
        }
    }

    private LoggerActivity LoggedExecution(string commandText, string caller, LogEventLevel commandTextLevel)
    {
        // The current batch id is attached to the log context only when the query tracker reports
        // it as trackable; otherwise TrackedBatchId is logged as null.
        int batchId = QueryBatchIdHelper.CurrentId;
        int? maybeBatchId = QueryTrackerProvider.GetQueryTracker().IsBatchIdTrackable(batchId)
                                ? batchId
                                : null;
        // commandTextLevel only goes to WithCommandText. The activity itself always starts at
        // Debug with the caller, server and database.
        return Logger.ForContext("TrackedBatchId", maybeBatchId)
                     .WithCommandText(commandText, commandTextLevel)
                     .StartActivity(LogEventLevel.Debug, "Executing {Caller} MDX on {Server}\\{Database}",
                                    caller, _cubeConnectionInfo.Server, _cubeConnectionInfo.DatabaseName);
    }

    /// <summary>
    /// Given an XPath navigator for a cell-level error in a Xamd response, extract information about the error.
    /// </summary>
    /// <param name="errorNode">An XPath navigator pointing to the error. The caller calls
    /// SelectNodes("//xamd:Cell/xamd:Value/xamd:Error") or similar and pass the error node being processed.</param>
    /// <param name="namespaceManager">The XML name space manager containing the Xamd name space.</param>
    /// <param name="errorCode">Out parameter receiving the error code as returned by Analysis services.</param>
    /// <param name="errorMessage">Out parameter receiving the error message text as returned by Analysis Services.</param>
    /// <param name="localizedErrorMessage">Out parameter receiving a localized error message, if any.</param>
    public static void ExtractCellError(System.Xml.XPath.XPathNavigator errorNode, XmlNamespaceManager namespaceManager,
                                        out string errorCode, out string errorMessage, out string localizedErrorMessage)
    {
        // A missing ErrorCode or Description child gives an empty string. The raw message goes to
        // SsasErrors.CheckErrorMessageForPassThroughException before the localized text is looked
        // up. When no localized text exists for the code, localizedErrorMessage falls back to the
        // raw message.
        System.Xml.XPath.XPathNavigator? selectSingleNode = errorNode.SelectSingleNode("xamd:ErrorCode", namespaceManager);
        string? value = selectSingleNode?.Value;
        errorCode = value ?? string.Empty;
        System.Xml.XPath.XPathNavigator? xpathNavigator = errorNode.SelectSingleNode("xamd:Description", namespaceManager);
        string? value1 = xpathNavigator?.Value;
        errorMessage = value1 ?? string.Empty;
        SsasErrors.CheckErrorMessageForPassThroughException(errorMessage);
        localizedErrorMessage = SsasErrors.GetLocalizedErrorMessage(errorCode) ?? errorMessage;
    }
}
