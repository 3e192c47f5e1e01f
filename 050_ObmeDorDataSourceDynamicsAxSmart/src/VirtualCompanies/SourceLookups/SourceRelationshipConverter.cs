/*
 * Converts a relationship DTO into the domain SourceRelationship in three layers. The public
 * method converts the two table ids and the name, a private overload converts each mapping, and
 * each side of a mapping becomes one of four expression types. The private overloads share the
 * name FromSerializationModel and are told apart by parameter type.
 */
using Autofac.AttributeExtensions;
using System;
using System.Linq;
using ObmeDor.DataSource.Schema;
using ObmeDor.DataSource.DynamicsAx.Smart.Dto;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
    [SingleInstance(As = new[] { typeof(ISourceRelationshipConverter) })]
    public class SourceRelationshipConverter : ISourceRelationshipConverter
    {
        private readonly ISmartVirtualTableIdConverter tableIdConverter;

        public SourceRelationshipConverter(ISmartVirtualTableIdConverter tableIdConverter)
        {
            this.tableIdConverter = tableIdConverter;
        }

        public SourceRelationship FromSerializationModel(
            Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationship relationship)
        {
            // Select(FromSerializationModel) binds to the mapping overload by its parameter type.
            // ToList converts all mappings now, so an unknown expression type throws before any
            // relationship is returned. Name is set after construction.
            return new SourceRelationship(
                        tableIdConverter.FromSerializationModel(relationship.ForeignKey),
                        tableIdConverter.FromSerializationModel(relationship.PrimaryKey),
                        relationship.Mappings.Select(FromSerializationModel).ToList())
            {
                Name = relationship.Name
            };
        }

        private static SourceRelationshipMapping FromSerializationModel(
            Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipMapping relationshipMapping)
        {
            // The foreign-key and primary-key sides are converted separately, each by the
            // expression overload below.
            return new SourceRelationshipMapping(
                FromSerializationModel(relationshipMapping.ForeignKey),
                FromSerializationModel(relationshipMapping.PrimaryKey));
        }

        private static ISourceRelationshipMappingExpression FromSerializationModel(
            Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipMappingExpression relationshipMapping)
        {
            // Each case reads only the DTO field that its type needs: both column kinds use
            // SourceColumnName, Literal uses LiteralValue and Parameter uses ParameterName.
            switch (relationshipMapping.ExpressionType)
            {
                case Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipExpressionType.Column:
                    return new ColumnSourceRelationshipMappingExpression(
                        relationshipMapping.SourceColumnName);

                case Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipExpressionType.CaseInsensitiveColumn:
                    return new CaseInsensitiveColumnSourceRelationshipMappingExpression(
                        relationshipMapping.SourceColumnName);

                case Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipExpressionType.Literal:
                    return new LiteralSourceRelationshipMappingExpression(
                        relationshipMapping.LiteralValue);

                case Pelvazo.DataSource.DynamicsAx.Api.Dto.SourceRelationshipExpressionType.Parameter:
                    return new ParameterSourceRelationshipMappingExpression(
                        relationshipMapping.ParameterName);


                // Any other expression type throws ArgumentOutOfRangeException, which aborts the
                // whole relationship conversion.
                default:
                    throw new ArgumentOutOfRangeException(nameof(relationshipMapping));
            }
        }
    }
}
