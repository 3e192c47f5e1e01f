namespace ObmeDor.Core.DomainModel.Validation.Step
{
    /// <summary>
    /// Name checkers for a pipeline's steps; the pipeline name checker factory takes it together
    /// with the transform one.
    /// </summary>
    public interface IStepNameCheckerFactory
    {
    }
}
