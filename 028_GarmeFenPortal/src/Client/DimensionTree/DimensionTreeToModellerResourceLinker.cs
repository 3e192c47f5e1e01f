/*
 * Maps a cube connection, and optionally a measure group or dimension name, to modeller resource
 * IDs, returning null as soon as any lookup in the chain finds nothing. The model resource comes
 * from the cube's model ID. Both pipeline lookups first resolve that model resource through
 * GetModelResourceId. They then read the object's ID through an AMO data manager and ask the
 * resource locator for the pipeline under that model. A new instance is created for each
 * dependency.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query;

namespace GarmeFen.Portal.Client.DimensionTree
{
    [InstancePerDependency(As = new[] { typeof (IDimensionTreeToModellerResourceLinker) })]
    public class DimensionTreeToModellerResourceLinker : IDimensionTreeToModellerResourceLinker
    {
        private readonly ICubeToModelLocator cubeToModelLocator;
        private readonly ICubeObjectToModellerResourceLocator cubeObjectToModellerResourceLocator;

        public DimensionTreeToModellerResourceLinker(ICubeToModelLocator cubeToModelLocator, ICubeObjectToModellerResourceLocator cubeObjectToModellerResourceLocator)
        {
            this.cubeToModelLocator = cubeToModelLocator;
            this.cubeObjectToModellerResourceLocator = cubeObjectToModellerResourceLocator;
        }

        public Guid? GetModelResourceId(ICubeConnectionInfo cubeConnectionInfo)
        {
            var modelId = cubeToModelLocator.GetModelId(cubeConnectionInfo);

            if (modelId == null)
            {
                return null;
            }

            return cubeObjectToModellerResourceLocator.GetModelResourceIdForModelId(modelId.Value);
        }

        public Guid? GetPipelineResourceIdForMeasureGroup(ICubeConnectionInfo cubeConnectionInfo, string measureGroupUniqueName)
        {
            // Resolving the model first means no AMO data manager is created when the cube has no
            // linked model.
            var modelResourceId = GetModelResourceId(cubeConnectionInfo);

            if (modelResourceId == null)
            {
                return null;
            }

            // Precondition: the cube connection must also be an IDatabaseConnectionInfo, or this
            // cast throws instead of returning null.
            var amoDataManager = AmoDataManagerFactory.CreateAmoDataManager((IDatabaseConnectionInfo)cubeConnectionInfo);
            var measureGroupId = amoDataManager.GetMeasureGroupId(measureGroupUniqueName);

            if (measureGroupId == null)
            {
                return null;
            }

            return cubeObjectToModellerResourceLocator.GetPipelineResourceIdForMeasureGroupCubeIdentifier(modelResourceId.Value, measureGroupId);
        }

        public Guid? GetPipelineResourceIdForDimension(ICubeConnectionInfo cubeConnectionInfo, string dimensionUniqueName)
        {
            var modelResourceId = GetModelResourceId(cubeConnectionInfo);

            if (modelResourceId == null)
            {
                return null;
            }

            // The unique name is turned into the dimension's Name through the cube definition,
            // because the AMO lookup takes that Name. A missing cube definition or dimension both
            // give null here.
            var cubeDef = CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo);
            var dimension = cubeDef?.GetDimension(dimensionUniqueName);

            if (dimension == null)
            {
                return null;
            }

            var amoDataManager = AmoDataManagerFactory.CreateAmoDataManager((IDatabaseConnectionInfo)cubeConnectionInfo);
            var dimensionId = amoDataManager.GetDimensionId(dimension.Name);

            if (dimensionId == null)
            {
                return null;
            }

            return cubeObjectToModellerResourceLocator.GetPipelineResourceIdForDimensionCubeIdentifier(modelResourceId.Value, dimensionId);
        }
    }
}
