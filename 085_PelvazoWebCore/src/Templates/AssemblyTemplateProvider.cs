/*
 * Picks the embedded resources that AllAssemblyContent matches for "html" and keeps those whose
 * text begins with "<template". The filter reads each candidate's text through Content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.Templates;

[SingleInstance(As = [typeof(AssemblyTemplateProvider)])]
public class AssemblyTemplateProvider(EmbeddedTemplateFactory contentFactory)
    : IAssemblyContentProvider<ITemplate>
{
    public IEnumerable<ITemplate> GetAllContent(Assembly assembly) =>
        AllAssemblyContent.GetAssemblyContent(assembly, "html", contentFactory)
        .Where(template => template.Content.Value.StartsWith("<template"));
}
