/*
 * Converts a column data type, either the domain DataType union or the serialization-model
 * SDataType, into the single CDataType shape used by copilot tools, carrying only the extra field
 * each kind needs: length for string and binary, time zone for date-time, or the referenced type
 * and pipeline for picklists.
 */
using Serilog;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public static class DataTypeSerialization
{
	public static CDataType SerializedDataType(DataType dataType)
	{
		// Match takes one lambda per DataType case in this fixed order, so the parameters must
		// line up with the union's cases; a picklist's pipeline is passed as its raw Id value.
		return dataType.Match(
			integer => new CDataType(SPrimitiveType.Integer),
			@string => new CDataType(SPrimitiveType.String, @string.Length),
			dateTime => new CDataType(SPrimitiveType.DateTime, TimeZoneId: dateTime.TimeZoneId),
			numeric => new CDataType(SPrimitiveType.Numeric),
			binary => new CDataType(SPrimitiveType.Binary, binary.Length),
			boolean => new CDataType(SPrimitiveType.Boolean),
			date => new CDataType(SPrimitiveType.Date),
			picklist => new CDataType(SPrimitiveType.Picklist, ReferencedType: EnumTypeHelper.ConvertByName<SPicklistType>(picklist.ReferencedTypeKind), ReferencedPipeline: picklist.PicklistPipeline.Id.Value));
	}

	public static CDataType SerializedDataType(SDataType dataType)
	{
		return dataType.PrimitiveType switch
		{
			SPrimitiveType.Boolean => new CDataType(dataType.PrimitiveType),
			SPrimitiveType.Integer => new CDataType(dataType.PrimitiveType),
			SPrimitiveType.Numeric => new CDataType(dataType.PrimitiveType),
			SPrimitiveType.String => new CDataType(dataType.PrimitiveType, dataType.Length),
			SPrimitiveType.Date => new CDataType(dataType.PrimitiveType),
			SPrimitiveType.DateTime => new CDataType(dataType.PrimitiveType, TimeZoneId: dataType.TimeZoneId),
			SPrimitiveType.Binary => new CDataType(dataType.PrimitiveType, dataType.Length),
			SPrimitiveType.Picklist => new CDataType(dataType.PrimitiveType, ReferencedType: dataType.ReferencedType, ReferencedPipeline: dataType.ReferencedPipeline!.DomainId),
			_ => throw new ArgumentOutOfRangeException(),
		};
	}
}
