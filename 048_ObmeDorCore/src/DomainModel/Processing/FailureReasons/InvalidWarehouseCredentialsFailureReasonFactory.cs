/*
 * Produces the failure reason for a pipeline whose warehouse credentials were rejected. The
 * factory passes the context to the reason. The reason reports the Environment category, a fixed
 * help code and a localized message that names the pipeline.
 */
using System;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<InvalidWarehouseCredentialsContext>)])]
public class InvalidWarehouseCredentialsFailureReasonFactory : IModellerTaskFailureReasonFactory<InvalidWarehouseCredentialsContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( InvalidWarehouseCredentialsContext context )
  => new InvalidWarehouseCredentialsFailureReason( context );
}

public class InvalidWarehouseCredentialsFailureReason : IModellerTaskFailureReason {

  InvalidWarehouseCredentialsContext _context;

  public InvalidWarehouseCredentialsFailureReason(InvalidWarehouseCredentialsContext context)
  {
    _context = context;
  }

  public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Environment;

  public string HelpCode => "InvalidWarehouseCredentials";

  public string GetMessage(CultureSet cultures) {
    
    var messageTemplate = FailureReasonText.ResourceManager.GetString("InvalidWarehouseCredentials_Message", cultures.Content);
    
  
    // The pipeline name fills the template's {0}. The text comes from the content culture, and
    // formatting follows the formatting culture.
    return String.Format(cultures.Formatting, messageTemplate, _context.PipelineName);
  }
}
