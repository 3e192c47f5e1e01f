/*
 * Gives a cube a starting perspective. If the cube has a connection but no perspectives, it
 * creates one with a fresh Guid id, sets its caption to the cube definition's caption, and adds
 * it; otherwise it does nothing, so repeated calls add at most one.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
    [SingleInstance(As = new[] { typeof(IPerspectivePopulator) })]
    public class PerspectivePopulator : IPerspectivePopulator
    {
        private IPerspectiveFactory _perspectiveFactory;

        public PerspectivePopulator(IPerspectiveFactory perspectiveFactory)
        {
            _perspectiveFactory = perspectiveFactory;
        }

        public void EnsurePerspectivesPopulated(IConfiguredCube cube)
        {
            // A cube without a connection stays empty, because no definition can be read to supply
            // the caption.
            if (cube.Perspectives.None() && cube.Connection != null)
            {
                var cubeDefinition = CubeDefinitionFactory.GetCubeDef(cube.Connection);
                var perspective = _perspectiveFactory.Create(System.Guid.NewGuid());
                perspective.Caption.Value = cubeDefinition.Caption;
                cube.Perspectives.Add(perspective);
            }
        }
    }
}
