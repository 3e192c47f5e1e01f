/*
 * Maps one virtual-company lookup DTO to a SourceLookup. The relationship part is handed to the
 * relationship converter, and the column names are wrapped as they are.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
    [SingleInstance(As = new[] { typeof(IFromDtoSourceLookupConverter) })]
    public class FromDtoSourceLookupConverter : IFromDtoSourceLookupConverter
    {
        private readonly ISourceRelationshipConverter sourceRelationshipConverter;

        public FromDtoSourceLookupConverter(ISourceRelationshipConverter sourceRelationshipConverter)
        {
            this.sourceRelationshipConverter = sourceRelationshipConverter;
        }

        public SourceLookup FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.VirtualCompanyLookup virtualCompanyLookup)
        {
            // Both target arrays hold a single fixed part built from the same TargetColumn. A DTO
            // with TargetColumn "X" therefore yields two one-element arrays, each holding "X".
            return new SourceLookup(
                this.sourceRelationshipConverter.FromSerializationModel(virtualCompanyLookup.Relationship), 
                new SourceColumnName(virtualCompanyLookup.SourceColumnName), 
                new SourceLookupTarget(
                    new[] { new FixedSourceLookupTargetNamePart(virtualCompanyLookup.TargetColumn) },
                    new[] { new FixedSourceLookupTargetNamePart(virtualCompanyLookup.TargetColumn) }));
        }
    }
}
