/*
 * Serves summaries of the solution model's Tableau workbooks as JSON, and defines the transfer
 * types used for workbooks and Tableau sites. Workbooks maps each workbook resource to its name
 * and at most one tag. TableauSitesAndConnectionResult can only be built through its Success and
 * Failure factories.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper.Solution;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.Read)]
    [TypeScriptService]
    [ResourceController]
    public class TableauSolutionsController : System.Web.Mvc.Controller
    {
        private readonly ISolutionModelResources solutionModelResources;

        public TableauSolutionsController(ISolutionModelResources solutionModelResources)
        {
            this.solutionModelResources = solutionModelResources;
        }

        /// <summary>
        /// Produces one summary per workbook, in the order the resources enumerate. If a workbook
        /// has no tags, Tags is null. For example, tags ["Sales", "Q1"] give Tags = "Sales".
        /// </summary>
        public JsonNetResult<IEnumerable<WorkbookSummary>> Workbooks()
        {
            var workbooks = new List<WorkbookSummary>();
            solutionModelResources.TableauWorkbooks.ForEach(
                w => workbooks.Add(new WorkbookSummary(w.Name.Value, w.Properties.TagList.FirstOrDefault())));

            return new JsonNetResult<IEnumerable<WorkbookSummary>>(workbooks);
        }
    }

    [UsedInTypeScript]
    public class WorkbookSummary
    {
        public WorkbookSummary(string name, string tags)
        {
            Name = name;
            Tags = tags;
        }

        public string Name { get; }
        /// <summary>
        /// Holds only the first tag from the workbook's tag list, not all of them.
        /// </summary>
        public string Tags { get; }
    }

    [UsedInTypeScript]
    public class TableauSitesAndConnectionResult
    {
        public IEnumerable<TableauSiteInfo> Sites { get; }
        public string ErrorMessage { get; }

        /// <summary>
        /// The constructor is private, so callers must pick Success or Failure. That keeps a site
        /// list and an error message from both carrying data in one result.
        /// </summary>
        private TableauSitesAndConnectionResult(IEnumerable<TableauSiteInfo> sites, string errorMessage)
        {
            Sites = sites;
            ErrorMessage = errorMessage;
        }

        public static TableauSitesAndConnectionResult Failure(string errorMessage)
        {
            // A failure always has an empty site sequence, never a null one, so consumers can
            // enumerate Sites without checking.
            return new TableauSitesAndConnectionResult(Enumerable.Empty<TableauSiteInfo>(), errorMessage);
        }

        public static TableauSitesAndConnectionResult Success(IEnumerable<TableauSiteInfo> sites)
        {
            // Success stores no error text.
            return new TableauSitesAndConnectionResult(sites, "");
        }
    }

    [UsedInTypeScript]
    public class TableauSiteInfo
    {
        public TableauSiteInfo(string userVisibleName, string siteNameForUrl)
        {
            UserVisibleName = userVisibleName;
            SiteNameForUrl = siteNameForUrl;
        }

        public string UserVisibleName { get; }
        public string SiteNameForUrl { get; }
    }
}
