/*
 * A LoaderInfo subtype naming its source pipeline as a DependencyInfo.
 */
namespace ObmeDor.UI.Resources
{
    public class FromPipelineLoaderInfo : LoaderInfo
    {
        public DependencyInfo SourcePipeline { get; set; }
    }
}
