/*
 * Refreshes a pipeline's input schema asynchronously. Execute asks the factory for a validating
 * refresh job for the pipeline and runs it with the injected logger, wrapped in the validation
 * runner's async variant. The returned task finishes when that run finishes. The job receives
 * CancellationToken.None, so callers cannot cancel it through this command, which has no Revert.
 */
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

public class RefreshSourceSchemaCommand : IAsyncCommand
{
    private readonly IValidationRunner _validationRunner;

    private readonly IPipeline _pipeline;

    private readonly IValidatingRefreshPipelineInputSchemaJobFactory _validatingRefreshPipelineInputSchemaJobFactory;

    private readonly ILogger _logger;

    public RefreshSourceSchemaCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline,
        IValidatingRefreshPipelineInputSchemaJobFactory validatingRefreshPipelineInputSchemaJobFactory,
        ILogger logger)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
        _validatingRefreshPipelineInputSchemaJobFactory = validatingRefreshPipelineInputSchemaJobFactory;
        _logger = logger;
    }

    public Task Execute()
    {
        return _validationRunner.RunAndValidateAsync(() =>
            _validatingRefreshPipelineInputSchemaJobFactory.CreateForRefreshInputSchema(_pipeline).RunAsync(_logger, CancellationToken.None));
    }
}
