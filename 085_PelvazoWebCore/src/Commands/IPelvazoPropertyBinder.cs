/*
 * Updates a named property of a model from a string value, returning a string.
 */
namespace Pelvazo.Web.Core.Commands
{
    public interface IPelvazoPropertyBinder
    {
        string UpdateProperty(object model, string name, string value);
    }
}
