/*
 * Converts a server perspective into client form: its id, its caption text, and the unique names
 * of the measure groups, measures, named sets, dimensions and hierarchies it hides. The attribute
 * registers one shared instance with Autofac as IPerspectiveConverter.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
    [SingleInstance(As = new[] { typeof(IPerspectiveConverter) })]
    public partial class PerspectiveConverter : IPerspectiveConverter
    {
        private IPerspectiveFactory _perspectiveFactory;

        public PerspectiveConverter(IPerspectiveFactory perspectiveFactory)
        {
            _perspectiveFactory = perspectiveFactory;
        }

        public ClientPerspective BuildClientPerspective(IPerspective perspective)
        {
            if (perspective == null)
            {
                throw new ArgumentNullException(nameof(perspective));
            }
            return new ClientPerspective
            {
                Id = perspective.Id,
                Caption = perspective.Caption?.Value,
                MeasureGroup = perspective.HiddenMeasureGroups.Select(mg => mg.UniqueName),
                Measure = perspective.HiddenMeasures.Select(m => m.UniqueName),
                NamedSet = perspective.HiddenNamedSets.Select(ns => ns.UniqueName),
                Dimension = perspective.HiddenDimensions.Select(d => d.UniqueName),
                Hierarchy = perspective.HiddenHierarchies.Select(h => h.UniqueName)
            };
        }
    }
}
