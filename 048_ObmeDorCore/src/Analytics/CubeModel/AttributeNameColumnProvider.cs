/*
 * Returns the column that supplies an attribute's member names: the configured name column
 * resolved against the pipeline schema, or the column itself when none is set or it resolves to
 * null.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.CubeModel
{
	[SingleInstance(As = [typeof(IAttributeNameColumnProvider)])]
	public class AttributeNameColumnProvider : IAttributeNameColumnProvider
	{
		public IColumn GetNameColumn(IPipelineTableSchema pipelineSchema, IColumn column, IAttributeAnalytics columnAnalytics)
		{
			return columnAnalytics.NameColumn?.Resolve(pipelineSchema) ?? column;
		}
	}
}
