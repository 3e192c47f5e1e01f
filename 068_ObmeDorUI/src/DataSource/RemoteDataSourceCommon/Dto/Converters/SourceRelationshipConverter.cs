/*
 * Converts a received relationship into the local SourceRelationship. The public method converts
 * both table ids through the injected converter and hands each column mapping to a private static
 * overload. That overload converts the foreign and primary key sides through a second overload,
 * which picks the local expression kind by expression type.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System.Linq;
using Autofac.AttributeExtensions;
using DataSourceProcessApiDto = Pelvazo.DataSourceProcess.Api.Dto;
using ModellerDataSource = ObmeDor.DataSource;

[SingleInstance(As = new[] { typeof(ISourceRelationshipConverter) })]
public class SourceRelationshipConverter : ISourceRelationshipConverter
{
    private readonly IVirtualTableIdConverter _tableIdConverter;

    public SourceRelationshipConverter(IVirtualTableIdConverter tableIdConverter)
    {
        _tableIdConverter = tableIdConverter;
    }

    public ModellerDataSource.Schema.SourceRelationship FromSerializationModel(DataSourceProcessApiDto.SourceRelationship relationship)
    {
        // Mappings are converted eagerly with ToList, in DTO order, and the name is set after
        // construction.
        return new ModellerDataSource.Schema.SourceRelationship(
            _tableIdConverter.FromSerializationModel(relationship.ForeignKey),
            _tableIdConverter.FromSerializationModel(relationship.PrimaryKey),
            relationship.Mappings.Select(FromSerializationModel).ToList())
        {
            Name = relationship.Name
        };
    }

    // The method group in the Select above binds here, because this is the only overload that
    // takes a SourceRelationshipMapping.
    private static ModellerDataSource.Schema.SourceRelationshipMapping FromSerializationModel(
        DataSourceProcessApiDto.SourceRelationshipMapping relationshipMapping)
    {
        // Each side is converted on its own, so one mapping can pair, for example, a column on the
        // foreign key with a literal on the primary key.
        return new ModellerDataSource.Schema.SourceRelationshipMapping(
            FromSerializationModel(relationshipMapping.ForeignKey),
            FromSerializationModel(relationshipMapping.PrimaryKey));
    }

    private static ModellerDataSource.Schema.ISourceRelationshipMappingExpression FromSerializationModel(
        DataSourceProcessApiDto.SourceRelationshipMappingExpression relationshipMapping)
    {
        // Each expression type reads a single DTO field and ignores the rest. Column and
        // CaseInsensitiveColumn read SourceColumnName, Literal reads LiteralValue, and Parameter
        // reads ParameterName. Any type not listed throws ArgumentOutOfRangeException naming the
        // parameter.
        switch (relationshipMapping.ExpressionType)
        {
            case DataSourceProcessApiDto.SourceRelationshipExpressionType.Column:
                return new ModellerDataSource.Schema.ColumnSourceRelationshipMappingExpression(
                    relationshipMapping.SourceColumnName);
            case DataSourceProcessApiDto.SourceRelationshipExpressionType.CaseInsensitiveColumn:
                return new ModellerDataSource.Schema.CaseInsensitiveColumnSourceRelationshipMappingExpression(
                    relationshipMapping.SourceColumnName);
            case DataSourceProcessApiDto.SourceRelationshipExpressionType.Literal:
                return new ModellerDataSource.Schema.LiteralSourceRelationshipMappingExpression(
                    relationshipMapping.LiteralValue);
            case DataSourceProcessApiDto.SourceRelationshipExpressionType.Parameter:
                return new ModellerDataSource.Schema.
                    ParameterSourceRelationshipMappingExpression(
                    relationshipMapping.ParameterName);
            default:
                throw new System.ArgumentOutOfRangeException(
                    nameof(relationshipMapping));
        }
    }
}
