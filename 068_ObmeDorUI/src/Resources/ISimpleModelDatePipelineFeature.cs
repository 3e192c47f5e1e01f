/*
 * Reports through Enabled whether the simple model date pipeline feature is on.
 */
namespace ObmeDor.UI.Resources
{
    public interface ISimpleModelDatePipelineFeature
    {
        bool Enabled { get; }
    }
}
