/*
 * Converts an additional-tables selection between the domain object and its serialized form. Each
 * explicitly chosen table goes through the injected named-table-id converter, and the
 * all-other-tables flag is copied unchanged. Both directions keep list order, so tables [A, B]
 * save as [sA, sB] and read back as [A, B].
 */
namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

/// <summary>
/// The explicitly selected tables in order, each through the named table id converter, and the
/// "all other tables" flag.
/// </summary>
[SingleInstance(As = new[] { typeof(IAdditionalTablesSelectionConverter) })]
public class AdditionalTablesSelectionConverter : ReferenceTypeConverter<AdditionalTablesSelection, SAdditionalTablesSelection>,
    IAdditionalTablesSelectionConverter
{
    private readonly INamedTableIdConverter namedTableIdConverter;

    public AdditionalTablesSelectionConverter(INamedTableIdConverter namedTableIdConverter)
    {
        this.namedTableIdConverter = namedTableIdConverter;
    }

    protected override SAdditionalTablesSelection ToSerializationModelWhenNotNull(AdditionalTablesSelection domainModel) =>
        new()
        {
            AllOtherTablesSelected = domainModel.AllOtherTablesSelected,
            ExplicitTableSelection = domainModel.ExplicitTableSelection.Select(namedTableIdConverter.ToSerializationModel).ToList()
        };

    // The table list is built eagerly with ToList before construction; the constructor takes the
    // table list first and the flag second.
    protected override AdditionalTablesSelection ToDomainModelWhenNotNull(SAdditionalTablesSelection serializationModel) =>
        new(serializationModel.ExplicitTableSelection.Select(namedTableIdConverter.ToDomainModel).ToList(),
            serializationModel.AllOtherTablesSelected);
}
