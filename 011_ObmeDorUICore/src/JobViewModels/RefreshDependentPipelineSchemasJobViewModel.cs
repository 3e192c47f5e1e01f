/*
 * View model node for one pipeline's schema refresh group. Its state comes from an
 * AggregateJobStateProvider over the group, and its messages come from the messages provider
 * applied to the group's input-schema refresh job. The Id joins the parent's Id with the
 * pipeline's Id, so the same pipeline under parents with different ids gets different node ids.
 * That Id also prefixes every message id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore.JobViewModels;

public class RefreshDependentPipelineSchemasJobViewModel : JobGroupViewModel, IPipelineJobViewModel
{
    private readonly RefreshDependentPipelineSchemasJobGroup refreshDependentPipelineSchemasJobGroup;
	private readonly string parentId;
    private readonly IValidatingRefreshPipelineInputSchemaMessagesProvider refreshMessagesProvider;

    public RefreshDependentPipelineSchemasJobViewModel(RefreshDependentPipelineSchemasJobGroup refreshDependentPipelineSchemasJobGroup,
        Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter, string parentId,
        IValidatingRefreshPipelineInputSchemaMessagesProvider refreshMessagesProvider)
        : base(new AggregateJobStateProvider(refreshDependentPipelineSchemasJobGroup), timeFormatter)
    {
        this.refreshDependentPipelineSchemasJobGroup = refreshDependentPipelineSchemasJobGroup;
        this.parentId = parentId;
        this.refreshMessagesProvider = refreshMessagesProvider;
    }

    public override Enum Code => CoreJobCode.RefreshDependentPipelineSchemas;

    /// <summary>
    /// PipelineId is a nullable Guid, so a null pipeline Id adds nothing to the concatenation and
    /// leaves only the parent Id.
    /// </summary>
    public override string Id => parentId + refreshDependentPipelineSchemasJobGroup.Pipeline.Id;

    public Guid? PipelineId => refreshDependentPipelineSchemasJobGroup.Pipeline.Id;

    /// <summary>
    /// The caption's single argument is the pipeline's display name in the default culture.
    /// </summary>
    public override IStringFormatArguments CaptionArguments => new StringFormatArguments(refreshDependentPipelineSchemasJobGroup.Pipeline.Name.Display.DefaultCultureValue);

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // A group without an input-schema refresh job yields no messages, and the provider is
            // not called.
            if (refreshDependentPipelineSchemasJobGroup.RefreshInputSchemaJob == null)
            {
                return Enumerable.Empty<IJobMessageViewModelTreeNode>();
            }
            
            return refreshMessagesProvider.GetMessages(Id, refreshDependentPipelineSchemasJobGroup.RefreshInputSchemaJob);
        }
    }
}
