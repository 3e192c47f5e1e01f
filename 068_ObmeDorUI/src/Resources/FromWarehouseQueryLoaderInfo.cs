/*
 * An empty LoaderInfo subtype, dispatched by Match to warehouseQueryLoader.
 */
namespace ObmeDor.UI.Resources
{
    public class FromWarehouseQueryLoaderInfo : LoaderInfo
    {
    }
}
