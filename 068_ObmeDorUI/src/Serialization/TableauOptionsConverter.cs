/*
 * Maps Tableau options to and from their serialization form, carrying only the project name; these
 * overrides contain no null checks of their own.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Tableau;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Serialization
{
    [SingleInstance(As = new[] { typeof(ITableauOptionsConverter) })]
    public class TableauOptionsConverter : ReferenceTypeConverter<TableauOptions, STableauOptions>, ITableauOptionsConverter
    {
        protected override STableauOptions ToSerializationModelWhenNotNull(TableauOptions domainModel)
        {
            return new STableauOptions
            {
                ProjectName = (string)domainModel.ProjectName,
            };
        }

        protected override TableauOptions ToDomainModelWhenNotNull(STableauOptions serializationModel)
        {
            // Only the project name is restored, matching the single field written above.
            return new TableauOptions(new ProjectName(serializationModel.ProjectName));
        }
    }
}
