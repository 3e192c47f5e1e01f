/*
 * Builds the failure reason for a data source process that did not start. The category depends on
 * whether a gateway name is present. The localized message is built in two parts: a first line
 * that names the gateway or says there was none, and an optional second line chosen by the failure
 * mode string. Log enrichment adds the failure mode and the gateway ID only when each is non-null.
 */
using System.Text;
using GarmeFen.Core.Cultures;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DataSourceProcessFailedToStartContext>)])]
public class DataSourceProcessFailedToStartFailureReasonFactory : IModellerTaskFailureReasonFactory<DataSourceProcessFailedToStartContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( DataSourceProcessFailedToStartContext context )
    => new DataSourceProcessFailedToStartFailureReason(context);
}

public class DataSourceProcessFailedToStartFailureReason : IModellerTaskFailureReason, ILogEnricher {

  DataSourceProcessFailedToStartContext _context;

  public DataSourceProcessFailedToStartFailureReason(DataSourceProcessFailedToStartContext context)
  {
    _context = context;
  }

  /// <summary>
  /// A null name gives Unknown, but an empty string still gives Gateway, whereas GetMessage treats
  /// an empty name the same as null and uses the no-gateway text.
  /// </summary>
  public TaskFailureReasonCategory CategoryCode => _context.DataGatewayName is not null
    ? TaskFailureReasonCategory.Gateway
    : TaskFailureReasonCategory.Unknown;
  public string HelpCode => "DataSourceProcessFailedToStart";
  public string GetMessage(CultureSet cultures) {

    StringBuilder message = new();
    if(_context.DataGatewayName.IsNullOrEmpty()){
      message.Append(FailureReasonText.ResourceManager.GetString("DataSourceProcessFailedToStart_NoGateway", cultures.Content));
    }
    else{
      var messageTemplate = FailureReasonText.ResourceManager.GetString("DataSourceProcessFailedToStart_ForGateway", cultures.Content);
      message.AppendFormat(cultures.Formatting, messageTemplate, _context.DataGatewayName);
    }

    if(_context.FailureMode is null){
      return message.ToString();
    }

    // Only these three mode strings add a second line. Any other non-null mode returns just the
    // first line, with no trailing line break.
    switch(_context.FailureMode){
      case "DataSourceChannelOrProcessFailedToStartInTime":
        message.AppendLine();
        message.Append(ProcessingJobText.ResourceManager.GetString("DataSourceChannelOrProcessFailtToStartInTime", cultures.Content));
        break;
      case "DataSourceHostProcessStartupTimedOut":
        message.AppendLine();
        message.Append(FailureReasonText.ResourceManager.GetString("DataSourceProcessFailedReason_TaskTimedOut", cultures.Content));
        break;
      case "DataGatewayRefusedToStartDataSourceHostProcess":
        message.AppendLine();
        message.Append(FailureReasonText.ResourceManager.GetString("DataSourceProcessFailedReason_GatewayRefusedRequest", cultures.Content));
        break;
    }
    
    return message.ToString();
  }

  public ILogger EnrichLogContext( ILogger logger )
  {
    // The two ForContext steps chain, so a reason with both a mode and an ID returns a logger that
    // carries both properties.
    logger = _context.FailureMode is not null 
      ? logger.ForContext("FailureMode", _context.FailureMode)
      : logger;

    return _context.GatewayId != null
      ? logger.ForContext("GatewayId", _context.GatewayId)
      : logger;
  }
}
