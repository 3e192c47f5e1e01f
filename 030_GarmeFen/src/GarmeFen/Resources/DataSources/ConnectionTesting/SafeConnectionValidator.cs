/*
 * Runs the connection test steps in a fixed order against one shared result: user name, server
 * version, connecting user, query check, then extension deployment. The first exception stops the
 * remaining steps and is recorded as a single Fail entry, so no exception escapes TestConnection.
 * Create builds a validator from any chosen set of steps, in the order given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Exceptions;
using Pelvazo.Query;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [InstancePerLifetimeScope(As = [typeof(IConnectionValidator)])]
  public class SafeConnectionValidator : IConnectionValidator
  {
    private readonly IConnectionValidationStep[] _validationSteps;

    public SafeConnectionValidator(ConnectingUserNameValidator connectingUserNameValidator,
        ServerVersionValidator serverVersionValidator,
        ConnectingUserValidator connectingUserValidator,
        CanQueryValidator canQueryValidator,
        SystemASExtensionsDeployedValidator systemASExtensionsDeployedValidator)
        : this(new IConnectionValidationStep[]
            {
                connectingUserNameValidator, serverVersionValidator, connectingUserValidator, canQueryValidator,
                systemASExtensionsDeployedValidator
            })
    {
    }

    private SafeConnectionValidator(IEnumerable<IConnectionValidationStep> validationSteps)
    {
      // The steps are copied into an array, so their order is fixed at construction.
      _validationSteps = validationSteps.ToArray();
    }

    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      try
      {
        foreach (var validationStep in _validationSteps)
        {
          validationStep.TestConnection(serverConnectionInfo, connectionResult);
        }
      }
      catch (OlapException exception)
      {
        Serilog.Log.Warning(exception, "An error occurred in {TypeName}", GetType().Name);

        // OLAP failures are attributed to the Analysis Services tier. Their description is the
        // inner exception's text as HTML lines joined by breaks, or empty text when there is no
        // inner exception.
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.ConnectionError, Tier.AnalysisServices)
            {
                Status = Status.Fail, Details = exception.Message, Description = exception.InnerException?.GetText(ExceptionTextFormatting.Html, "<br/>") ?? string.Empty
            });
      }
      catch (Exception exception)
      {
        Serilog.Log.Warning(exception, "An error occurred in {TypeName}", GetType().Name);

        // Any other failure is attributed to the web server tier and described as having an
        // unknown reason.
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.ConnectionError, Tier.WebServer)
        {
          Status = Status.Fail,
          Details = exception.Message,
          Description = OlapText.DataSourceConnectionFailedUnknownReason
        });
      }
    }

    public static SafeConnectionValidator Create(
      params IConnectionValidationStep[] steps)
    {
      return new SafeConnectionValidator(steps);
    }
  }

}
