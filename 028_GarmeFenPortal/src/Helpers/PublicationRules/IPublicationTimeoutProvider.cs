/*
 * Supplies the publication timeout as a TimeSpan.
 */
using System;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public interface IPublicationTimeoutProvider
{
    TimeSpan Timeout { get; }
}
