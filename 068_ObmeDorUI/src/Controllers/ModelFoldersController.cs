/*
 * Offers one read-locked JSON endpoint that returns the folder view models for the injected model
 * resource, leaving all construction to the factory.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.Read)]
    [ResourceController]
    public class ModelFoldersController : Controller
    {
        public ModelFoldersController(IModelResource modelResource, IModelFolderViewModelsFactory modelFolderViewModelsFactory)
        {
            this.modelResource = modelResource;
            this.modelFolderViewModelsFactory = modelFolderViewModelsFactory;
        }

        /// <summary>
        /// Returns whatever sequence the factory builds from modelResource; no filtering or
        /// ordering happens here.
        /// </summary>
        public JsonNetResult<IEnumerable<ModelFolderViewModel>> Load()
        {
            return JsonNetResult.Create(
                modelFolderViewModelsFactory.Create(modelResource)
            );
        }

        private IModelResource modelResource;
        private readonly IModelFolderViewModelsFactory modelFolderViewModelsFactory;
    }
}
