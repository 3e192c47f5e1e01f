/*
 * Keeps the editing state of a publication rule: the connection chosen last, and the keys of two
 * child state pockets that hold the filter helper and the recipient slicer helper. Changing the
 * connection updates a helper only after its pocket has been initialized, so helpers are touched
 * only once their pockets exist.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class PublicationRuleViewState : QueryDesignViewState<PublicationRule>, IViewStateWithSlicer
    {
        private readonly string statePocketKey;
        private readonly IStatePocketProvider statePocketProvider;
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;

        public PublicationRuleViewState(PublicationRule resource, ViewStateKey viewStateKey, string statePocketKey,
            IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider)
            : base(resource, viewStateKey)
        {
            this.statePocketKey = statePocketKey;
            this.statePocketProvider = statePocketProvider;
            this.placeholderHelperProvider = placeholderHelperProvider;
        }

        public override void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            CurrentConnection = connection;

            // Pushes the rule's current filters, with the new connection, into the filters helper.
            // That helper must be a PublicationRuleFilterPlaceholderHelper, or the cast throws.
            if (placeholderHelperProvider.StatePocketHasBeenInitialized(FiltersStatePocketKey))
            {
                ((PublicationRuleFilterPlaceholderHelper)placeholderHelperProvider.ForStatePocket(FiltersStatePocketKey))
                    .SetFilter(Resource.Filters, connection);
            }

            // The recipient helper and the resource's RecipientSlicingConnection follow the new
            // connection only while the recipients slicer has no sets. Once sets exist, both keep
            // their earlier connection.
            if (Resource.RecipientsSlicer.Sets.None() && placeholderHelperProvider.StatePocketHasBeenInitialized(RecipientSlicesStatePocketKey))
            {
                ((PublicationRuleRecipientSlicerPlaceholderHelper)placeholderHelperProvider.ForStatePocket(RecipientSlicesStatePocketKey))
                    .Connection = connection;
            }
            
            if (Resource.RecipientsSlicer.Sets.None())
            {
                Resource.RecipientSlicingConnection = connection;
            }
        }

        [CanBeNull]
        public override QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            return null;
        }

        public ICubeConnectionInfo CurrentConnection { get; private set; }

        public string FiltersStatePocketKey => StatePocket.GetChildStatePocketKey("Filters");

        public string RecipientSlicesStatePocketKey => StatePocket.GetChildStatePocketKey("RecipientSlices");

        /// <summary>
        /// Looked up from the provider on each access, using the key given at construction. Both
        /// child pocket keys derive from it.
        /// </summary>
        private IStatePocket StatePocket => statePocketProvider.GetExisting(statePocketKey);
        
        public override Slicer Slicer => null;
    }
}
