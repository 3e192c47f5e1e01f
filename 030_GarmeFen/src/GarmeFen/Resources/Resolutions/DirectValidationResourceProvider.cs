/*
 * Keeps a list of resource ids for validation and exposes each as a new
 * ResourceReference<Resource>. It never asks for valid resources to be displayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

using Newtonsoft.Json;

using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Resolutions
{
    [UsedInTypeScript]
    public class DirectValidationResourceProvider : IResourceValidationProvider
    {
        [ForXmlSerializationOnly]
        public DirectValidationResourceProvider()
        {
        }

        public DirectValidationResourceProvider(IEnumerable<Guid> resourceIds)
        {
            // ToList copies the ids once, so later changes to the passed sequence do not reach
            // ResourceIds.
            ResourceIds = resourceIds.ToList();
        }

        [JsonIgnore]
        public bool DisplayValidResources => false;

        public List<Guid> ResourceIds { get; set; }

        [ScriptIgnore]
        [JsonIgnore]
        public IEnumerable<IResourceReference> ResourceReferences => ResourceIds.Select(id => new ResourceReference<Resource>(id));
    }
}
