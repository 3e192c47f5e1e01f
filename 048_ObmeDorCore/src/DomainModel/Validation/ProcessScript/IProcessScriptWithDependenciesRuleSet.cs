namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    /// <summary>
    /// The rules of a process script and of the pipelines it processes.
    /// </summary>
    public interface IProcessScriptWithDependenciesRuleSet : IRuleSet
    {
    }
}
