namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// A job node that belongs to one pipeline; the tree passes the id on so the client can link the job to it.
/// </summary>
public interface IPipelineJobViewModel
{
    Guid? PipelineId { get; }
}
