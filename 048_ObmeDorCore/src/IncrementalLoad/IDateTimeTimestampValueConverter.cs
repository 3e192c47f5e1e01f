/*
 * Converts timestamps between DateTime? and string; by NotNullIfNotNull, a non-null input always
 * yields a non-null result.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IDateTimeTimestampValueConverter
    {
        [return: NotNullIfNotNull("domainValue")]
        string ToSerializedValue(DateTime? domainValue);

        [return: NotNullIfNotNull("serializedValue")]
        DateTime? ToDomainValue(string serializedValue);
    }
}
