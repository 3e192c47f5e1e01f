/*
 * Plain data holders for a resolution step. A view state fixes its key and a cube-mapping provider
 * at construction, and two containers carry lists of model-server and cube connection mappings
 * with no logic of their own.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.DataSources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
    public class MapConnectionsViewState : IViewState
    {
        public ViewStateKey ViewStateKey { get; }
        public ICubeMappingProvider CubeMappingProvider { get; private set; }
        public MapConnectionsViewState(ViewStateKey viewStateKey, ICubeMappingProvider cubeMappingProvider)
        {
            ViewStateKey = viewStateKey;
            CubeMappingProvider = cubeMappingProvider;
        }
    }

    public class ClientConnectionMappings
    {
        public IEnumerable<ModelServerMapping> ModelServerMappings;
        public IEnumerable<ClientConnectionMapping> CubeMappings;
    }

    public class ModelServerMapping
    {
        public Guid ResourceId { get; set; }
        public string ResourceName { get; set; }
        public string ResourceUrl { get; set; }
        public string OriginalModelServerName { get; set; }

        /// <summary>
        /// Nullable, unlike ResourceId, so a mapping can exist with no model-server resource id
        /// set.
        /// </summary>
        public Guid? ModelServerResourceId { get; set; }
    }
}
