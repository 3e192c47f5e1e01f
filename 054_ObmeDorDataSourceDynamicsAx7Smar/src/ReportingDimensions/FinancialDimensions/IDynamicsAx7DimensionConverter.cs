/*
 * Declares the conversion from the API's DynamicsAx7Dimension record to a connector-side
 * DynamicsAx7Dimension. The parameter type is spelled out in full because the two types share a
 * name.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using Autofac.AttributeExtensions;


namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx7DimensionConverter offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx7DimensionConverter
    {
        DynamicsAx7Dimension FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension serializationModel);
    }
}
