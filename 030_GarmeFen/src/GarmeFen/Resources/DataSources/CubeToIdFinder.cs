/*
 * Resolves a cube connection to identifiers: the model GUID read from an annotation through an AMO
 * data manager, then measure group and dimension ids inside that model, and a Power BI web link
 * for tabular models. Each lookup asks the factory for an AMO data manager built from the
 * connection info; the class itself keeps only the injected Power BI service. Every lookup returns
 * null as soon as the annotation or the named object cannot be found. The URL lookup also needs a
 * tabular engine and an access token reference before the API service is asked for the dataset.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AnalysisServices;

using Autofac;
using Autofac.AttributeExtensions;

using Pelvazo.Utilities;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Olap.Amo;

using GarmeFen.Core;
using GarmeFen.Core.PowerBI;
using GarmeFen.Core.OAuthTokens;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources
    {
    /// <summary>
    /// Registered once under both interfaces, so the same object serves model-id lookups and model
    /// location.
    /// </summary>
    [SingleInstanceAttribute(As = new[] { typeof(ICubeToIdFinder), typeof(ICubeToModelLocator) })]
    public class CubeToIdFinder : ICubeToIdFinder, ICubeToModelLocator
        {
        private readonly IPowerBIApiService powerBiApiService;

        public CubeToIdFinder(IPowerBIApiService powerBiApiService)
            {
            this.powerBiApiService = powerBiApiService;
            }

        public Guid? GetModelId(ICubeConnectionInfo cubeConnectionInfo)
            {
			return AmoDataManagerFactory.CreateAmoDataManager(cubeConnectionInfo).FetchPelvazoCreatedByModelAnnotation();
			}

		// The second tuple element, named cubeId, carries the measure group id returned by the AMO
		// lookup.
		public (Guid modelId, string cubeId)? GetMeasureGroupId(ICubeConnectionInfo cubeConnectionInfo, string measureGroupUniqueName)
			{
			var amo = AmoDataManagerFactory.CreateAmoDataManager(cubeConnectionInfo);

			var modelId = amo.FetchPelvazoCreatedByModelAnnotation();
			// The model annotation is checked first; without it the measure group is never looked
			// up and the whole result is null.
			if (modelId == null)
				return null;

			var measureGroupId = amo.GetMeasureGroupId(measureGroupUniqueName);
			if (measureGroupId == null)
				return null;

			return (modelId.Value, measureGroupId);
			}

		public (Guid modelId, string cubeId)? GetDimensionId(ICubeConnectionInfo cubeConnectionInfo, string dimensionUniqueName)
			{
			// The cube definition translates the dimension unique name into the dimension's Name,
			// which is what the AMO lookup takes; it is fetched before the model annotation is
			// checked.
			var cubeDef = CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo);

			var amo = AmoDataManagerFactory.CreateAmoDataManager(cubeConnectionInfo);

			var modelId = amo.FetchPelvazoCreatedByModelAnnotation();
			if (modelId == null)
				return null;

			// A null cube definition short-circuits through ?. to a null id, which returns null
			// just like an unknown dimension.
			var dimensionId = cubeDef?.GetDimension(dimensionUniqueName).Safe(dim => amo.GetDimensionId(dim.Name));
			if (dimensionId == null)
				return null;

			return (modelId.Value, dimensionId);
			}

        public async Task<string> GetPowerBIModelUrl(ICubeConnectionInfo cubeConnectionInfo, System.Threading.CancellationToken cancellationToken)
            {
            // Proceeds only for a non-null tabular connection whose server info has a non-null
            // access token reference, bound here as tokenId for the API call.
            if (cubeConnectionInfo is not null && cubeConnectionInfo.StorageEngine == StorageEngine.Tabular && cubeConnectionInfo.ServerConnectionInfo is {AccessTokenReference: {} tokenId} )
                {
                var amo = AmoDataManagerFactory.CreateAmoDataManager(cubeConnectionInfo);
                // When no Power BI model information is available, control falls through to the
                // null return.
                if (amo.GetPowerBIModelInformation() is { } instanceInformation)
                    {
                    var actual = await powerBiApiService.FindDatasetInWorkspaceAsync(tokenId, instanceInformation.workspaceName, instanceInformation.datasetId, cancellationToken)
                        .ConfigureAwait(false);
                    // A dataset that is not found in the workspace gives a null URL rather than an
                    // exception.
                    return actual?.WebUrl;
                    }
                }
            return null;
            }
        }

    }
