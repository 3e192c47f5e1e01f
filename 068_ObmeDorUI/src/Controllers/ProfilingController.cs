/*
 * Reads and clears column profiling information for one step of the pipeline injected into the
 * controller. Both actions wrap the string column id in ColumnId and pass it along with the step
 * id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models.Profiling;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.None)]
    [ResourceController]
    [TypeScriptService]
    public class ProfilingController : Controller
    {
        private readonly ColumnProfilingGenerator _profilingGenerator;
        private readonly IClearColumnDataInfoUpdater _clearColumnDataInfoUpdater;
        /// <summary>
        /// Injected by the container; both actions work on this instance rather than on a pipeline
        /// chosen by the request.
        /// </summary>
        private readonly ObmeDor.Core.DomainModel.Pipelines.IPipeline _pipeline;

        public ProfilingController(
            ColumnProfilingGenerator profilingGenerator,
            IClearColumnDataInfoUpdater clearColumnDataInfoUpdater,
            ObmeDor.Core.DomainModel.Pipelines.IPipeline pipeline)
        {
            _profilingGenerator = profilingGenerator;
            _clearColumnDataInfoUpdater = clearColumnDataInfoUpdater;
            _pipeline = pipeline;
        }

        /// <summary>
        /// The generator's result is handed straight to JsonNetResult.Create, with no await in this
        /// method.
        /// </summary>
        public Task<JsonNetResult<IProfilingResultViewModel>> ProfilingInformation(
            string columnId,
            Guid stepId,
            CancellationToken cancellationToken) =>
            JsonNetResult.Create(
                _profilingGenerator.Generate(
                    _pipeline, 
                    stepId, 
                    new ColumnId(columnId), 
                    cancellationToken));

        /// <summary>
        /// The only action with a ReadWrite lock, unlike the class-level None.
        /// </summary>
        [Lock(LockType.ReadWrite)]
        public void ClearProfiling(string columnId, Guid stepId)
        {
            // Argument order differs from Generate: the column id comes before the step id here.
            _clearColumnDataInfoUpdater.ClearColumnDataInfo(
                _pipeline, 
                new ColumnId(columnId), 
                stepId);
        }
    }
}
