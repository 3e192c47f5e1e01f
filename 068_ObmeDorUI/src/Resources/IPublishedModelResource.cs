/*
 * Published model resource that adds pipeline mappings and the creating user to IPublishedResource
 * and IModelResourceBase.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    public interface IPublishedModelResource
        : IPublishedResource, IModelResourceBase
    {
        IReadOnlyList<PublishedPipelineMapping> Mappings { get; }
        User CreatedBy { get; }
        /// <summary>
        /// Nullable, so a published model can have no model version timestamp.
        /// </summary>
        DateTime? ModelVersionTimestamp { get; }
    }
}
