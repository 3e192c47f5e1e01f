/*
 * Converts between core relational data types and DataTypeViewModel in both directions.
 * ToViewModel keeps the length for strings and binaries, the time zone id for date-times, and the
 * pipeline reference and kind for picklists. FromViewModel rebuilds a core type, taking a missing
 * length from the type's Default and resolving a picklist pipeline through IPipelineProvider.
 * CreateDefaultForDataType returns a default core type for every view type except Picklist.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Models.Shared;
public static class DataTypeViewModelConverter
{
    public static DataTypeViewModel ToViewModel(this Core.Relational.DataType dataType)
    {
        // The lambdas are positional and follow the same case order as ToViewDataType. The
        // picklist kind is converted by an enum cast, which works on numeric values, so both
        // PicklistKind enums must keep matching numbers.
        return dataType.Match<DataTypeViewModel>(
            _ => new DataTypeViewModel(Type: DataType.Integer),
            @string => new DataTypeViewModel(Type: DataType.String, Length: @string.Length),
            dateTime => new DataTypeViewModel(Type: DataType.DateTime, TimeZone: dateTime.TimeZoneId),
            _ => new DataTypeViewModel(Type: DataType.Numeric),
            binary => new DataTypeViewModel(Type: DataType.Binary, Length: binary.Length),
            _ => new DataTypeViewModel(Type: DataType.Boolean),
            _ => new DataTypeViewModel(Type: DataType.Date),
            picklist => new DataTypeViewModel(
                Type: DataType.Picklist,
                PicklistPipelineKind: (PicklistKind)picklist.ReferencedTypeKind,
                PicklistPipeline: new PipelineReferenceViewModel(picklist.PicklistPipeline)));
    }

    /// <summary>
    /// Use this in command handlers to create a data type from a view data type and a length.
    /// </summary>
    /// <param name="dataType">
    /// Don't handle the Picklist type.
    /// </param>
    public static Core.Relational.DataType FromViewModel(DataType dataType, int? length, IPipelineProvider pipelineProvider)
        => FromViewModel(new(dataType, length), pipelineProvider);

    /// <summary>
    /// A null view model fails the property pattern and throws. A Picklist without both a kind and
    /// a pipeline falls through to the discard arm and throws. For example, a String with a null
    /// Length takes StringDataType.Default.Length.
    /// </summary>
    public static Core.Relational.DataType FromViewModel(DataTypeViewModel dataType, IPipelineProvider pipelineProvider)
    {
        return dataType is { Type: var type }
            ? type switch
            {
                DataType.Picklist when dataType.PicklistPipelineKind is { } picklistPipelineKind &&
                                       dataType.PicklistPipeline != null
                    => new PicklistDataType(
                        (GarmeFen.Core.Persistence.PicklistKind)picklistPipelineKind,
                        PicklistPipelineReference(pipelineProvider, dataType.PicklistPipeline)),
                DataType.Binary => new BinaryDataType(dataType.Length ?? BinaryDataType.Default.Length),
                DataType.Boolean => new BooleanDataType(),
                DataType.Date => new DateDataType(),
                DataType.DateTime => new DateTimeDataType(),
                DataType.Integer => new IntegerDataType(),
                DataType.Numeric => new NumericDataType(),
                DataType.String => new StringDataType(dataType.Length ?? StringDataType.Default.Length),
                _ => throw new ArgumentOutOfRangeException()
            }
            : throw new ArgumentOutOfRangeException();

        // The pipeline is looked up by id; when the returned state has a default ResourceId, a
        // local reference state is built from the view model's id and name instead.
        IPipelineReferenceState PicklistPipelineReference(
            IPipelineProvider pipelineProvider,
            PipelineReferenceViewModel pipeline)
        {
            var response = pipelineProvider.FindPipelineStateById(new DomainObjectId(pipeline.Id));

            return response.ResourceId != default
                ? response
                : new UI.Resources.DomainReferences.PipelineReferenceState(
                    new DomainObjectId(pipeline.Id),
                    default,
                    pipeline.Name);
        }
    }

    /// <summary>
    /// Creates the default data type for a view data type.
    /// </summary>
    public static Core.Relational.DataType CreateDefaultForDataType(DataType dataType)
    {
        // Picklist has no arm here and throws; Binary and String return their shared Default
        // instances, while the other types are created fresh.
        return dataType switch
        {
            DataType.Binary => BinaryDataType.Default,
            DataType.Boolean => new BooleanDataType(),
            DataType.Date => new DateDataType(),
            DataType.DateTime => new DateTimeDataType(),
            DataType.Integer => new IntegerDataType(),
            DataType.Numeric => new NumericDataType(),
            DataType.String => StringDataType.Default,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
