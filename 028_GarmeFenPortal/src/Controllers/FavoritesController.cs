/*
 * Exposes the current favorites repository to the client: one action reports whether a resource ID
 * is a favorite as JSON, and two actions add or remove a batch of IDs and return an empty body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class FavoritesController : Controller
    {
        private readonly IFavoritesRepository _favoritesRepository;

        public FavoritesController(
            IFavoritesRepository favoritesRepository)
        {
            _favoritesRepository = favoritesRepository;
        }

        public JsonNetResult<bool> IsFavorite(Guid id)
        {
            bool isFavorite = _favoritesRepository.IsFavorite(id);

            return JsonNetResult.Create(isFavorite);
        }

        public ActionResult Add(IEnumerable<Guid> resourceIds)
        {
            // ToList materializes the posted IDs once before the repository sees them; a null
            // collection makes ToList throw ArgumentNullException.
            _favoritesRepository.Add(resourceIds.ToList());
            return new EmptyResult();
        }

        public ActionResult Remove(IEnumerable<Guid> resourceIds)
        {
            _favoritesRepository.Remove(resourceIds.ToList());
            return new EmptyResult();
        }
    }
}
