/*
 * Failure context that passes the pipeline name to its base record and adds the value that was
 * duplicated.
 */
namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public record DuplicateKeysFailureContext(
   string PipelineName,
   string DuplicateValue) : PipelineNameFailureContext(PipelineName);
