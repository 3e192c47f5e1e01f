/*
 * Wraps another connection validator so that an OLAP failure during a connection test is logged
 * and recorded in the result rather than thrown. The base decorator passes the test to the wrapped
 * validator. When that throws an OlapException, a failed Analysis Services entry is added holding
 * the exception message and the inner exception's messages joined by <br/>.
 */
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources.ConnectionTesting;
using IConnectionValidator = GarmeFen.Resources.DataSources.ConnectionTesting.IConnectionValidator;
using GarmeFen.Resources.Olap;
using Pelvazo.Exceptions;
using Pelvazo.Query;

namespace GarmeFen.Portal.Helpers
{
    public class IisConnectionValidator : ConnectionValidatorDecorator
    {

        public IisConnectionValidator(IConnectionValidator regularConnectionValidator)
            : base(regularConnectionValidator)
        {
        }


        public override void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
        {
            try
            {
                base.TestConnection(serverConnectionInfo, connectionResult);
            }
            catch (OlapException ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                AddExceptionDetails(connectionResult, ex);
            }
        }

        private static void AddExceptionDetails(AnalysisServicesConnectionResult connectionResult, OlapException e)
        {
            // Description is empty when the exception has no inner exception.
            connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.ConnectionError, Tier.AnalysisServices)
            {
                    Status = Status.Fail,
                    Details = e.Message,
                    Description = e.InnerException?.GetText(ExceptionTextFormatting.Messages, "<br/>") ?? string.Empty
            });
        }
    }
}
