/*
 * Declares the published model version, which is expressed as a DateTime value.
 */
using System;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IPublishedModelVersionProvider
    {
        DateTime PublishedModelVersion { get; }
    }
}
