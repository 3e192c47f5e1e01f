/*
 * Supplies the CSS class that scopes resource styles to one view: "id" followed by the view state
 * key with all whitespace removed, so a key of "a b" gives "idab". The constructor rejects a null
 * view state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
    public class ResourceContentIdentifier : IResourceContentIdentifier
    {
        readonly IViewState _viewState;

        public ResourceContentIdentifier(IViewState viewState)
        {
            _viewState = viewState ?? throw new ArgumentNullException(nameof(viewState)); 
        }

        public string Class
        {
            get
            {
                return "id" + StringExtensions.RemoveAllWhitespace(_viewState.ViewStateKey.Value);
            }
        }
    }
}
