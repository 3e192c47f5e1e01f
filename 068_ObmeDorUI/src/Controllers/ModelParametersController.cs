/*
 * Offers one read-locked JSON endpoint that lists a summary of each parameter of the injected
 * read-only model.
 */
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Models;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class ModelParametersController : Controller
    {
        public ModelParametersController(IReadOnlyModel model)
        {
            this.model = model;
        }

        public JsonNetResult<System.Collections.Generic.IEnumerable<ParameterSummaryViewModel>> AllParameters()
        {
            // Produces one summary per parameter, in the order model.Parameters yields them; a
            // model with no parameters gives an empty sequence.
            return JsonNetResult.Create(model.Parameters.Select(p => new ParameterSummaryViewModel(p)));
        }

        private readonly IReadOnlyModel model;
    }
}
