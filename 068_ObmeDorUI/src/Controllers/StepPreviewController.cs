/*
 * Serves step previews of the injected pipeline in two modes: one driven by lookups and one driven
 * by a SQL statement. Interactive previews come back as JSON, capped by the request's row limit. A
 * download takes two requests. A Prepare call stores the request in the shared cache under a new
 * Guid for one minute and returns the Guid. A GET with that Guid then reads the entry once,
 * removes it and builds an unlimited preview file. The classes after the controller are the
 * request bodies these actions bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Caching;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational.Query;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Preview;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Read)]
[ResourceController]
[TypeScriptService]
public class StepPreviewController(
    IStepPreviewGenerator stepPreviewGenerator,
    IStepPreviewer stepPreviewer,
    IPreviewFileGenerator previewFileGenerator,
    IPipeline pipeline,
    IDownloadNotifier downloadNotifier,
    ICacheProvider cache,
    IStepSqlPreviewer stepSqlPreviewer,
    IPipelineProvider pipelineProvider,
    LookupSettingsBuilder lookupSettingsBuilder)
    : Controller
{
    /// <summary>
    /// Copies the lookups into a list and passes the row limit, the processed-data flag and the
    /// request's cancellation token straight to the generator.
    /// </summary>
    public Task<JsonNetResult<IPreviewResultViewModel>> Preview(StepPreviewRequest preview,
        CancellationToken cancellationToken)
    {
        return JsonNetResult.Create(
            stepPreviewGenerator.Preview(pipeline, preview.StepId, preview.Lookups.ToList(), preview.RowLimit,
                preview.UseProcessedDataIfAvailable, cancellationToken));
    }

    public Guid PrepareDownloadPreview(StepDownloadPreviewRequest preview)
    {
        try
        {
            var requestId = Guid.NewGuid();
            // ToList copies columns and lookups, so the cached record holds fixed lists instead of
            // the request's enumerables.
            var request = new PreparedDownloadPreview(preview.StepId, preview.Columns.ToList(),
                preview.Lookups.ToList());
            // The expiry is absolute, so an entry inserted at time t is gone at t+60s even if it
            // was never read.
            cache.Shared.Insert(CacheKey(requestId), request, CacheDependencies.Manual, CacheExpireType.Absolute,
                TimeSpan.FromMinutes(1));
            return requestId;
        }
        catch (Exception e)
        {
            // Reports the failure to the notifier, then rethrows, so the caller still sees the
            // original exception.
            downloadNotifier.Failed(e);
            throw;
        }
    }

    [HttpGet]
    public async Task<ActionResult> DownloadPreview(Guid requestId, CancellationToken cancellationToken)
    {
        return await downloadNotifier.NotifyAfter<ActionResult>(async () =>
        {
            var cacheKey = CacheKey(requestId);
            // A missing or expired key yields 400 Bad Request, and so does a key made by
            // PrepareDownloadPreviewSql, because that entry has a different type.
            if (cache.Shared[cacheKey] is not PreparedDownloadPreview request)
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);

            // Removing the entry before the file is built makes each id single-use: a second GET
            // with the same id gets 400.
            cache.Shared.Remove(cacheKey);
            return await GetPreviewFile(request.StepId, request.Columns, request.ExtraLookups, cancellationToken);
        });
    }

    public Task<JsonNetResult<IPreviewResultViewModel>> PreviewSql(StepPreviewSql previewSql,
        CancellationToken cancellationToken)
    {
        // Each pipeline reference in the statement is resolved by id through the pipeline
        // provider.
        var tokenizedSqlStatement = new SqlStatement(previewSql.PreviewStatement.Expression,
            previewSql.PreviewStatement.Pipelines.Select(LookupPipeline));

        return JsonNetResult.Create(stepPreviewGenerator.PreviewSql(
            pipeline,
            previewSql.StepId,
            tokenizedSqlStatement,
            previewSql.RowLimit,
            cancellationToken));
    }

    public Guid PrepareDownloadPreviewSql(StepDownloadPreviewSql previewSql)
    {
        try
        {
            var requestId = Guid.NewGuid();
            // Caches the bound request object itself, where PrepareDownloadPreview builds a
            // record, and uses the same one-minute absolute expiry.
            cache.Shared.Insert(CacheKey(requestId), previewSql, CacheDependencies.Manual, CacheExpireType.Absolute,
                TimeSpan.FromMinutes(1));
            return requestId;
        }
        catch (Exception e)
        {
            downloadNotifier.Failed(e);
            throw;
        }
    }

    [HttpGet]
    public async Task<ActionResult> DownloadPreviewSql(Guid requestId, CancellationToken cancellationToken)
    {
        return await downloadNotifier.NotifyAfter<ActionResult>(async () =>
        {
            var cacheKey = CacheKey(requestId);
            // Uses the same one-shot read-and-remove pattern as DownloadPreview; entries stored by
            // the non-SQL prepare fail this type test.
            if (cache.Shared[cacheKey] is not StepDownloadPreviewSql request)
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);

            cache.Shared.Remove(cacheKey);
            // Pipeline references are resolved at download time, not when the request was
            // prepared.
            var tokenizedSqlStatement = new SqlStatement(request.PreviewStatement.Expression,
                request.PreviewStatement.Pipelines.Select(LookupPipeline));

            return await GetPreviewSqlFile(request.StepId, tokenizedSqlStatement, cancellationToken);
        });
    }

    private Task<ActionResult> GetPreviewFile(Guid stepId, IReadOnlyList<string> columns,
        IReadOnlyList<LookupInfo> lookups, CancellationToken cancellationToken)
    {
        // prepare settings
        var lookupSettings = lookups.Select(s => lookupSettingsBuilder.CreateLookupSettings(pipeline, s)).ToArray();

        // Downloads ignore any row limit: the preview is unlimited, always prefers processed data,
        // and is handed to the file generator together with the pipeline's display name.
        return previewFileGenerator.GeneratePreviewFile(stepPreviewer.Preview(
            pipeline, stepId,
            columns, lookupSettings,
            SourcePreviewSize.Unlimited,
            useProcessedDataIfAvailable: true,
            cancellationToken
        ), pipeline.Name.Display.Value);
    }

    private Task<ActionResult> GetPreviewSqlFile(
        Guid stepId,
        ITokenizedSqlStatement sqlExpression,
        CancellationToken cancellationToken)
    {
        // The SQL previewer yields tuples, and only the first element of each one goes into the
        // file.
        var result = stepSqlPreviewer
            .Preview(pipeline, stepId, sqlExpression, SourcePreviewSize.Unlimited, true, cancellationToken)
            .Select(t => t.Item1);

        return previewFileGenerator.GeneratePreviewFile(result, pipeline.Name.Display.Value);
    }

    private IPipelineReference LookupPipeline(PipelineReferenceViewModel pipelineReference)
    {
        return pipelineProvider.FindPipelineById(new DomainObjectId(pipelineReference.Id));
    }

    /// <summary>
    /// The key is just the Guid's default string form, for example
    /// 0f8fad5b-d9cb-469f-a165-70867728950e, so both prepare methods share one key space.
    /// </summary>
    private static string CacheKey(Guid requestId)
    {
        return requestId.ToString();
    }

    /// <summary>
    /// Snapshot of a non-SQL download request, held in the cache between prepare and download.
    /// </summary>
    private record PreparedDownloadPreview(
        Guid StepId,
        IReadOnlyList<string> Columns,
        IReadOnlyList<LookupInfo> ExtraLookups);
}

/// <summary>
/// Body for PreviewSql; its RowLimit caps only this interactive preview.
/// </summary>
[UsedInTypeScript]
public class StepPreviewSql
{
    public required Guid StepId { get; set; }
    public required SqlPreviewStatement PreviewStatement { get; set; }
    public required int RowLimit { get; set; }
}

/// <summary>
/// Cached as it is by PrepareDownloadPreviewSql and type-tested on download.
/// </summary>
[UsedInTypeScript]
public class StepDownloadPreviewSql
{
    public required Guid StepId { get; set; }
    public required SqlPreviewStatement PreviewStatement { get; set; }
}

[UsedInTypeScript]
public class SqlPreviewStatement
{
    public required string Expression { get; set; }
    public required IEnumerable<PipelineReferenceViewModel> Pipelines { get; set; }
}

[UsedInTypeScript]
public class StepPreviewRequest
{
    public required Guid StepId { get; set; }
    public required IEnumerable<LookupInfo> Lookups { get; set; }
    public required int RowLimit { get; set; }
    /// <summary>
    /// Used only by interactive previews; file downloads always pass true.
    /// </summary>
    public required bool UseProcessedDataIfAvailable { get; set; }
}

[UsedInTypeScript]
public class StepDownloadPreviewRequest
{
    public required Guid StepId { get; set; }
    public required IEnumerable<string> Columns { get; set; }
    public required IEnumerable<LookupInfo> Lookups { get; set; }
}
