namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Turns a cube member resolution result into its view model (a visitor over the results).
    /// Written from its callers: CubeMemberResolutionResultViewModelBuilder implements it and
    /// ModelRoleCubeMemberResolutionController hands it to the results' Accept.
    /// </summary>
    public interface ICubeMemberResolutionResultViewModelBuilder : ICubeMemberResolutionResultVisitor<CubeMemberResolutionResultViewModel>
    {
    }
}
