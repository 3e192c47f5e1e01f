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
        }

        protected abstract IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(T control);

        public void Bind(T control)
        {
            _control = control;
        }

        protected override string ClientOwnerId => _control?.ClientID;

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
