/*
 * Extends a resource view with the paths of its Web Forms design and interactive user controls.
 */
namespace Pelvazo.Web.Core.Resources
{
    public interface IWebFormsResourceView : IResourceView
    {
        string DesignUserControlPath { get; }
        string InteractiveUserControlPath { get; }
    }
}
