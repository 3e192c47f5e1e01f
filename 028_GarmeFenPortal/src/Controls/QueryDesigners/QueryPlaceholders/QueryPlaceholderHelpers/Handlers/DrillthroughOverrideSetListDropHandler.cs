/*
 * Set list drop handler for drillthrough override sets. Before the base inserts a dropped
 * resource, it checks the resource against the override set rules.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal;
using GarmeFen.Presentation;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public class DrillthroughOverrideSetListDropHandler : QuerySetListDropHandler
    {
        public DrillthroughOverrideSetListDropHandler(QueryDropContext context)
            : base(context)
        {
        }

        protected override QueryModificationResult HandleResourceDrop()
        {
            // A rejected resource throws LocalizedException here, so base.HandleResourceDrop runs
            // only for resources that pass.
            DrillthroughOverrideSetTemplateFieldDropHandler.ValidateResourceDrop(GetDroppedResource(GetDroppedResourceId()), CubeDefinition);

            return base.HandleResourceDrop();
        }
    }
}
