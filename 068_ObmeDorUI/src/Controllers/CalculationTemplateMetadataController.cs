/*
 * Serves the list of calculation templates to TypeScript clients as JSON. The injected factory
 * turns each template from ICalculationTemplates into a metadata view model, using only the
 * template's Id and Model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.CalculationTemplates;
using ObmeDor.UI.Models.CalculationTemplates;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock]
    public class CalculationTemplateMetadataController : Controller
    {
        private readonly ICalculationTemplates calculationTemplates;
        private readonly CalculationTemplateMetadataViewModelFactory metadataViewModelFactory;

        public CalculationTemplateMetadataController(ICalculationTemplates calculationTemplates, CalculationTemplateMetadataViewModelFactory metadataViewModelFactory)
        {
            this.calculationTemplates = calculationTemplates;
            this.metadataViewModelFactory = metadataViewModelFactory;
        }

        public JsonNetResult<IEnumerable<CalculationTemplateMetadataViewModel>> All()
        {
            // Select is deferred, so the factory runs for a template only when the sequence is
            // enumerated.
            return JsonNetResult.CreateForTypeScript<IEnumerable<CalculationTemplateMetadataViewModel>>(calculationTemplates.All().Select(t => metadataViewModelFactory.Create(t.Id, t.Model)));
        }
    }
}
