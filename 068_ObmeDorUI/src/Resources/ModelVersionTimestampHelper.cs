using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Serialization.Converters;
using Pelvazo.Security;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Resources
{
    public static class ModelVersionTimestampHelper
    {
        /// <summary>
        /// The Model Api calculates its version timestamp from its Pipelines and the Model configuration Resource. 
        /// </summary>
        public static DateTime CalculateModelVersionTimestamp(IModelResource modelResource, IEnumerable<ResourceProperties> pipelineResourceProperties)
        {
            // Example: pipelines modified at 10:00 and 11:30 with the model at 11:00 give 11:30.
            IEnumerable<DateTime> pipelineTimestamps = pipelineResourceProperties.Select(pipeline => pipeline.Modified);
            return pipelineTimestamps.Append(modelResource.Modified).Max();
        }
    }
}
