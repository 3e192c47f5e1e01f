/*
 * Translates data types into the CDataType shape used by Copilot, from either the domain DataType
 * or the serialization model's SDataType, and turns a CDataType back into a domain DataType. Each
 * kind maps to its SPrimitiveType. Only string and binary carry a length, only date-time carries a
 * time zone, and only picklists carry a referenced type and pipeline.
 */
using GarmeFen.Core.Copilot;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class DataTypeSerialization
{
    /// <summary>
    /// Match takes one lambda per DataType kind. For a picklist, the referenced type is converted
    /// by name to SPicklistType, and the pipeline reference is read through IDomainReferenceState
    /// with its id cast to Guid.
    /// </summary>
    public static CDataType SerializedDataType(DataType dataType)
    {
        return dataType.Match(
            integer => new CDataType
            {
                PrimitiveType = SPrimitiveType.Integer
            },
            @string => new CDataType
            {
                PrimitiveType = SPrimitiveType.String,
                Length = @string.Length
            },
            dateTime => new CDataType
            {
                PrimitiveType = SPrimitiveType.DateTime,
                TimeZoneId = dateTime.TimeZoneId
            },
            numeric => new CDataType
            {
                PrimitiveType = SPrimitiveType.Numeric
            },
            binary => new CDataType
            {
                PrimitiveType = SPrimitiveType.Binary,
                Length = binary.Length
            },
            boolean => new CDataType
            {
                PrimitiveType = SPrimitiveType.Boolean
            },
            date => new CDataType
            {
                PrimitiveType = SPrimitiveType.Date
            },
            picklist => new CDataType
            {
                PrimitiveType = SPrimitiveType.Picklist,
                ReferencedType = picklist.ReferencedTypeKind.ConvertByName<SPicklistType>(),
                ReferencedPipeline = (Guid)((IDomainReferenceState)picklist.PicklistPipeline).Id
            }
        );
    }
    /// <summary>
    /// Gives the same mapping from the serialization model, copying length, time zone and picklist
    /// reference fields as they stand. A PrimitiveType outside these eight values throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static CDataType SerializedDataType(SDataType dataType)
    {
        return dataType.PrimitiveType switch
        {
            SPrimitiveType.Boolean => new CDataType
            {
                PrimitiveType = SPrimitiveType.Boolean
            },
            SPrimitiveType.Integer => new CDataType
            {
                PrimitiveType = SPrimitiveType.Integer
            },
            SPrimitiveType.Numeric => new CDataType
            {
                PrimitiveType = SPrimitiveType.Numeric
            },
            SPrimitiveType.String => new CDataType
            {
                PrimitiveType = SPrimitiveType.String,
                Length = dataType.Length
            },
            SPrimitiveType.Date => new CDataType
            {
                PrimitiveType = SPrimitiveType.Date
            },
            SPrimitiveType.DateTime => new CDataType
            {
                PrimitiveType = SPrimitiveType.DateTime,
                TimeZoneId = dataType.TimeZoneId
            },
            SPrimitiveType.Binary => new CDataType
            {
                PrimitiveType = SPrimitiveType.Binary,
                Length = dataType.Length
            },
            SPrimitiveType.Picklist => new CDataType
            {
                PrimitiveType = SPrimitiveType.Picklist,
                ReferencedType = dataType.ReferencedType,
                ReferencedPipeline = dataType.ReferencedPipeline.DomainId
            },
            _ => throw new ArgumentOutOfRangeException(),
        };
    }
    /// <summary>
    /// Rebuilds a domain DataType and fills missing details with defaults. A DateTime without a
    /// time zone uses the parameterless constructor, Binary without a length gets length 0, and
    /// String without a length gets StringDataType.Default, so {String, Length = null} yields
    /// StringDataType.Default. Picklist has no arm here, so like any unlisted type it throws
    /// InvalidToolUsageException naming the type.
    /// </summary>
    public static DataType DeserializeDataType(CDataType dataType)
    {
        return dataType.PrimitiveType switch
        {
            SPrimitiveType.Boolean => new BooleanDataType(),
            SPrimitiveType.Integer => new IntegerDataType(),
            SPrimitiveType.Numeric => new NumericDataType(),
            SPrimitiveType.Date => new DateDataType(),
            SPrimitiveType.DateTime => dataType.TimeZoneId != null ? new DateTimeDataType(dataType.TimeZoneId) : new DateTimeDataType(),
            SPrimitiveType.Binary => dataType.Length is { } length ? new BinaryDataType(length) : new BinaryDataType(0),
            SPrimitiveType.String => dataType.Length is { } length2 ? new StringDataType(length2) : StringDataType.Default,
            _ => throw new InvalidToolUsageException($"Unsupported data type: {dataType.PrimitiveType}")
        };
    }
}
