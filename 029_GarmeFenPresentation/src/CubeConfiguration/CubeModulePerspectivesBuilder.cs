/*
 * Turns each module flagged for the dimension browser into a client perspective that lists what
 * that module cannot reach. Build filters the modules and hands each one to
 * BuildClientPerspective. That method gives the perspective a fresh Guid and the module name as
 * its caption. It then asks two helpers for the cube dimensions and measure-group keys that the
 * module's access checks reject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Presentation.CubeConfiguration
{
    /// <summary>
    /// Builds perspectives based on all modules applied to a user.
    /// </summary>
    /// <seealso cref="GarmeFen.Presentation.CubeConfiguration.ICubeModulePerspectivesBuilder" />
    [SingleInstance(As = new Type[]{ typeof(ICubeModulePerspectivesBuilder)})]
    public class CubeModulePerspectivesBuilder : ICubeModulePerspectivesBuilder
    {
        /// <inheritdoc/>
        public IEnumerable<ClientPerspective> Build(IEnumerable<IUserModuleAnnotationInfo> modules, ICubeDefinition cubeDefinition)
        {
            // The query is deferred, so enumerating the result twice calls Guid.NewGuid again and
            // gives perspectives with different Ids each time.
            return modules.Where(m => m.ShowInDimensionBrowser)
                            .Select(m => BuildClientPerspective(m, cubeDefinition));
        }

        private static ClientPerspective BuildClientPerspective(IUserModuleAnnotationInfo module, ICubeDefinition cubeDefinition)
        {
            return new ClientPerspective
            {
                Id = Guid.NewGuid(),
                Caption = module.Name,
                MeasureGroup = GetHiddenMeasureGroups(module, cubeDefinition),
                Dimension = GetHiddenDimensions(module, cubeDefinition)
            };
        }

        private static IEnumerable<string> GetHiddenDimensions(IUserModuleAnnotationInfo module, ICubeDefinition cubeDefinition)
        {
            // The [Measures] pseudo-dimension is skipped by unique name, so it is never hidden;
            // access is checked by Name, but the list holds UniqueName.
            return cubeDefinition.Dimensions
                            .Where(d => d.UniqueName != "[Measures]")
                            .Where(d => !module.CanAccessDimension(d.Name))
                            .Select(d => d.UniqueName);
        }

        private static IEnumerable<string> GetHiddenMeasureGroups(IUserModuleAnnotationInfo module, ICubeDefinition cubeDefinition)
        {
            // Measure groups are the keys of the relationship map, so each one is listed once.
            return cubeDefinition.GetMeasureGroupRelationships().Keys.Where(mg => !module.CanAccessMeasureGroup(mg));
        }
    }
}
