/*
 * Exposes, as one single-instance enumerable, every script gathered from the provided assemblies.
 * Gathering through AllAssemblyContent.GetContent with the assembly scripts provider waits until
 * the first enumeration, and the returned sequence is then kept.
 */
using Pelvazo.Attributes;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Content;
using System.Collections;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Scripts
{
  [SingleInstance(As = new[] { typeof(AllAssemblyScripts) })]
  public class AllAssemblyScripts : IEnumerable<IScript>
  {
    private readonly System.Lazy<IEnumerable<IScript>> _scripts;

    public AllAssemblyScripts(IPelvazoAssemblyProvider pelvazoAssemblyProvider, AssemblyScriptsProvider contentProvider)
    {
      // Lazy built from a delegate is thread-safe by default, so concurrent first enumerations
      // create the sequence only once.
      _scripts = new System.Lazy<IEnumerable<IScript>>(() => AllAssemblyContent.GetContent(pelvazoAssemblyProvider, contentProvider));
    }

    [MustDisposeResource]
    public IEnumerator<IScript> GetEnumerator() => _scripts.Value.GetEnumerator();

    [MustDisposeResource]
    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
  }
}
