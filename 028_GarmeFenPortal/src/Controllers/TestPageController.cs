/*
 * Serves a test page view and HTML templates read from embedded text resources.
 */
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Templates;

namespace GarmeFen.Portal.Controllers
{
    public class TestPageController : Controller
    {
        private readonly IEmbeddedTextReader _textReader;

        public TestPageController(IEmbeddedTextReader textReader)
        {
            _textReader = textReader;
        }

        public ViewResult Index()
        {
            return View();
        }

        public ContentResult Template(string resourceName)
        {
            var assemblies = new[] { GetType().Assembly, typeof(ITemplate).Assembly };
            // This controller's assembly is tried before the one holding ITemplate, so its
            // resource wins when both have the name. With no match, the null-forgiving ! only
            // silences the compiler and the content is null.
            string template = assemblies.Select(a => _textReader.GetText(a, resourceName)).NotNullOrEmpty().FirstOrDefault()!;
            return Content(template, "text/html");
        }
    }
}
