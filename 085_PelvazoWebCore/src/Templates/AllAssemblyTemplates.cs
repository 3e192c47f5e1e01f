/*
 * Exposes all templates found across the assemblies from the assembly provider as one enumerable
 * sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.Templates;

[SingleInstance(As = [typeof(AllAssemblyTemplates)])]
public class AllAssemblyTemplates(
    IPelvazoAssemblyProvider pelvazoAssemblyProvider,
    AssemblyTemplateProvider contentProvider) : IEnumerable<ITemplate>
{
    /// <summary>
    /// The scan through AllAssemblyContent runs on the first enumeration only; later enumerations
    /// of this single instance reuse the same sequence.
    /// </summary>
    private readonly Lazy<IEnumerable<ITemplate>> _templates = new(() => AllAssemblyContent.GetContent(pelvazoAssemblyProvider, contentProvider));

    [MustDisposeResource]
    public IEnumerator<ITemplate> GetEnumerator() =>
        _templates.Value.GetEnumerator();

    [MustDisposeResource]
    IEnumerator IEnumerable.GetEnumerator() =>
        GetEnumerator();
}
