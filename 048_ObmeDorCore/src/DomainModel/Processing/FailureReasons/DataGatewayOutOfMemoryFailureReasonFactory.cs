/*
 * Builds the failure reason used when a data gateway runs out of memory. The factory wraps the
 * context in a reason object. That object reports a fixed Gateway category and help code, formats
 * a localized message from the gateway name, and adds the gateway ID to the log context.
 */
using System;
using GarmeFen.Core.Cultures;
using System.Text;
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DataGatewayOutOfMemoryFailureContext>)])]
public class DataGatewayOutOfMemoryFailureReasonFactory : IModellerTaskFailureReasonFactory<DataGatewayOutOfMemoryFailureContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( DataGatewayOutOfMemoryFailureContext context )
    => new DataGatewayOutOfMemoryFailureReason(context);
}


public class DataGatewayOutOfMemoryFailureReason : IModellerTaskFailureReason, ILogEnricher {

  DataGatewayOutOfMemoryFailureContext _context;

  public DataGatewayOutOfMemoryFailureReason(DataGatewayOutOfMemoryFailureContext context)
  {
    _context = context;
  }

  public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Gateway;
  public string HelpCode => "GatewayOutOfMemory";

  public string GetMessage(CultureSet cultures) {

    var messageTemplate = FailureReasonText.ResourceManager.GetString("DataGatewayOutOfMemory_Message", cultures.Content);
    // The gateway name fills placeholder {0}. The content culture picks the text, and the
    // formatting culture controls how values are rendered.
    return String.Format(cultures.Formatting, messageTemplate, _context.DataGatewayName);
  }

  public ILogger EnrichLogContext( ILogger logger )
  => logger.ForContext("GatewayId", _context.GatewayId);
}
