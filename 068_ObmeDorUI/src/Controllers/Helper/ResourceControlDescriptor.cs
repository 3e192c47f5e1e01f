/*
 * Immutable holder for a resource control's id, view state key and optional client key. All three
 * are set once through the constructors and exposed through read-only properties.
 */
using System;

namespace ObmeDor.UI.Controllers.Helper
{
    public class ResourceControlDescriptor
    {
        private Guid _id;
        private Guid _viewStateKey;
        private string _clientKey;

        public ResourceControlDescriptor(Guid id, Guid viewStateKey, string clientKey)
        {
            this._id = id;
            this._viewStateKey = viewStateKey;
            this._clientKey = clientKey;
        }

        /// <summary>
        /// Shorthand for descriptors without a client key; ClientKey then returns null.
        /// </summary>
        public ResourceControlDescriptor(Guid id, Guid viewStateKey) : this(id, viewStateKey, null)
        {
        }

        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        public string ClientKey
        {
            get
            {
                return this._clientKey;
            }
        }

        public Guid ViewStateKey
        {
            get
            {
                return this._viewStateKey;
            }
        }
    }
}
