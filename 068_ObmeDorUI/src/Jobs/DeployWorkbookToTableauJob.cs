/*
 * Publishes one Tableau workbook: it decodes the workbook blob as UTF-8 text, parses every
 * datasource resource it was given, and passes both to the workbook publisher. The publisher
 * returns a TableauWorkbookPublishResult that is either a success or a failure carrying
 * WorkbookUpdateError values. A failure is converted into DeployWorkbookError values stored in
 * WorkbookErrors, from which IsInError is derived and which view models read after the run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using OneOf;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Tableau;

namespace ObmeDor.UI.Jobs
{
    public class DeployWorkbookToTableauJob : AsyncJob, IDeployWorkbookToTableauJob
    {
        private readonly ResourceProperties _workbookResource;
        private readonly IReadOnlyList<ResourceProperties> _datasourceResources;
        private readonly IUserResourceService _resourceService;
        private readonly ITableauWorkbookPublisher _tableauWorkbookPublisher;

        public DeployWorkbookToTableauJob
        (
            ResourceProperties workbookResource,
            IReadOnlyList<ResourceProperties> datasourceResources,
            IUserResourceService resourceService,
            ITableauWorkbookPublisher tableauWorkbookPublisher
        )
        {
            _workbookResource = workbookResource;
            _datasourceResources = datasourceResources;
            _resourceService = resourceService;
            _tableauWorkbookPublisher = tableauWorkbookPublisher;
        }

        public override JobErrorBehavior ErrorBehavior { get; }

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // The publisher takes the workbook as a string, so the blob bytes are decoded as UTF-8
            // here.
            var workbook = Encoding.UTF8.GetString(_resourceService.GetForRead<Blob>(_workbookResource.Id).BinaryData);

            // ToList forces the lazy Select at this point, so every datasource blob is read and
            // parsed once per workbook job before publishing starts.
            var datasources = _datasourceResources
                .Select(resource => TableauDatasource.FromBytes(_resourceService.GetForRead<Blob>(resource.Id).BinaryData, resource.Name.Value))
                .Values()
                .ToList();

            TableauWorkbookPublishResult result = await _tableauWorkbookPublisher.Publish(_workbookResource.Name, workbook, datasources, cancellationToken).ConfigureAwait(false);
            // Success sets WorkbookErrors to none; a failure wraps its errors, each converted by
            // ToCoreType.
            WorkbookErrors = result.Match(
                success => Maybe.None<IEnumerable<DeployWorkbookError>>(),
                failure => failure.Errors.Select(ToCoreType).Maybe()
            );
        }

        /// <summary>
        /// Converts a publisher error to the domain error type and tags it with this job's workbook
        /// name; the cast on the first branch gives both lambdas the common DeployWorkbookError
        /// result type.
        /// </summary>
        private DeployWorkbookError ToCoreType(WorkbookUpdateError error)
        {
            return error.Match(
                location => (DeployWorkbookError)new DeployWorkbookError.DatasourceDoesNotHaveRepositoryLocation(_workbookResource.Name.Value),
                mapping => new DeployWorkbookError.CouldNotFindDatasourceMapping(_workbookResource.Name.Value)
            );
        }

        public Maybe<IEnumerable<DeployWorkbookError>> WorkbookErrors { get; private set; }
        protected override bool IsInError => WorkbookErrors.Any();
        public string WorkbookName => _workbookResource.Name.Value;
    }

    public abstract class TableauWorkbookPublishResult : OneOfBase<TableauWorkbookPublishResult.SuccessResult, TableauWorkbookPublishResult.FailureResult>
    {
        // OneOf 3 takes the case as a constructor value; as with OneOf 2, the case is the runtime type (see 048's DeployWorkbookError).
        protected TableauWorkbookPublishResult() : base(default(OneOf<SuccessResult, FailureResult>))
        {
        }

        /// <summary>
        /// Hides the base Match and dispatches on the object's own type; the throw arm is reached
        /// only by a direct subclass of this type other than the two case classes.
        /// </summary>
        public new TResult Match<TResult>(System.Func<SuccessResult, TResult> f0, System.Func<FailureResult, TResult> f1) =>
            this switch { SuccessResult v => f0(v), FailureResult v => f1(v), _ => throw new System.InvalidOperationException() };

        public static TableauWorkbookPublishResult Success()
        {
            return new SuccessResult();
        }

        public static TableauWorkbookPublishResult Failure(IEnumerable<WorkbookUpdateError> errors)
        {
            return new FailureResult(errors);
        }

        public class SuccessResult : TableauWorkbookPublishResult
        {
        }

        public class FailureResult : TableauWorkbookPublishResult
        {
            public FailureResult(IEnumerable<WorkbookUpdateError> errors)
            {
                Errors = errors;
            }

            public IEnumerable<WorkbookUpdateError> Errors { get; }
        }
    }
}
