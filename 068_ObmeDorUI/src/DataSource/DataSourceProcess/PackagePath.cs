/*
 * Wraps a string as its own PackagePath type, built on TypedString.
 */
#nullable enable

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Pelvazo.Primitives;

    public class PackagePath : TypedString
    {
        public PackagePath(string value)
            : base(value)
        {
        }
    }
}
