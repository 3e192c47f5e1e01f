/*
 * Registers the persist handler for DrillThroughCellSet as a single shared instance. All save
 * behaviour comes from the cube-connection base handler.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<DrillThroughCellSet>) })]
    public class DrillThroughCellSetResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<
                                                     DrillThroughCellSet>
    {
        public DrillThroughCellSetResourcePersistHandler()
        {
        }
    }
}
