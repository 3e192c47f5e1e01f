/*
 * Thrown when two SQL data types have no common type, or when a binary type is turned into a
 * string; it offers the usual four exception constructors, including the serialization one.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.SqlGraph.DataTypes;

[Serializable]
public class IncompatibleDataTypeConversionException : Exception
{
    public IncompatibleDataTypeConversionException() { }
    public IncompatibleDataTypeConversionException(string message) : base(message) { }
    public IncompatibleDataTypeConversionException(string message, Exception innerException) : base(message, innerException) { }
    protected IncompatibleDataTypeConversionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
