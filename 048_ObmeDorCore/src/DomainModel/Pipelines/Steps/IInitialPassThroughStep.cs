namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// An initial step that passes the loader's columns on unchanged.
    /// </summary>
    public interface IInitialPassThroughStep : IInitialStep
    {
    }
}
