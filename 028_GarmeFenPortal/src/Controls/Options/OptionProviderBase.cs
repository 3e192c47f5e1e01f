using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Base of the option (ribbon/menu) providers: builds its items once (GetItems) and keeps them
    /// until MarkAsDirty; registers itself with the page's GlobalOptions, which merges the items of
    /// the advertising providers into the ribbon.
    /// </summary>
    [Serializable]
    public abstract class OptionProviderBase : IOptionProvider, ISerializable
    {
        [NonSerialized]
        private List<PelvazoOptionItemBase> _items;

        protected OptionProviderBase()
        {
            GlobalOptions.ForPageKey(PageKey.Current).Register(this);
        }

        protected OptionProviderBase(SerializationInfo info, StreamingContext context)
        {
            GlobalOptions.ForPageKey(PageKey.Current).Register(this);
        }

        protected abstract IEnumerable<PelvazoOptionItemBase> GetItems();

        /// <summary>Whether this provider's items are shown (in the ribbon) now.</summary>
        public virtual bool Advertising => true;

        /// <summary>Whether the items belong to a pane's control (false: to the page itself).</summary>
        protected virtual bool DisplayedInPane => true;

        /// <summary>The client id of the control the items belong to (null: none).</summary>
        protected virtual string ClientOwnerId => null;

        public IEnumerable<PelvazoOptionItemBase> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = GetItems().ToList();
                    SetClientOwnerIdRecursive(_items);
                }
                return _items;
            }
        }

        /// <summary>The items are built again on the next read; the page's ribbon is rebuilt too.</summary>
        public void MarkAsDirty()
        {
            _items = null;
            GlobalOptions.ForPageKey(PageKey.Current).MarkAdvertisingAsDirty();
        }

        public void SetClientOwnerIdRecursive(IEnumerable<PelvazoOptionItemBase> items)
        {
            if (ClientOwnerId != null)
            {
                PelvazoOptionItemBase.SetOwnerIds(items, ClientOwnerId);
            }
        }

        /// <summary>
        /// Copies the client's state of an item (checked, enabled, value) onto this provider's item
        /// with the same id and returns it; an item this provider doesn't hold is returned as is.
        /// </summary>
        public PelvazoOptionItemBase Update(PelvazoOptionItemBase item)
        {
            var own = Items.TreePreorder(i => i.Items).FirstOrDefault(i => i.Id == item.Id);
            if (own == null)
            {
                return item;
            }
            own.Update(item);
            return own;
        }

        public void Update(IEnumerable<PelvazoOptionItemBase> items)
        {
            items.ForEach(i => Update(i));
        }

        /// <summary>The first item (menus searched through) of the given option type, so a service can sync its state.</summary>
        public PelvazoOptionItemBase Find(Type name)
        {
            return Items.TreePreorder(i => i.Items).FirstOrDefault(i => i.Name == name);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
