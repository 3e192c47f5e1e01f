/*
 * Template backed by an embedded resource; each read of Content fetches the text again and wraps
 * it in a new TemplateContent.
 */
using System.Reflection;
using GarmeFen.Core;

namespace Pelvazo.Web.Core.Templates;

public class EmbeddedTemplate(Assembly assembly,
                              string resourceName,
                              IEmbeddedTextReader textReader) : ITemplate
{
    public TemplateContent Content => new(textReader.GetText(assembly, resourceName));
}
