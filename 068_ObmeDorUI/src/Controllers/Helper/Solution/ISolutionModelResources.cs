/*
 * Groups one solution's model-side resources: its key, the model resource, pipelines, data sources
 * including the primary one, process scripts, roles, query part containers, Tableau workbooks and
 * all model sub-resources.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionModelResources
    {
        string SolutionKey { get; }
        IReadOnlyList<PipelineResource> PipelineResources { get; }
        IReadOnlyList<DataSourceResource> DataSourceResources { get; }
        IReadOnlyList<ProcessScriptResource> ProcessScriptResources { get; }
        /// <summary>
        /// This is a method, not a property, and it returns Maybe, so the primary data source may
        /// have no stored file blob.
        /// </summary>
        Maybe<Blob> PrimaryDataSourceStoredFileBlob();
        DataSourceResource PrimaryDataSource { get; }
        ModelResource ModelResource { get; }
        IReadOnlyList<Resource> AllModelSubResources { get; }
        IReadOnlyList<ModelRoleResource> RoleResources { get; }
        IReadOnlyList<QueryPartContainerResource> QueryPartContainerResources { get; }
        IReadOnlyList<TableauWorkbookBlob> TableauWorkbooks { get; }
    }
}
