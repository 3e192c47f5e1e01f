/*
 * Hands out one preview context per pipeline. A context is created the first time a pipeline is
 * requested and cached for every later request.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewContextProvider : IPreviewContextProvider
    {
        private IProcessingContextFactory _processingContextFactory;
        private IWarehouseOperationContext _warehouseOperationContext;
        private SourcePreviewSize _previewSize;
        /// <summary>
        /// Keyed by pipeline using IPipeline's equality. Entries are never removed, so a pipeline
        /// keeps the same context for as long as this provider lives.
        /// </summary>
        private readonly Dictionary<IPipeline, IPreviewContext> _previewContextLookup;

        public PreviewContextProvider(IProcessingContextFactory processingContextFactory,
            IWarehouseOperationContext warehouseOperationContext, SourcePreviewSize previewSize)
        {
            _processingContextFactory = processingContextFactory;
            _warehouseOperationContext = warehouseOperationContext;
            _previewSize = previewSize;

            _previewContextLookup = new Dictionary<IPipeline, IPreviewContext>();
        }

        public IPreviewContext GetPreviewContext(IPipeline pipeline)
        {
            IPreviewContext previewContext;
            if (_previewContextLookup.TryGetValue(pipeline, out previewContext)) return previewContext;
            // Every new context is created with this provider's command executor and preview size.
            // A second request for the same pipeline returns the cached instance instead of
            // creating another.
            var newPreviewContext =
                _processingContextFactory.CreateContextForPreview(pipeline,
                    _warehouseOperationContext.CommandExecutor, _previewSize);
            _previewContextLookup[pipeline] = newPreviewContext;
            return newPreviewContext;
        }
    }
}
