/*
 * Declares data type records without members, so only their JSON discriminator distinguishes them.
 */
namespace ObmeDor.UI.Resources.SerializationModels;

public record BooleanDataType() : DataType();
public record DateDataType() : DataType();
public record IntegerDataType() : DataType();
public record NumericDataType() : DataType();
