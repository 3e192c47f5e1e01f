/*
 * Produces the failure reason for a data conversion error between a pipeline's source and its
 * warehouse. The reason is classed under Data with a fixed help code, and it builds a localized
 * message from the three values in the context.
 */
using System;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<SqlClientDataConversionFailureContext>)])]
public class SqlClientDataConversionFailureReasonFactory : IModellerTaskFailureReasonFactory<SqlClientDataConversionFailureContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( SqlClientDataConversionFailureContext context )
  => new SqlClientDataConversionFailureReason( context );
}

public class SqlClientDataConversionFailureReason : IModellerTaskFailureReason {

  SqlClientDataConversionFailureContext _context;

  public SqlClientDataConversionFailureReason(SqlClientDataConversionFailureContext context)
  {
    _context = context;
  }

  public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Data;

  public string HelpCode => "ModelProcessingSqlDataConversionError";

  public string GetMessage(CultureSet cultures) {
    
    var messageTemplate = FailureReasonText.ResourceManager.GetString("SqlClientDataConversion_Message", cultures.Content);
    
  
    // Argument order fixes what each placeholder means: {0} is the pipeline name, {1} the source
    // type and {2} the destination type, so the resource text must follow that order.
    return String.Format(cultures.Formatting, messageTemplate, _context.PipelineName, _context.SourceType, _context.DestinationType);
  }
}
