/*
 * Holds one model parameter as init-only values; only DataType must be set, and every other
 * property has a default.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.UI.Resources.SerializationModels;

public class ModelParameter
{
    /// <summary>
    /// Each new instance gets a fresh Guid unless an initializer supplies one.
    /// </summary>
    public Guid                   Id          { get; init; } = Guid.NewGuid();
    public required DataType      DataType    { get; init; }
    public          ParameterName Name        { get; init; } = new ParameterName(string.Empty);
    public          string        Description { get; init; } = string.Empty;
    public          string        Value       { get; init; } = string.Empty;
}
