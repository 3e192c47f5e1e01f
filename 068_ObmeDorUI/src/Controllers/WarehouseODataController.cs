/*
 * Answers OData GET requests against a published model's warehouse. Get reads the OData path, the
 * mapped model and the published model from the request and validates the query options. It turns
 * them into an ODataQuery and runs it through MsSqlODataQueryRunner under a retry policy, with
 * pipeline access checked for the current user. When a full page comes back, a next link is built;
 * on the first page it carries the result's snapshot id as qid, so later pages pass it back as
 * snapshotId. After the query, the snapshot table cleaner is given a chance to run and the
 * returned row range is logged.
 */
using System.Data.Common;
using System.Threading.Tasks;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;
using Serilog.Context;
using ObmeDor.UI.OData;
using ObmeDor.UI.OData.MsSql;
using ObmeDor.UI.OData.Security;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Web.Core.OData;
using ILogger = Serilog.ILogger;
using MappedEdmModel = ObmeDor.UI.OData.MappedEdmModel;

namespace ObmeDor.UI.Controllers
{
    public class WarehouseODataController : ODataController
    {
        private readonly IModelWarehouseConnectionProvider connectionProvider;
        private readonly IUserProvider userProvider;
        private readonly MsSqlODataQueryRunner sql;
        private readonly ODataPageSize pageSize;
        private readonly IODataPipelineAccessFactory pipelineAccessFactory;
        private readonly ILogger logger;
        private readonly ISnapshotTableCleanerRunner snapshotTableCleanerRunner;

        public WarehouseODataController(IModelWarehouseConnectionProvider connectionProvider, IUserProvider userProvider, MsSqlODataQueryRunner sql, ODataPageSize pageSize, IODataPipelineAccessFactory pipelineAccessFactory, ILogger logger, ISnapshotTableCleanerRunner snapshotTableCleanerRunner)
        {
            this.connectionProvider = connectionProvider;
            this.userProvider = userProvider;
            this.sql = sql;
            this.pageSize = pageSize;
            this.pipelineAccessFactory = pipelineAccessFactory;
            this.logger = logger;
            this.snapshotTableCleanerRunner = snapshotTableCleanerRunner;
        }

        public async Task<EdmEntityObjectCollection> Get(string? qid = null)
        {
            // Unauthenticated requests fail here, before any query work, because the user id
            // scopes both the connection and the access checks.
            var user = userProvider.User ?? throw new System.Exception("Must be authenticated to use OData");

            var properties = Request.ODataProperties();
            var mappedModel = Request.GetRequestContainer().GetRequiredService<MappedEdmModel>();
            // The cast needs the "ODataPublishedModel" request property to hold a
            // PublishedModelResource.
            var publishedModelResource = (PublishedModelResource) Request.Properties["ODataPublishedModel"];
            // Both pushed properties tag every log entry written while Get runs, including those
            // from the retried query, until the method returns.
            using var _ = LogContext.PushProperty("ModelResourceId", publishedModelResource.ParentId);
            using var __ = LogContext.PushProperty("PublishedModelName", publishedModelResource.Name.DefaultCultureValue);

            // 1- create a variable with the ODataPath to retrieve the collection
            ODataPath path = properties.Path;
            // 2- retrieve the IEdmCollectionType from the path
            IEdmCollectionType edmCollectionType = (IEdmCollectionType) path.EdmType;
            // The query context uses the entity type behind the path's collection, so $filter,
            // $orderby and $select are parsed against that type.
            var qeury = new ODataQueryContext(mappedModel.Model,  ODataHelper.GetEntityType(edmCollectionType),path);
            var queryOptions = new ODataQueryOptions(qeury, Request);

            // Validation uses default settings, so options that break those limits throw before
            // any SQL runs.
            queryOptions.Validate(new ODataValidationSettings());
            
            // Copying the parsed $select/$expand clause into the request's OData properties lets
            // the response be shaped to the selected fields.
            if (queryOptions.SelectExpand != null)
            {
                properties.SelectExpandClause = queryOptions.SelectExpand.SelectExpandClause;
            }
            // Options that were not given stay null. IncludeCount is false unless the request set
            // $count to true.
            var odataQuery = new ODataQuery
            {
                Select = queryOptions.SelectExpand?.SelectExpandClause,
                Filter = queryOptions.Filter?.FilterClause,
                OrderBy = queryOptions.OrderBy?.OrderByClause,
                Skip = queryOptions.Skip?.Value,
                Top = queryOptions.Top?.Value,
                IncludeCount = queryOptions.Count?.Value ?? false
            };
            // CancellationToken.None is passed, so the query is not cancelled if the client goes
            // away.
            var result = await RunQueryWithRetry(publishedModelResource, mappedModel, edmCollectionType, odataQuery, UserId.FromUser(user), qid, System.Threading.CancellationToken.None)
                .ConfigureAwait(false);
            if (odataQuery.IncludeCount)
                properties.TotalCount = result.TotalCount;
            // A page filled exactly to pageSize implies there may be more rows. No link is made
            // when $top itself equals pageSize. Example: with pageSize 1000, a $top of 1000
            // returning 1000 rows gets no link, while no $top and 1000 rows does.
            if (result.Collection.Count == pageSize && odataQuery.Top != pageSize)
            {
                // Without a qid, the snapshot id from this result is appended as qid. Once qid is
                // in the URL, the standard next link carries it forward.
                properties.NextLink = qid.IsNullOrEmpty()
                    ? new System.Uri(Request.GetNextPageLink(pageSize)?.ToString() + "&qid=" + result.SnapshotId)
                    : Request.GetNextPageLink(pageSize);
            }
            // This runs after every successful query, and RunIfNecessary decides whether any
            // cleanup actually happens.
            snapshotTableCleanerRunner.RunIfNecessary();
            // Positions are one-based: a skip of 20 with 10 rows logs rows 21 to 30.
            logger.Information("Returning rows {StartPosition} to {EndPosition} of {TotalCount} for OData query", (odataQuery.Skip ?? 0) + 1, (odataQuery.Skip ?? 0) + result.Collection.Count, result.TotalCount);
            return result.Collection;
        }

        private System.Threading.Tasks.Task<ODataQueryResult> RunQueryWithRetry(PublishedModelResource publishedModelResource, MappedEdmModel mappedModel, IEdmCollectionType collectionType, ODataQuery query, UserId user, string? snapshotId, System.Threading.CancellationToken cancellationToken)
        {
            // Each attempt calls RunQuery afresh, so a retry gets a new loaned connection and a
            // new access object.
            return ODataRetrying.AsyncPolicy.ExecuteAsync(() => RunQuery(publishedModelResource, mappedModel, collectionType, query, user, snapshotId, cancellationToken));
        }

        private async System.Threading.Tasks.Task<ODataQueryResult> RunQuery(PublishedModelResource publishedModelResource, MappedEdmModel mappedModel, IEdmCollectionType collectionType, ODataQuery query, UserId user, string? snapshotId, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                using ILoaned<DbConnection> connection = connectionProvider.GetWarehouseConnection(publishedModelResource, user);
                var lookupAccess = pipelineAccessFactory.Create(publishedModelResource, cancellationToken);
                // The predicate lets the runner ask, pipeline by pipeline, whether this user may
                // read its data.
                return await sql.Query(connection.Value, mappedModel.Mapping, collectionType, query, pageSize, pipeline => lookupAccess.HasAccess(user, pipeline), user, snapshotId)
                    .ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                // The failure is logged and then rethrown unchanged, so the retry policy still
                // sees the original exception.
                logger.Information(e, "Failed while attempting to run OData query", publishedModelResource.Name.DefaultCultureValue);
                throw;
            }
        }
    }
}
