namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// Which modules of a solution to deploy: <see cref="SpecifiedModules"/> or <see cref="AllModules"/>
/// (see <see cref="ModulesToDeployExtenions.Match{T}"/>).
/// </summary>
public interface IModulesToDeploy
{
}
