// The other half of PerspectiveConverter (no file held it): the server form built back from the client form,
// written from its caller (CubeConfigurationController saves the client's perspectives onto the cube).
using System;
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
    public partial class PerspectiveConverter
    {
        // The client lists hidden items by UniqueName; each is looked up in the cube definition, and names the
        // cube no longer holds are dropped.
        public IPerspective BuildServerPerspective(ClientPerspective clientPerspective, ICubeDefinition cubeDefinition)
        {
            var perspective = _perspectiveFactory.Create(clientPerspective.Id);
            if (clientPerspective.Caption != null)
            {
                perspective.Caption.Value = clientPerspective.Caption;
            }
            AddHidden(perspective.HiddenMeasureGroups, clientPerspective.MeasureGroup, cubeDefinition.GetMeasureGroup);
            AddHidden(perspective.HiddenMeasures, clientPerspective.Measure, cubeDefinition.GetMeasure);
            AddHidden(perspective.HiddenNamedSets, clientPerspective.NamedSet, cubeDefinition.GetNamedSet);
            AddHidden(perspective.HiddenDimensions, clientPerspective.Dimension, cubeDefinition.GetDimension);
            AddHidden(perspective.HiddenHierarchies, clientPerspective.Hierarchy, cubeDefinition.GetHierarchy);
            return perspective;
        }

        private static void AddHidden<T>(ISet<T> hidden, IEnumerable<string> uniqueNames, Func<string, T> find) where T : class
        {
            foreach (var uniqueName in uniqueNames ?? new string[0])
            {
                var item = find(uniqueName);
                if (item != null)
                {
                    hidden.Add(item);
                }
            }
        }
    }
}
