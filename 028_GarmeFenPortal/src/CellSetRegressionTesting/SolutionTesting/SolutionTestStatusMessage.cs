/*
 * Declares an empty event type that implements IClientEvent. It carries no data, so only its type
 * identifies it.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.CellSetRegressionTesting.Failures;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting
{
    public class SolutionTestStatusMessage : IClientEvent
    {
    }
}
