/*
 * Lets a client pick two resource sets, From and To, and build a summary or comparison of them.
 * Each side lives in the injected ResourceSummaryViewState. A side can be set from a saved
 * resource id or an uploaded export file, cleared to an empty summary, or swapped with the other
 * side. GenerateSummary hands the whole view state to the summary model builder. The three
 * Create…ViewState actions derive sub view states from it and return their keys. Actions read
 * whatever earlier requests stored, so the order of calls across requests decides what is
 * summarized.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using System.Xml;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.CellSets;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using IResourceSummaryReference = Pelvazo.Web.Core.Models.Summaries.IResourceSummaryReference;
using DisconnectedResourceSetSummary = Pelvazo.Web.Core.Models.Summaries.DisconnectedResourceSetSummary;
using EmptyResourceSummary = Pelvazo.Web.Core.Models.Summaries.EmptyResourceSummary;
using PersistedResourceSummary = Pelvazo.Web.Core.Models.Summaries.PersistedResourceSummary;
using IResourceSummaryModel = Pelvazo.Web.Core.Models.Summaries.IResourceSummaryModel;

namespace GarmeFen.Portal.Controllers
{
    [ViewStateController, TypeScriptService]
    public class ResourceSummaryController : Controller
    {
        readonly ResourceSummaryViewState viewState;
        readonly IResourceSummaryModelBuilder summaryModelBuilder;
        readonly IResourceSummarySubViewStateFactory subViewStateFactory;
        readonly IDisconnectedResourceSetFactory disconnectedResourceSetFactory;
        readonly IContentUrlResolver contentUrlResolver;
        
        public ResourceSummaryController(
            ResourceSummaryViewState viewState,
            IResourceSummaryModelBuilder summaryModelBuilder,
            IResourceSummarySubViewStateFactory subViewStateFactory,
            IDisconnectedResourceSetFactory disconnectedResourceSetFactory,
            IContentUrlResolver contentUrlResolver)
        {
            this.viewState = viewState;
            this.summaryModelBuilder = summaryModelBuilder;
            this.subViewStateFactory = subViewStateFactory;
            this.disconnectedResourceSetFactory = disconnectedResourceSetFactory;
            this.contentUrlResolver = contentUrlResolver;
        }
        
        public void SetFromResource(Guid resourceId) => viewState.From = new PersistedResourceSummary(resourceId);

        public void SetToResource(Guid resourceId) => viewState.To = new PersistedResourceSummary(resourceId);

        /// <summary>
        /// Returns true when the file became the From side and false when it could not be read as
        /// an export package. Any other exception propagates.
        /// </summary>
        public JsonNetResult<bool> UploadFromResource(HttpPostedFileBase file)
        {
            var resourceFile = new HttpFile(file);
            try
            {
                // The assignment happens only after the set is built, so a failed parse leaves the
                // previous From side in place.
                viewState.From = CreateResourceSetFromFile(resourceFile);
                return JsonNetResult.Create(true);
            }
            catch (Exception ex) when(IsInvalidFileException(ex))
            {
                // Only the exception types accepted by IsInvalidFileException reach here, and the
                // failure is reported as false rather than as an error status.
                return JsonNetResult.Create(false);
            }
        }

        public JsonNetResult<bool> UploadToResource(HttpPostedFileBase file)
        {
            var resourceFile = new HttpFile(file);
            try
            {
                // Follows the same flow as the From upload but writes the To side, so a failed
                // parse keeps the old To value.
                viewState.To = CreateResourceSetFromFile(resourceFile);
                return JsonNetResult.Create(true);
            }
            catch (Exception ex) when(IsInvalidFileException(ex))
            {
                return JsonNetResult.Create(false);
            }
        }

        public void ClearFromResource() => viewState.From = new EmptyResourceSummary();
        
        public void ClearToResource() => viewState.To = new EmptyResourceSummary();

        public void Swap()
        {
            // Swaps through a temporary so neither side is lost; for example, From A with To B
            // becomes From B with To A.
            var from = viewState.From;
            viewState.From = viewState.To;
            viewState.To = from;
        }

        /// <summary>
        /// No cancellation token is passed, so the build cannot be cancelled through its token once
        /// it starts.
        /// </summary>
        public async Task<JsonNetResult<IResourceSummaryModel>> GenerateSummary() => CreateResult(await summaryModelBuilder.Build(viewState, System.Threading.CancellationToken.None));

        /// <summary>
        /// The cast turns the returned view state key into the string the client uses to open the
        /// sub view.
        /// </summary>
        public string CreateFromSummaryViewState(Guid id) => (string) subViewStateFactory.CreateFromSummary(viewState, id).ViewStateKey;

        public string CreateToSummaryViewState(Guid id) => (string) subViewStateFactory.CreateToSummary(viewState, id).ViewStateKey;

        public string CreateComparisonViewState(Guid from, Guid to) => (string) subViewStateFactory.CreateComparison(viewState, from, to).ViewStateKey;

        static JsonNetResult<IResourceSummaryModel> CreateResult(IResourceSummaryModel model)
        {
            var settings = JsonSettings.Client;
            // TypeNameHandling.None keeps $type metadata out of the JSON sent for the summary
            // model.
            settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;

            return new JsonNetResult<IResourceSummaryModel>(
                model,
                Newtonsoft.Json.JsonSerializer.Create(settings)
            );
        }

        Pelvazo.Web.Core.Models.Summaries.IResourceSummaryReference CreateResourceSetFromFile(IFile file)
        {
            var set = disconnectedResourceSetFactory.Create(file.Data);
            // Every supporting resource in the uploaded set is reparented to the set's supporting
            // folder resource.
            set.SupportingResources.ForEach(r => r.Parent = set.SupportingFolder.Resource);

            // The summary is labelled with the uploaded file name and the export-package text and
            // shown with the export icon.
            return new DisconnectedResourceSetSummary(file.FileName, ResourceSummaryText.Label_ExportPackage, set, ExportIconUrl);
        }

        /// <summary>
        /// Only these three exception types count as a bad upload, and any other failure is left to
        /// propagate.
        /// </summary>
        static bool IsInvalidFileException(Exception ex) =>
            ex is IncompatibleResourceException ||
            ex is XmlException || 
            ex is InvalidOperationException;

        string ExportIconUrl => contentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Export_svg);
    }
}
