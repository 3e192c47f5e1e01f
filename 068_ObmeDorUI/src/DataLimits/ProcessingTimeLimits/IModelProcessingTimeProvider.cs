/*
 * Declares a lookup that returns a ModelProcessingTimeDetails array for a set of published model
 * Guids.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits;

public interface IModelProcessingTimeProvider
{
    ModelProcessingTimeDetails[] ModelProcessingTimeDetails(HashSet<Guid> publishedModelIds);
}
