/*
 * Wraps a refresh token string in its own type, separate from other strings.
 */
namespace ObmeDor.Core.DataSources.OAuth
{
    using Pelvazo.Primitives;

    public class RefreshToken : TypedString
    {
        public RefreshToken(string value)
            : base(value)
        {
        }
    }
}
