/*
 * Keeps the editing state of a calculated member in the query designer. Connection changes,
 * diagnostics and the slicer all go through the placeholder helper that the provider returns for
 * this state's pocket key. That helper is looked up again on every call, so the state itself holds
 * only the key and the provider.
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
    public class CalculatedMemberViewState : QueryDesignViewState<PelvazoCalculatedMember>
    {
        private readonly string statePocketKey;
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public CalculatedMemberViewState(PelvazoCalculatedMember resource, ViewStateKey viewStateKey, string statePocketKey, 
            IPlaceholderHelperProvider placeholderHelperProvider) : base(resource, viewStateKey)
        {
            this.statePocketKey = statePocketKey;
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public override void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            ((OlapResource)Resource).Connection = connection;
            // The resource must be an OlapResource, or the cast above throws. The helper then
            // receives the same connection, so the resource and the helper agree.
            PlaceholderHelper().Connection = connection;
        }

        public override QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            return new QueryPlaceholderDiagnosis(PlaceholderHelper(), PlaceholderHelper().Query.LastDiagnosableException);
        }
        
        public override Slicer Slicer => PlaceholderHelper() is SlicerQueryPlaceholderHelper sph ? sph.ResourceInstance : null;
        
        private PlaceholderHelper PlaceholderHelper()
        {
            return placeholderHelperProvider.ForStatePocket(statePocketKey);
        }
    }
}
