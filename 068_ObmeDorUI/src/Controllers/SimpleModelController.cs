/*
 * Exposes three actions, each under a ReadWrite lock and each delegating to a single helper:
 * saving simple-model data sources, saving the model together with its data sources, and
 * configuring the model.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers {
    [Lock]
    [TypeScriptService]
    [ResourceController]
    public class SimpleModelController : Controller {
        readonly OldSimpleModelViewSaver _oldSimpleModelViewSaver;
        readonly ISimpleModelPreProcessConfigurator _simpleModelPreProcessConfigurator;

        public SimpleModelController(OldSimpleModelViewSaver oldSimpleModelViewSaver,
            ISimpleModelPreProcessConfigurator simpleModelPreProcessConfigurator) {
            _oldSimpleModelViewSaver = oldSimpleModelViewSaver;
            _simpleModelPreProcessConfigurator = simpleModelPreProcessConfigurator;
        }

        [Lock(LockType.ReadWrite)]
        public void SaveDataSources() {
            _oldSimpleModelViewSaver.SaveDataSources();
        }

        [Lock(LockType.ReadWrite)]
        public void SaveModelAndDataSources() {
            _oldSimpleModelViewSaver.SaveModelAndDataSources();
        }

        /// <summary>
        /// Allows 5 * 60 * 1000 = 300,000 ms, which is five minutes, for the async configuration
        /// before the request times out.
        /// </summary>
        [AsyncTimeout(5 * 60 * 1000)]
        [Lock(LockType.ReadWrite)]
        public async Task ConfigureModel() {
            // ConfigureAwait(false) skips resuming on the captured request context after the
            // await.
            await _simpleModelPreProcessConfigurator.ConfigureModel().ConfigureAwait(false);
        }
    }
}
