/*
 * A FromDataSourceLoaderInfo subtype that adds nothing; Match routes it to dataSourceQueryLoader.
 */
namespace ObmeDor.UI.Resources;

public class FromDataSourceQueryLoaderInfo : FromDataSourceLoaderInfo
{
}
