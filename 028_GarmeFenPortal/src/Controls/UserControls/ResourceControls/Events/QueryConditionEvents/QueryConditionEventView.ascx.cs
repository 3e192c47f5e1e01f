/*
 * Edits a query condition event that compares a left and a right formula with an operation chosen
 * from a dropdown. Each formula is designed in its own query placeholder through a helper. The
 * helper wraps that side's formula as the only member of a one-axis query and keeps its state in a
 * child state pocket keyed by side. On first load the helpers are built from the event; on
 * postbacks they are restored from their state pockets, and before rendering both are bound.
 * Designer changes in either placeholder are written back to the event's LeftFormula or
 * RightFormula. The dropdown's four condition types are stored on the event as an operator and a
 * transitional flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Events.QueryConditionEvents;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Collections;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents
{
    public partial class QueryConditionEventView : InteractiveResourceControl<QueryConditionEvent>, IExpressionTemplateEditor, IHasPlaceholders, IRefreshableView
    {
        /// <summary>
        /// Fixed identifiers for the two placeholders, assigned before the helpers are set up so
        /// they match across requests.
        /// </summary>
        private static readonly Guid LeftPlaceholderGuid = new Guid("3AB6BF1D-B9E6-4FF4-9F4D-52B89A93C89E");
        private static readonly Guid RightPlaceholderGuid = new Guid("F5B2F0A6-4FA6-4345-B125-8188BE962466");

        public static IEnumerable<string> StyleSheets => []; /* no additional stylesheets required */

        public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

        private QueryConditionQueryPlaceholderHelper _leftPlaceholderHelper;
        private QueryConditionQueryPlaceholderHelper _rightPlaceholderHelper;

        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Ableitung vom Controltyp")]
        protected TemplateInstanceStack TemplateInstanceStack;
        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Ableitung vom Controltyp")]
        protected DesignPlaceholderBin QueryPlaceholderBin;
        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Ableitung vom Controltyp")]
        protected QueryPlaceholder LeftFormulaPlaceholder;
        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Ableitung vom Controltyp")]
        protected DropDownList OperationDropDown;
        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Ableitung vom Controltyp")]
        protected QueryPlaceholder RightFormulaPlaceholder;

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            LeftFormulaPlaceholder.PlaceholderGuid = LeftPlaceholderGuid;
            RightFormulaPlaceholder.PlaceholderGuid = RightPlaceholderGuid;
            InitializePlaceholderHelpers();

            // Design placeholders are switched visible only on the first load; later requests keep
            // whatever state they have.
            if (FirstTimeLoaded)
            {
                ControlElementStates.DesignPlaceholdersVisible = true;
            }

            // Item values are enum names, which UpdateResource parses and PopulateControlValues
            // sets through ToString.
            OperationDropDown.Items.Clear();

            foreach (ConditionType conditionType in Enum.GetValues(typeof(ConditionType)))
            {
                OperationDropDown.Items.Add(new ListItem(conditionType.GetLocalized(), Enum.GetName(typeof(ConditionType), conditionType)));
            }
        }

        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            // Binding happens only when the control renders, after postback handling has updated
            // the helpers.
            _leftPlaceholderHelper.BindPlaceholders();
            _rightPlaceholderHelper.BindPlaceholders();
            base.OnPreRenderWhenRenderingSafe(e);
        }

        private void InitializePlaceholderHelpers()
        {
            // The first branch builds new helpers from the event's current formulas, connection,
            // controller and placeholder sizes. Otherwise, including a first load where helpers
            // already exist (as when ConnectionChanged calls this), the helpers are rebuilt from
            // their state pockets and re-attached to this request's placeholder controls.
            if (FirstTimeLoaded && _leftPlaceholderHelper == null)
            {
                _leftPlaceholderHelper = new QueryConditionQueryPlaceholderHelper(QueryConditionSide.Left, LeftFormulaPlaceholderHelperStatePocket, ResourceInstance.Connection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);
                _leftPlaceholderHelper.AddFormulaQueryPlaceholder(LeftFormulaPlaceholder);

                _rightPlaceholderHelper = new QueryConditionQueryPlaceholderHelper(QueryConditionSide.Right, RightFormulaPlaceholderHelperStatePocket, ResourceInstance.Connection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);
                _rightPlaceholderHelper.AddFormulaQueryPlaceholder(RightFormulaPlaceholder);
            }
            else
            {
                _leftPlaceholderHelper = new QueryConditionQueryPlaceholderHelper(LeftFormulaPlaceholderHelperStatePocket);
                _leftPlaceholderHelper.UpdateQueryPlaceholders([LeftFormulaPlaceholder]);

                _rightPlaceholderHelper = new QueryConditionQueryPlaceholderHelper(RightFormulaPlaceholderHelperStatePocket);
                _rightPlaceholderHelper.UpdateQueryPlaceholders([RightFormulaPlaceholder]);
            }

            // Set in both branches, so restored helpers also pick up the event's current
            // connection, which ConnectionChanged relies on.
            _leftPlaceholderHelper.Connection = ResourceInstance.Connection;
            _rightPlaceholderHelper.Connection = ResourceInstance.Connection;
        }

        private IStatePocket LeftFormulaPlaceholderHelperStatePocket => FormulaPlaceholderHelperStatePocket("Left");
        private IStatePocket RightFormulaPlaceholderHelperStatePocket => FormulaPlaceholderHelperStatePocket("Right");

        /// <summary>
        /// The side key becomes a child key of this control's state pocket, so left and right keep
        /// separate state. The resource reference is stored on every call, which is where each
        /// helper's ResourceInstance resolves the event it writes to.
        /// </summary>
        private IStatePocket FormulaPlaceholderHelperStatePocket(string key)
        {
            var leftStatePocket = StaticStatePocketProvider.GetOrCreate(StatePocket.GetChildStatePocketKey(key));
            leftStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = ResourceReference;
            return leftStatePocket;
        }

        public override void UpdateResource()
        {
            if (Enum.TryParse(OperationDropDown.SelectedValue, out ConditionType conditionType))
            {
                // The stored operator and transitional flag encode the four condition types: RisesAbove
                // and IsAbove map to GreaterThan, FallsBelow and IsBelow to LessThan, and only RisesAbove
                // and FallsBelow are transitional. An unparsable dropdown value leaves both unchanged.
                ResourceInstance.Operator = conditionType is ConditionType.RisesAbove or ConditionType.IsAbove ? QueryConditionOperator.GreaterThan : QueryConditionOperator.LessThan;
                ResourceInstance.IsTransitional = conditionType is ConditionType.RisesAbove or ConditionType.FallsBelow;
            }
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "ASP.NET bietet keine null Argumente an")]
        internal override void PopulateControlValues()
        {
            ConditionType conditionType;

            if (ResourceInstance.IsTransitional)
            {
                // Reverses the mapping in UpdateResource: transitional plus GreaterThan gives RisesAbove,
                // non-transitional plus LessThan gives IsBelow. Both methods must change together or a saved
                // event reloads with a different operator.
                conditionType = ResourceInstance.Operator == QueryConditionOperator.GreaterThan ? ConditionType.RisesAbove : ConditionType.FallsBelow;
            }
            else
            {
                // Any operator other than GreaterThan is shown as a below type, here IsBelow and
                // above FallsBelow.
                conditionType = ResourceInstance.Operator == QueryConditionOperator.GreaterThan ? ConditionType.IsAbove : ConditionType.IsBelow;
            }

            // ToString yields the enum name, the same form as the item values added in OnInitSafe.
            OperationDropDown.SelectedValue = conditionType.ToString();
        }

        public bool AllowTogglePlaceholders => false;

        public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

        [SuppressMessage("ApiDesign", "RS0030:Falsche Verwendung der ursprünglichen Methode verboten", Justification = "ExpectedException mit Pfadangabe")]
        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "ASP.NET bietet keine null Argumente an")]
        public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
        {
            // Only the left formula is searched; when the faulty part is not found there, the
            // right helper is used whether or not the part is actually on the right.
            var faultyQueryPartContainedInLeftFormula = QueryPart.FindQueryPart(ResourceInstance.LeftFormula.Components, diagnosis.FaultyQueryPartId) != null;
            QueryConditionQueryPlaceholderHelper helper = faultyQueryPartContainedInLeftFormula ? _leftPlaceholderHelper : _rightPlaceholderHelper;
            TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, helper);
        }

        public void RefreshDataContent()
        {
            // Refreshing only requests a partial update; the placeholders rebind in
            // OnPreRenderWhenRenderingSafe.
            this.RequestUpdate();
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "null nicht möglich")]
        internal override void ConnectionChanged()
        {
            base.ConnectionChanged();
            // The helpers are rebuilt after the base handles the change, and then an update is
            // requested so both placeholders render against the new connection.
            InitializePlaceholderHelpers();
            this.RequestUpdate();
        }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // The client component is keyed by this type's full name and receives the template
                // instance stack's client id.
                var descriptor = new ExtractableScriptControlDescriptor(typeof(QueryConditionEventView).FullName, ClientID);
                descriptor.AddProperty("TemplateInstanceStackId", TemplateInstanceStack.ClientID);

                return descriptor;
            }
        }
    }

    /// <summary>
    /// QueryCondition event
    /// </summary>
    [SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
    [SuppressMessage("Design", "CA1001:Eigentumsinhaber Klassen, die Datenträgerressourcen besitzen, sollten IDisposable implementieren", Justification = "Es gibt keine System.Drawing.Image-Eigentümer")]
    public class QueryConditionEventResourceView : InteractiveResourceView<QueryConditionEvent>, IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets => QueryConditionEventView.StyleSheets;

        public override IEnumerable<ResourceControlType> AdvertisedViewModes => [ResourceControlType.Interact];

        public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Events/QueryConditionEvents/QueryConditionEventView.ascx");

        protected override ContentPath DefaultIconPath => PortalContent.Controls_UserControls_ResourceControls_Events_QueryConditionEvents_QueryConditionEvent_svg;

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Unlike the conditional event view, this item is always offered, with no setting
                // gating it.
                yield return new ResourceSelectionItem(this, ResourceCategory.Publish, ResourceSelectionDisplayTargets.NewResource | ResourceSelectionDisplayTargets.AssociateWithResource, 200);
            }
        }

        public IconName IconName(ResourceProperties resourceProperties)
        {
            return IconNames.ComparisonEvent;
        }

        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }

        public bool CanSave => true;
        public bool AllowSaveAs => true;
    }

    /// <summary>
    /// Helper class to build MDX query for query placeholders on conditional tape detection
    /// </summary>
    class QueryConditionQueryPlaceholderHelper : CellSetQueryPlaceholderHelper
    {
        /// <param name="conditionSide">Wrapped the left or the right side of this event field</param>
        /// <param name="statePocket">statePocket from this event field</param>
        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "GetChildStatePocketKey darf nicht leer sein, ToString bleibt nicht leer")]
        public QueryConditionQueryPlaceholderHelper(QueryConditionSide conditionSide, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController, SerializableDictionary<Guid, int> placeholderSizes)
            : base(new AnalysisQuery(), statePocket, connection, tiesController, placeholderSizes)
        {
            Query = QueryConditionQuery.CreateWrapperQuery(ResourceInstance, conditionSide);
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "GetChildStatePocketKey darf nicht leer sein, ToString bleibt nicht leer")]
        public QueryConditionQueryPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "Init darf nicht null haben")]
        public void AddFormulaQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            // The placeholder is registered as a scalar expression field whose member is located
            // through GetFormulaMember.
            AddFormulaQueryPlaceholder(queryPlaceholder, FieldType.ScalarExpression, GetFormulaMember);
        }

        public override void ApplyDesignerQueryToBaseQuery()
        {
            // The base applies the designer query first, so the formula copied to the event is the
            // updated one.
            base.ApplyDesignerQueryToBaseQuery();
            UpdateResource();
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            // The event's formula is updated before the base builds the response, so the response
            // reflects the change.
            UpdateResource();
            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "Query wird am Ende von GetFormulaMember garantiert")]
        private void UpdateResource()
        {
            // The wrapper query's stored side decides which of the event's two formulas is
            // overwritten.
            Formula conditionsFormula = GetFormulaMember(Query).Formula;

            if (((QueryConditionQuery)Query).ConditionSide == QueryConditionSide.Left)
            {
                ResourceInstance.LeftFormula = conditionsFormula;
            }
            else
            {
                ResourceInstance.RightFormula = conditionsFormula;
            }
        }

        /// <summary>
        /// Delivers the formula member from query.
        /// </summary>
        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "Kann nicht null sein")]
        [SuppressMessage("Design", "CA1031:Ausnahmetypen nicht abfangen", Justification = "Exception types vary depending on cube connector and cell set query part structure")]
        private static FormulaMember GetFormulaMember(MdxQuery query)
        {
            // Reads the member from the first set of the first axis, the layout CreateWrapperQuery
            // builds; any other query type, set type or member type yields null.
            return (query as AnalysisQuery)?.Axes[0].Sets.Sets[0] is SetComponentContainerSet setContainerSet ? setContainerSet.Member.Value as FormulaMember : null;
        }

        /// <summary>
        /// Resolves the event through the helper's resource reference in writable form, so formula
        /// assignments change the event being edited.
        /// </summary>
        private QueryConditionEvent ResourceInstance => (QueryConditionEvent)ResourceReference.ResourceForWrite;
    }


    /// <summary>
    /// A query which wraps a queryCondition and provide the formula member via a set.
    /// </summary>
    [Serializable]
    internal class QueryConditionQuery : AnalysisQuery
    {
        /// <summary>
        /// Kept on the query itself, so a helper can still tell its side when it was restored from
        /// a state pocket.
        /// </summary>
        public QueryConditionSide ConditionSide
        {
            get;
            set;
        }

        [SuppressMessage("Design", "CA1062:Validiere Argumente von öffentlich zugänglichen Methoden", Justification = "resource bietet hier immer ein formula und null ist extern ausgeschlossen")]
        public static QueryConditionQuery CreateWrapperQuery(QueryConditionEvent resource, QueryConditionSide conditionSide)
        {
            QueryConditionQuery query = new QueryConditionQuery
            {
                ConditionSide = conditionSide
            };

            // The side decides whether the left or the right formula is wrapped.
            Formula conditionFormula = conditionSide == QueryConditionSide.Left ? resource.LeftFormula : resource.RightFormula;

            var conditionFormulaMember = new FormulaMember(conditionFormula)
            {
                TemplateFieldContainer = true
            };

            // A single columns axis holds the formula member's set; GetFormulaMember depends on
            // this exact position, so both must change together.
            query.Axes.Add(new Axis(AxisEnum.Columns) { Sets = { Sets = { conditionFormulaMember.ToSet() } } });

            return query;
        }
    }
}
