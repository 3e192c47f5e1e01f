/*
 * Offers one read-locked JSON endpoint that returns the relationship summaries built by the
 * injected factory, with no filtering or shaping in the controller.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    public class RelationshipsController : Controller
    {
        public RelationshipsController(IRelationshipsViewModelFactory relationshipsViewModelFactory)
        {
            this.relationshipsViewModelFactory = relationshipsViewModelFactory;
        }

        public JsonNetResult<IEnumerable<IRelationshipSummaryViewModel>> Relationships()
        {
            return JsonNetResult.Create(relationshipsViewModelFactory.CreateRelationshipViewModels());
        }

        private readonly IRelationshipsViewModelFactory relationshipsViewModelFactory;
    }
}
