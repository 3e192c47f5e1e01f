namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using Step;
    using Transform;

    /// <summary>
    /// ISP overload aggregating the INameChecker generating functions
    /// </summary>
    public interface IPipelineNameCheckerFactory : IStepNameCheckerFactory, ITransformNameCheckerFactory
    {
        /// <summary>
        /// Adds pipeline and relationship name checkers to the step and transform ones.
        /// </summary>
        INameChecker CreatePipelineNameChecker();

        INameChecker CreateRelationshipNameChecker();
    }
}
