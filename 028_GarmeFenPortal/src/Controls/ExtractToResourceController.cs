/*
 * Parses the JSON arguments of a server command into an extract-to-resource command and passes it
 * to a template instance stack controller built on this controller's own state pocket key, so both
 * work on the same stored state.
 */
using GarmeFen.Presentation;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    public class ExtractToResourceController : Controller
    {
        public ExtractToResourceController(string statePocketKey)
            : base(statePocketKey)
        { }

        public ExtractToResourceController(string statePocketKey, bool allowInitialize)
            : base(statePocketKey, allowInitialize)
        { }

        public override void HandleServerCommand(string arguments)
        {
            var controller = new TemplateInstanceStackController(StatePocket.StatePocketKey);
            var parsed = arguments.LegacyParseJson<ExtractToResourceCommand>();
            controller.ExtractResource(parsed);
        }
    }
}
