/*
 * Fills one column's analytics by running the attribute populator and then the measure populator
 * on the same analytics object, with the same inputs.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
	[SingleInstance(As = [typeof(IColumnAnalyticsPopulator)])]
	public class ColumnAnalyticsPopulator : IColumnAnalyticsPopulator
	{
		private IAttributeAnalyticsPopulator _attributePopulator;
		private IMeasureAnalyticsPopulator _measurePopulator;

		public ColumnAnalyticsPopulator(IAttributeAnalyticsPopulator attributePopulator, IMeasureAnalyticsPopulator measurePopulator)
		{
			_attributePopulator = attributePopulator;
			_measurePopulator = measurePopulator;
		}

		public void Populate(IColumn column, IStepDataInfo dataInfo, IReadOnlyList<ICubeRelationship> cubeRelationships, IPipelineAnalytics analytics)
		{
			// Both populators write into the shared analytics entry for this column, attribute
			// analytics first.
			_attributePopulator.Populate(column, dataInfo, cubeRelationships, analytics);
			_measurePopulator.Populate(column, dataInfo, cubeRelationships, analytics);
		}
	}
}
