/*
 * Saves a view state under its own key, so callers need not pass the key separately.
 */
using System;
using Pelvazo.Primitives;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public static class ViewStateRepositoryExtensions
    {
        public static void Save(this IViewStateRepository repository, IViewState viewState)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            // The save key is the view state's ViewStateKey converted by an explicit string cast.
            repository.Save((string)viewState.ViewStateKey, viewState);
        }
    }
}
