/*
 * Supplies cube identifier names and sanitized names by forwarding every call to a generator
 * chosen once, on first use. That generator is the model server's cube identifier sanitizer when a
 * model server is available, or otherwise a CubeIdentifiersGenerator built over an
 * EmptyNameChecker. Lazy defers the choice, so constructing this class does not query the model
 * server provider. The selected generator then serves all later calls for the lifetime of the
 * instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Modules
{
    public class ModelServerAwareCubeIdentifiersGenerator : ICubeIdentifiersGenerator
    {
        /// <summary>
        /// Lazy's default mode runs the factory only once, even when several threads make their
        /// first call at the same time.
        /// </summary>
        private readonly Lazy<ICubeIdentifiersGenerator> _generator;

        /// <summary>
        /// Reading this property builds a new fallback instance each time; it is read when the lazy
        /// factory runs.
        /// </summary>
        private static ICubeIdentifiersGenerator Fallback => new CubeIdentifiersGenerator(new EmptyNameChecker());

        private ICubeIdentifiersGenerator Generator => _generator.Value;

        public ModelServerAwareCubeIdentifiersGenerator(IModelServerProvider modelServerProvider)
        {
            // ModelServer is mapped to its cube sanitizer, and Or supplies Fallback when there is
            // none. Because Fallback is passed as a value, it is constructed even when the
            // sanitizer ends up being used.
            _generator = new Lazy<ICubeIdentifiersGenerator>(() => modelServerProvider.ModelServer
                .Select(ms => ms.Cube.CubeIdentifiersSanitizer)
                .Or(Fallback));
        }

        public string GenerateHierarchyName(IHierarchyAnalytics hierarchy)
        {
            return Generator.GenerateHierarchyName(hierarchy);
        }

        public string GenerateHierarchyLevelName(string name)
        {
            return Generator.GenerateHierarchyLevelName(name);
        }

        public string GenerateDimensionAttributeName(IColumn column)
        {
            return Generator.GenerateDimensionAttributeName(column);
        }

        public string SanitizeCubeDimensionName(CubeDimensionName cubeDimensionName)
        {
            return Generator.SanitizeCubeDimensionName(cubeDimensionName);
        }

        public string SanitizeMeasureGroupName(MeasureGroupName measureGroupName)
        {
            return Generator.SanitizeMeasureGroupName(measureGroupName);
        }

        public string GenerateMeasureGroupName(IPipeline pipeline)
        {
            return Generator.GenerateMeasureGroupName(pipeline);
        }

        public string GenerateDimensionName(IPipeline pipeline)
        {
            return Generator.GenerateDimensionName(pipeline);
        }

        public string SanitizeMeasureName(CMeasureName measureName)
        {
            return Generator.SanitizeMeasureName(measureName);
        }

        public string SanitizeDimensionAttributeName(AttributeName attributeName)
        {
            return Generator.SanitizeDimensionAttributeName(attributeName);
        }

        public string SanitizeColumnName(CColumnName attributeName)
        {
            return Generator.SanitizeColumnName(attributeName);
        }

        public string SanitizeHierarchyName(HierarchyName name)
        {
            return Generator.SanitizeHierarchyName(name);
        }

        public string SanitizeRoleName(string roleName)
        {
            return Generator.SanitizeRoleName(roleName);
        }
    }
}
