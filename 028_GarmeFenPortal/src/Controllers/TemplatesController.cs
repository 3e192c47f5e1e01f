using System;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Templates;

namespace GarmeFen.Portal.Controllers {
    /// <summary>
    /// Serves all client templates as a single HTML document.
    /// </summary>
    public class TemplatesController : Controller {
        private readonly AllTemplates _templates; 

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplatesController"/> class.
        /// </summary>
        /// <param name="templates">The templates to serve.</param>
        public TemplatesController(AllTemplates templates) {
            if (templates == null)
                throw new ArgumentNullException(nameof(templates));
            _templates = templates;
        }

        /// <summary>
        /// The ver argument is not read in the body; it only keys the permanent cache, so a new
        /// value fetches fresh content.
        /// </summary>
        [HttpGet]
        [PelvazoRoute(AllowAnonymous = true, AllowPreStartup = true, LowLogLevel = true)]
        [CacheForever("ver")]
        public ContentResult All(string ver) {
            // Templates are joined in the order the collection yields them, separated by the
            // platform newline; an empty collection yields an empty document.
            var content = _templates.Select(t => t.Content).Join(Environment.NewLine);
            return Content(content, "text/html");
        }
    }
}
