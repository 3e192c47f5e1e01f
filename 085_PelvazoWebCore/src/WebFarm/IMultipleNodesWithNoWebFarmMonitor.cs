/*
 * Declares a check for running on several nodes while the web farm is disabled.
 */
namespace Pelvazo.Web.Core.WebFarm
{
    public interface IMultipleNodesWithNoWebFarmMonitor
    {
        bool HasMultipleNodesButWebFarmDisabled();
    }
}
