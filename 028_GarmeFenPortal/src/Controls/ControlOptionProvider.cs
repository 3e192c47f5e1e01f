using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Option provider of one control type: its items' postbacks run the handlers the subclass maps
    /// on the bound control. The control is bound again on every request (Bind) and is not
    /// serialized with the provider.
    /// </summary>
    [Serializable]
    public abstract class ControlOptionProvider<T> : EventHandlingOptionProvider, IControlOptionProvider where T : Control
    {
        [NonSerialized]
        private T _control;

        protected ControlOptionProvider()
        {
        }

        protected ControlOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            OwnerClientId = info.GetString(nameof(OwnerClientId));
        }

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(OwnerClientId), OwnerClientId);
        }

        /// <summary>
        /// The client id of the control whose items these are, set by that control and kept with the provider, so
        /// its controllers know it on requests where no control is bound.
        /// </summary>
        public string OwnerClientId { get; set; }

        protected abstract IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(T control);

        public void Bind(T control)
        {
            _control = control;
        }

        protected override string ClientOwnerId => _control?.ClientID ?? OwnerClientId;

        // Nothing is handled until a control is bound for this request.
        public bool HandlesPostbackAction(Type type)
        {
            return _control != null && GetPostbackActions(_control).Any(a => a.Name == type);
        }

        public void HandlePostbackEvent(PelvazoOptionItemBase item)
        {
            if (_control == null)
            {
                return;
            }
            HandleEvent(_control, item, GetPostbackActions(_control), new OptionItemEventArgs());
        }
    }
}
