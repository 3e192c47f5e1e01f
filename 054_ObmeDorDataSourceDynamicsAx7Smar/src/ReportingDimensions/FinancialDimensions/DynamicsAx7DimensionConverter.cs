/*
 * Maps the API's dimension DTO to the domain DynamicsAx7Dimension, wrapping the raw dimension code
 * in a DimensionCode and copying the name, view and column fields unchanged. It holds no state,
 * which fits its registration as one shared instance.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using Autofac.AttributeExtensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

[SingleInstance(As = new[] { typeof(IDynamicsAx7DimensionConverter) })]
public class DynamicsAx7DimensionConverter : IDynamicsAx7DimensionConverter
{
    public DynamicsAx7Dimension FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension serializationModel)
    {
        return new DynamicsAx7Dimension(
            new DimensionCode(serializationModel.DimensionCode),
            serializationModel.Name,
            serializationModel.ViewName,
            serializationModel.ValueColumnName
        );
    }
}
