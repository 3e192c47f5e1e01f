/*
 * Converts a full-load reason to and from a persisted string; per NotNullIfNotNull, a non-null
 * input always gives a non-null result.
 */
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IFullLoadReasonConverter
    {
        [return: NotNullIfNotNull("domainModel")]
        string ToPersistedValue(IFullLoadReason domainModel);

        [return: NotNullIfNotNull("serializationModel")]
        IFullLoadReason ToDomainValue(string serializationModel);
    }
}
