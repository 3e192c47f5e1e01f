using Newtonsoft.Json;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    /// <summary>
    /// Provides context for <see cref="DuplicateSourceKeysFailureReason"/>.
    /// </summary>
    public sealed record DuplicateSourceKeysFailureContext(string PipelineName, string DuplicateValue) : PipelineNameFailureContext(PipelineName);
}
