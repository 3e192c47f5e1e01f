/*
 * An empty LoaderInfo subtype, dispatched by Match to dataEntryLoader.
 */
namespace ObmeDor.UI.Resources
{
    public class FromDataEntryLoaderInfo : LoaderInfo
    {

    }
}
