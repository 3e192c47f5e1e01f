/*
 * Produces string summaries of what else would be affected before pipelines or data sources are
 * deleted, and deletes nothing itself. Both actions wrap the raw Guids in DomainObjectId, ask the
 * matching dependents provider, and pass the result to one shared summarizer, so the two summaries
 * share a text format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper.Dependencies;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.Read)]
    [ResourceController]
    public class DeleteConfirmationController : Controller
    {
        private readonly IDataSourceDependentsForDeletionProvider dataSourceDependentsForDeletionProvider;
        private readonly IPipelineDependentsForDeletionProvider pipelineDependentsForDeletionProvider;
        private readonly IDependentsSummaryProvider dependentsSummaryProvider;

        public DeleteConfirmationController(IDataSourceDependentsForDeletionProvider dataSourceDependentsForDeletionProvider,
            IPipelineDependentsForDeletionProvider pipelineDependentsForDeletionProvider,
            IDependentsSummaryProvider dependentsSummaryProvider)
        {
            this.dataSourceDependentsForDeletionProvider = dataSourceDependentsForDeletionProvider;
            this.pipelineDependentsForDeletionProvider = pipelineDependentsForDeletionProvider;
            this.dependentsSummaryProvider = dependentsSummaryProvider;
        }

        public JsonNetResult<IEnumerable<string>> DeletePipelinesSummary(IEnumerable<Guid> pipelineIds)
        {
            // The ids are passed as a lazy sequence, so the conversion to DomainObjectId runs when
            // the provider enumerates them.
            var dependents = pipelineDependentsForDeletionProvider.GetDependentsForDeletion(
                pipelineIds.Select(id => new DomainObjectId(id)));
            return JsonNetResult.Create(dependentsSummaryProvider.SummarizeDependents(dependents));
        }

        public JsonNetResult<IEnumerable<string>> DeleteDataSourcesSummary(IEnumerable<Guid> dataSourceIds)
        {
            // Here the ids are materialized with ToList before they are handed over, unlike in the
            // pipeline case.
            var dependents = dataSourceDependentsForDeletionProvider.GetDependentsForDeletion(dataSourceIds
                .Select(id => new DomainObjectId(id))
                .ToList());
            return JsonNetResult.Create(dependentsSummaryProvider.SummarizeDependents(dependents));
        }
    }
}
