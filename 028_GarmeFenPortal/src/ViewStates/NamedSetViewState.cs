/*
 * Keeps the editing state of a named set in the query designer. Connection changes, diagnostics
 * and the slicer are all routed through the placeholder helper the provider returns for this
 * state's pocket key, and that helper is fetched anew on every call.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class NamedSetViewState : QueryDesignViewState<PelvazoNamedSet>
    {
        private readonly string statePocketKey;
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public NamedSetViewState(PelvazoNamedSet resource, ViewStateKey viewStateKey, string statePocketKey, 
            IPlaceholderHelperProvider placeholderHelperProvider) : base(resource, viewStateKey)
        {
            this.statePocketKey = statePocketKey;
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public override void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            ((OlapResource)Resource).Connection = connection;
            // The resource must be an OlapResource, or the cast above throws. The helper receives
            // the same connection, so its queries match the resource.
            PlaceholderHelper().Connection = connection;
        }

        public override QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            return new QueryPlaceholderDiagnosis(PlaceholderHelper(), PlaceholderHelper().Query.LastDiagnosableException);
        }
        
        /// <summary>
        /// Only a slicer placeholder helper has a slicer; any other helper gives null.
        /// </summary>
        public override Slicer Slicer => PlaceholderHelper() is SlicerQueryPlaceholderHelper sph ? sph.ResourceInstance : null;

        private PlaceholderHelper PlaceholderHelper()
        {
            return placeholderHelperProvider.ForStatePocket(statePocketKey);
        }
    }
}
