/*
 * Strongly typed string holding a template's text.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core.Templates;

public class TemplateContent(string value) : TypedString(value)
{
}
