/*
 * Wraps an access token string in its own type, separate from other strings.
 */
namespace ObmeDor.Core.DataSources.OAuth
{
    using Pelvazo.Primitives;

    public class AccessToken : TypedString
    {
        public AccessToken(string value)
            : base(value)
        {
        }
    }
}
