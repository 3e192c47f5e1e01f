/*
 * Decides which composite keys a pipeline gets and streams them lazily from ICompositeKeysFactory.
 * A lite-mode primary key comes first when dimension analytics runs in lite mode. The regular
 * primary key and then the foreign keys follow when GenerateCompositePkAndFks agrees. The two
 * checks are independent, so one pipeline can receive both a lite-mode and a regular primary key.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[InstancePerDependency(As = new[] { typeof(ICompositeKeysProvider) })]
	public class CompositeKeysProvider : ICompositeKeysProvider
	{
		private readonly ICubeCompositeKeyCapabilitiesProvider _cubeCompositeKeyCapabilitiesProvider;
		private readonly ICompositeKeysFactory _compositeKeysFactory;
		private readonly IReadOnlyModel _model;
		private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

		public CompositeKeysProvider(
			                         ICubeCompositeKeyCapabilitiesProvider cubeCompositeKeyCapabilitiesProvider,
			                         ICompositeKeysFactory compositeKeysFactory,
			                         IReadOnlyModel model,
			                         IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
		{
			_cubeCompositeKeyCapabilitiesProvider = cubeCompositeKeyCapabilitiesProvider;
			_compositeKeysFactory = compositeKeysFactory;
			_model = model;
			_warehouseOnlyModelJudge = warehouseOnlyModelJudge;
		}

		public IEnumerable<CompositeKey> GetCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema, bool cubeOnly = false)
		{
			// Because of yield, nothing here runs until the result is enumerated, and each
			// enumeration checks these conditions again.
			if (GenerateLiteModeCompositePk(pipeline))
				foreach (var key in _compositeKeysFactory.GetPkLiteModeCompositeKeys(pipeline, pipelineSchema))
					yield return key;

			if (GenerateCompositePkAndFks(pipeline, cubeOnly))
			{
				foreach (var key in _compositeKeysFactory.GetPkCompositeKeys(pipeline, pipelineSchema))
					yield return key;

				foreach (var key in _compositeKeysFactory.GetFkCompositeKeys(pipeline))
					yield return key;
			}
		}

		private bool GenerateCompositePkAndFks(IPipeline pipeline, bool cubeOnly)
		{
			// When the model is not warehouse-only and the cube lacks composite key support, keys
			// are generated whatever cubeOnly says.
			if (!_warehouseOnlyModelJudge.IsWarehouseOnly() && !_cubeCompositeKeyCapabilitiesProvider.GetCubeCompositeKeyCapabilities().SupportsCompositeKeys)
				return true;

			// Otherwise all three must hold: cubeOnly is false, the model optimizes for warehouse
			// reporting, and the pipeline is for reporting.
			return !cubeOnly && _model.OptimizeForWarehouseReporting && pipeline.ForReporting;
		}

		private static bool GenerateLiteModeCompositePk(IPipeline pipeline)
		{
			return pipeline.Analytics.DimensionAnalytics.Enabled && pipeline.Analytics.DimensionAnalytics.LiteMode;
		}
	}
}
