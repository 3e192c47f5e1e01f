/*
 * Lists the model's modules for the client: the injected factory turns each module into a
 * ModuleViewModel, and the list is sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    public class ModelModulesController : Controller
    {
        private readonly IModelResource modelResource;
        private readonly IModelModuleInfoViewModelFactory modelModuleInfoViewModelFactory;

        public ModelModulesController(
            IModelResource modelResource,
            IModelModuleInfoViewModelFactory modelModuleInfoViewModelFactory
        )
        {
            this.modelResource = modelResource;
            this.modelModuleInfoViewModelFactory = modelModuleInfoViewModelFactory;
        }

        /// <summary>
        /// Sorting is ordinal and case-insensitive, so "beta" and "Alpha" come out as Alpha, beta.
        /// AsEnumerable only types the ordered sequence as IEnumerable for JsonNetResult.
        /// </summary>
        public JsonNetResult<IEnumerable<ModuleViewModel>> Load() => JsonNetResult.Create(modelResource.Modules.Select(modelModuleInfoViewModelFactory.Create)
            .OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase)
            .AsEnumerable()
        );
    }
}
