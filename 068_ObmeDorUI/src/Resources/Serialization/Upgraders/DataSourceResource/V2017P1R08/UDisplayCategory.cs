/*
 * Internal display category enum for this upgrade namespace, numbered from 0.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    internal enum UDisplayCategory
    {
        Web,
        Databases,
        Dynamics,
        Drivers,
        File,
        Sage
    }
}
