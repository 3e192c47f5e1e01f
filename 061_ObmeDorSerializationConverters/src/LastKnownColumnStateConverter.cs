/*
 * Converts the last known state of a column to and from a serialized column reference by passing
 * each of its three parts, id, display name and database name, through its own injected converter.
 * It holds no state beyond those converters and is registered as one shared instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Converts a <see cref="ILastKnownColumnState"/> to <see cref="SColumnReference"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(ILastKnownColumnStateConverter) })]
public class LastKnownColumnStateConverter : ReferenceTypeConverter<ILastKnownColumnState, SColumnReference>,
    ILastKnownColumnStateConverter
{

    #region Private Fields
    private readonly IColumnIdConverter _columnIdConverter;
    private readonly IDisplayNameConverter _displayNameConverter;
    private readonly IDatabaseNameConverter _databaseNameConverter;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="LastKnownColumnStateConverter"/> class.
    /// </summary>
    public LastKnownColumnStateConverter(IColumnIdConverter columnIdConverter, IDisplayNameConverter displayNameConverter, IDatabaseNameConverter databaseNameConverter)
    {
        _columnIdConverter = columnIdConverter;
        _displayNameConverter = displayNameConverter;
        _databaseNameConverter = databaseNameConverter;
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToSerializationModelWhenNotNull"/>
    protected override SColumnReference ToSerializationModelWhenNotNull(ILastKnownColumnState domainModel)
    {
        // Each part is converted on its own; this method adds no check of its own on any of them.
        return new SColumnReference
        {
            Name = _displayNameConverter.ToSerializationModel(domainModel.Name),
            ColumnId = _columnIdConverter.ToSerializationModel(domainModel.ColumnId),
            DatabaseName = _databaseNameConverter.ToSerializationModel(domainModel.DatabaseName)
        };
    }

    /// <inheritdoc cref="ReferenceTypeConverter{TDomainModel,TSerializationModel}.ToDomainModelWhenNotNull"/>
    protected override ILastKnownColumnState ToDomainModelWhenNotNull(SColumnReference serializationModel)
    {
        // The LastKnownColumnState constructor takes column id, then display name, then database
        // name, which is not the order the serialized fields are set in above, so keep the
        // positions aligned with the constructor.
        return new LastKnownColumnState(_columnIdConverter.ToDomainModel(serializationModel.ColumnId), _displayNameConverter.ToDomainModel(serializationModel.Name), _databaseNameConverter.ToDomainModel(serializationModel.DatabaseName));
    }
}
