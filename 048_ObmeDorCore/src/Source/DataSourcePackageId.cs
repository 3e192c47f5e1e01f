/*
 * Typed string for a data source package ID whose constructor rejects null or empty input with a
 * dedicated exception.
 */
using System;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.Source;

public class DataSourcePackageId : TypedString
{
    public DataSourcePackageId(string value)
        : base(value.NullIfEmpty() ?? throw new EmptyDataSourcePackageIdException())
    {
    }
}

public class EmptyDataSourcePackageIdException : Exception
{
    public EmptyDataSourcePackageIdException()
        : base("The data source package ID can't be empty or null")
    {
    }
}
