using System;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph.DataTypes;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    [SingleInstance(As = [typeof(IDataTypeConverter)])]
    internal class DataTypeConverter : IDataTypeConverter
    {
        public SDataType ToSerializationModel(SqlDataType domain)
        {
            // Match picks lambdas by position, not by parameter name. Their order must follow
            // Match's parameter order, or a type would be labelled with the wrong primitive.
            return domain.Match<SDataType>(
                integerDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.Integer,
                        Length = 0,
                        TimeZoneId = null,
                    };
                },
                stringDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.String,
                        Length = stringDataType.Length,
                        TimeZoneId = null,
                    };
                },
                dateTimeDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.DateTime,
                        Length = 0,
                        TimeZoneId = dateTimeDataType.TimeZoneId,
                    };
                },
                numericDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.Numeric,
                        Length = 0,
                        TimeZoneId = null,
                    };
                },
                binaryDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.Binary,
                        Length = binaryDataType.Length,
                        TimeZoneId = null,
                    };
                },
                booleanDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.Boolean,
                        Length = 0,
                        TimeZoneId = null,
                    };
                },
                dateDataType =>
                {
                    return new SDataType()
                    {
                        PrimitiveType = SPrimitiveType.Date,
                        Length = 0,
                        TimeZoneId = null,
                    };
                });
        }

        public SqlDataType ToDomainModel(SDataType serialization)
        {
            return serialization.PrimitiveType switch
            {
                SPrimitiveType.Boolean => new SqlBooleanDataType(),
                SPrimitiveType.Integer => new SqlIntegerDataType(),
                SPrimitiveType.Numeric => new SqlDecimalDataType(),
                SPrimitiveType.String => new SqlStringDataType(serialization.Length),
                SPrimitiveType.Date => new SqlDateDataType(),
                SPrimitiveType.DateTime => new SqlDateTimeDataType(serialization.TimeZoneId),
                SPrimitiveType.Binary => new SqlBinaryDataType(serialization.Length),
                _ => throw new ArgumentOutOfRangeException(),
            };
        }
    }
}
