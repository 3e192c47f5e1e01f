namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    /// <summary>
    /// Stored reference to a process script of the model (its domain id, resource id and name).
    /// </summary>
    public interface IMutableProcessScriptReferenceState : IDomainReferenceState
    {
    }
}
