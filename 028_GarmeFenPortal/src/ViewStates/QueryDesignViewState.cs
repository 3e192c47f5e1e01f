/*
 * Base for query designer view states over resources with cube connections. Each instance owns one
 * QueryDesignState created with it and forwards Connections to the resource. Connection switching,
 * diagnosis and the slicer are left to subclasses.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public abstract class QueryDesignViewState<T> : ResourceViewState<T>, IQueryDesignViewState
        where T : Resource, IHasCubeConnections
    {
        protected QueryDesignViewState(T resource, ViewStateKey viewStateKey) : base(resource, viewStateKey)
        {
        }

        public QueryDesignState QueryDesign { get; } = new QueryDesignState();

        public IEnumerable<ICubeConnectionInfo> Connections => Resource.Connections;
        public abstract void SetCurrentConnection(ICubeConnectionInfo connection);
        public abstract QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis();
        public abstract Slicer Slicer { get; }
    }
}
