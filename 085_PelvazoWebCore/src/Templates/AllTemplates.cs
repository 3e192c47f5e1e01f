/*
 * Enumerates the assembly templates followed by one template from each registered builder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Templates;

[SingleInstance(As = [typeof(AllTemplates)])]
public class AllTemplates(
    AllAssemblyTemplates assemblyContent,
    IEnumerable<ITemplateBuilder> contentBuilders) : IEnumerable<ITemplate>
{
    [MustDisposeResource]
    IEnumerator IEnumerable.GetEnumerator() =>
        GetEnumerator();

    /// <summary>
    /// Select is deferred, so Build runs on every builder each time the sequence is enumerated,
    /// after the assembly templates.
    /// </summary>
    [MustDisposeResource]
    public IEnumerator<ITemplate> GetEnumerator() =>
        assemblyContent.Concat(contentBuilders.Select(b => b.Build()))
        .GetEnumerator();
}
