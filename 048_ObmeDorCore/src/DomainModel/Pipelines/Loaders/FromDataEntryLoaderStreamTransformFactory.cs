/*
 * Builds the stream transforms applied to data-entry loaders: an AddTimestamp followed by a
 * LoaderOverrideTransform built from the loader's override settings. The process and schema
 * variants list the same pair in the same order, keeping generated schemas aligned with processed
 * rows.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IFromDataEntryLoaderStreamTransformFactory) })]
    public class FromDataEntryLoaderStreamTransformFactory : IFromDataEntryLoaderStreamTransformFactory
    {
        public IStreamProcessTransform CreateStreamProcessTransformForLoader(IFromDataEntryLoader loader) =>
            new CompositeStreamProcessTransform(
                new AddTimestamp(),
                new LoaderOverrideTransform(loader.OverrideSettings));

        public IStreamSchemaTransform CreateStreamSchemaTransformForLoader(IFromDataEntryLoader loader) =>
            new CompositeStreamSchemaTransform(
                new AddTimestamp(),
                new LoaderOverrideTransform(loader.OverrideSettings));

        // Overload for a loader state; it uses only its OverrideSettings.
        public IStreamSchemaTransform CreateStreamSchemaTransformForLoader(FromDataEntryLoaderState loader) =>
            new CompositeStreamSchemaTransform(
                new AddTimestamp(),
                new LoaderOverrideTransform(loader.OverrideSettings));
    }
}
