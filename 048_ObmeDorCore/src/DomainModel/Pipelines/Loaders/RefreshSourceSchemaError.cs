/*
 * A distinct string type that holds the text of a source schema refresh error.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class RefreshSourceSchemaError : TypedString
    {
        public RefreshSourceSchemaError(string value) : base(value)
        {
        }
    }
}
