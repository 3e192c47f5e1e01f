/*
 * Serves as the base for option providers that route option-item events to handlers looked up by
 * item name. Derived providers are built through Create, which sets the state pocket before
 * calling Init. Each HandleControllerEvent overload gets its mappings from GetControllerActions,
 * passes the item through Update, and runs the first mapping whose Name matches. Handler
 * exceptions are reported through EventManager rather than rethrown. Serialization stores the
 * state pocket together with its runtime type.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using Pelvazo.Reflection;
using Pelvazo.Security;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls
{
    [Serializable]
    public abstract class EventHandlingOptionProvider : OptionProviderBase
    {
        protected IStatePocket ControlStatePocket { get; private set; }

        protected EventHandlingOptionProvider()
        {
        }

        protected EventHandlingOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The concrete type is read first so the pocket can be deserialized as that type
            // rather than as the interface.
            var type = info.GetValue("ControlStatePocket_type", typeof(Type)) as Type;
            if (type == null)
            {
                throw new SerializationException("Failed to retrieve ControlStatePocket type");
            }

            ControlStatePocket = info.GetValue("ControlStatePocket", type) as IStatePocket;
        }

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Storing the runtime type lets the deserializing constructor ask for the exact type;
            // a null pocket makes this GetType call throw.
            info.AddValue("ControlStatePocket_type", ControlStatePocket.GetType());
            info.AddValue("ControlStatePocket", ControlStatePocket);
        }

        /// <summary>
        /// Called by Create only after ControlStatePocket is assigned, so overrides can rely on it.
        /// </summary>
        protected virtual void Init()
        {
        }

        protected abstract IEnumerable<PelvazoOptionItemMapping> GetControllerActions();

        /// <summary>
        /// Gets the client event mappings.
        /// </summary>
        /// <param name="control">The control.</param>
        public virtual IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            // The default yields no mappings.
            yield break;
        }

        public void HandleControllerEvent(PelvazoOptionItemBase item, OptionItemEventArgs customEventArgs)
        {
            var controllerActions = GetControllerActions();
            HandleEvent(this, item, controllerActions, customEventArgs);
        }

        public void HandleControllerEvent(string itemJson, OptionItemEventArgs customEventArgs)
        {
            // ReSharper disable once Obsolete
            var item = LegacyWebFormsSerializer.LegacyParseJson<PelvazoOptionItemBase>(itemJson);
            HandleControllerEvent(item, customEventArgs);
        }

        public void HandleControllerEvent(string itemJson)
        {
            // Supplies fresh default event args.
            HandleControllerEvent(itemJson, new OptionItemEventArgs());
        }

        protected void HandleEvent(object sender, PelvazoOptionItemBase item, IEnumerable<PelvazoOptionItemMapping> actions, OptionItemEventArgs eventArgs)
        {
            // The item returned by Update replaces the original, so the name lookup and the
            // handler both see the updated item.
            item = Update(item);

            // Only the first mapping with a matching name runs; if none matches, nothing happens.
            var controllerAction = actions.FirstOrDefault(a => a.Name == item.Name);

            if (controllerAction != null)
            {
                try
                {
                    eventArgs.Item = item;
                    controllerAction.Handler.Invoke(sender, eventArgs);
                }
                catch (Exception ex)
                {
                    // DebugMdxException is not logged, but it is still reported through
                    // EventManager below.
                    if (!(ex is DebugMdxException))
                    {
                        Log.Error(ex, "Error executing ribbon item {RibbonItem}", item);
                    }

                    EventManager.Current.InvokeErrorOccurred(this, ex.Message);
                }
            }
        }

        /// <summary>
        /// Creates the control event handler instance.
        /// </summary>
        /// <param name="statePocket">The state pocket.</param>
        internal static T Create<T>(IStatePocket statePocket) where T : EventHandlingOptionProvider, new()
        {
            var instance = new T();
            // Must come before Init, which may depend on the pocket.
            instance.ControlStatePocket = statePocket;
            instance.Init();

            return instance;
        }
    }
}
