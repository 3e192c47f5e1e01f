/*
 * Describes a content location by its base path and its runtime path.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [RegisterAllImplementations]
    public interface IContentSource
    {
        string BasePath { get; }
        string RuntimePath { get; }
    }
}
