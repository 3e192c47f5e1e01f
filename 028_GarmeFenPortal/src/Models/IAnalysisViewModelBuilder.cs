/*
 * Fetch returns an AnalysisViewModel in one call.
 */
namespace GarmeFen.Portal.Models;

public interface IAnalysisViewModelBuilder
{
    AnalysisViewModel Fetch();
}
