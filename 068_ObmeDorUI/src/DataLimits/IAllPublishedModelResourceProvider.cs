/*
 * Declares a parameterless method returning a sequence of PublishedModelResource values.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataLimits;

public interface IAllPublishedModelResourceProvider
{
    IEnumerable<PublishedModelResource> Get();
}
