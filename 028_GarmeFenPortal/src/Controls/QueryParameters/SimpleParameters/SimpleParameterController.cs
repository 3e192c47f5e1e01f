/*
 * Keeps a query-part container in a state pocket and converts its top-level parts into client
 * parameters, or writes one client value back into the matching part. On the first load of the
 * containing control, SetupParameters creates a child state pocket under that control's pocket and
 * stores the container in it. Later requests build a new controller on that same pocket key, so
 * the stored container is the only state shared between calls. On every load the view is given the
 * child pocket key, and this requires the parent pocket to exist already.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public class SimpleParameterController : Controller
    {
        public static readonly string ParametersStatePocketKeyKey = "ParametersStatePocket";
        private IClientParameterFactory clientParameterFactory;
        private const string QueryPartContainerKey = "QueryPartContainer";

        public SimpleParameterController(string statePocketKey,
            IClientParameterFactory clientParameterFactory) : base(statePocketKey)
        {
            this.clientParameterFactory = clientParameterFactory;
        }

        /// <summary>
        /// When nothing has been stored yet, this yields an empty sequence, so GetParameters
        /// returns an empty parameter list instead of failing.
        /// </summary>
        private IEnumerable<IQueryPart> QueryParts
            =>
            QueryPartContainer == null
                ? Enumerable.Empty<IQueryPart>()
                : QueryPartContainer.TopLevelQueryParts();

        protected IQueryPartContainer QueryPartContainer
        {
            // The `as` cast means a missing entry, or one of another type, reads as null, and
            // QueryParts then treats it as empty.
            get => StatePocket[QueryPartContainerKey] as IQueryPartContainer;
            set => StatePocket[QueryPartContainerKey] = value;
        }

        public ActionCollection GetParameters()
        {
            // ToList evaluates the factory now, so the action carries a fixed list rather than a
            // lazy query over the state pocket.
            var clientParameters = clientParameterFactory.Create(QueryParts).ToList();
            return new ActionCollection {{ClientAction.RepopulateParametersAction, new UpdateParametersInfo {Parameters = clientParameters}}};
        }

        public void SetParameterValue(ClientParameter clientParameter)
        {
            // The direct cast throws InvalidCastException if the part found by this id is not a
            // TypedTemplateInstance.
            var parameter = (TypedTemplateInstance) QueryPart.FindQueryPart(QueryParts, clientParameter.TemplateInstanceId);
            clientParameter.SetValue(parameter);
            // The part is flagged as modified only after the client value has been applied to it.
            QueryPart.SetModified(parameter, true);
        }

        /// <summary>
        /// For creating the controller on first page load, and sending down the controllerStatePocketKey to the view.
        /// </summary>
        /// <param name="containerResourceControl">The containing snippet or dataview (not the report)</param>
        /// <param name="simpleParameters">The view itself</param>
        public static void SetupParameters(ResourceControl containerResourceControl,
            SimpleParameterView simpleParameters)
        {
            // Only the first load creates and fills the pocket. Later loads reuse what is already
            // stored under the parent key.
            if (containerResourceControl.FirstTimeLoaded)
            {
                SetupParameters(containerResourceControl.StatePocketKey,
                    (IQueryPartContainer)containerResourceControl.ResourceInstanceGeneric);
            }

            // The child key is derived from the same parent key and ParametersStatePocketKeyKey as
            // in the private overload, so the view and later controllers address the pocket that
            // overload filled.
            simpleParameters.ControllerStatePocketKey = StaticStatePocketProvider
                .GetExisting(containerResourceControl.StatePocketKey)
                .GetChildStatePocketKey(ParametersStatePocketKeyKey);
        }

        private static void SetupParameters(string parentStatePocketKey, IQueryPartContainer resource)
        {
            // GetOrCreate makes the child pocket if needed. The new ClientParameterFactory is
            // never used here, because this controller only stores the container and is then
            // dropped.
            var newController =
                new SimpleParameterController(
                    StaticStatePocketProvider.GetOrCreate(StaticStatePocketProvider.GetExisting(parentStatePocketKey)
                        .GetChildStatePocketKey(ParametersStatePocketKeyKey)).StatePocketKey, new ClientParameterFactory());
            // The setter writes into the state pocket, so the container outlives this short-lived
            // controller.
            newController.QueryPartContainer = resource;
        }
    }
}
