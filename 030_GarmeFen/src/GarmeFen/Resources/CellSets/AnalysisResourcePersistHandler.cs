/*
 * Registers a single shared persist handler for Analysis resources, with all behaviour coming from
 * the cube-connection base handler.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.CellSets;

[SingleInstance(As = [typeof(IResourcePersistHandler<Analysis>)])]
public class AnalysisResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<Analysis>
{
    public AnalysisResourcePersistHandler() : base()
    {
    }
}
