/*
 * Builds a dimension tree for a cube definition on a connection, within a copilot context.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot
{
    public interface IDimensionTreeBuilder
    {
        DimensionTree Build(CopilotContext context, ICubeConnectionInfo connection, ICubeDefinition cubeDef);
    }
}
