/*
 * Placeholder for a refresh pass of dependent pipeline schemas. Its Id is its type name plus the
 * pass number, so placeholders for different passes stay distinct.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels;

public class RefreshDependentPipelinesSchemasPlaceholderJobViewModel : PlaceholderJobViewModel
{
    private readonly int passNumber;

    public RefreshDependentPipelinesSchemasPlaceholderJobViewModel(IJob dependency, int passNumber) : base(dependency)
    {
        this.passNumber = passNumber;
    }

    public override Enum Code => CoreJobCode.RefreshDependentPipelinesSchemas;
    public override string Id => GetType().ToString() + passNumber;
}
