/*
 * Lets a type render itself as a resource identifier string.
 */
namespace Pelvazo.Web.Core.Api
{
    public interface IResourceIdentifier
    {
        string ToResourceIdentifierString();
    }
}
