/*
 * Creates an EmbeddedTemplate for a named resource in an assembly, sharing the injected text
 * reader; no text is read until Content is accessed.
 */
using System.Reflection;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.Templates;

[SingleInstance(As = [typeof(EmbeddedTemplateFactory)])]
public class EmbeddedTemplateFactory(IEmbeddedTextReader embeddedTextReader) : IAssemblyContentFactory<ITemplate>
{
    public ITemplate Get(Assembly assembly, string resourceName) =>
        new EmbeddedTemplate(assembly, resourceName, embeddedTextReader);
}
