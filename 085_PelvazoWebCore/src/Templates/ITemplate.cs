/*
 * Declares a template that exposes its content.
 */
namespace Pelvazo.Web.Core.Templates
{
    public interface ITemplate
    {
        TemplateContent Content { get; }
    }
}
