/*
 * A single-instance factory used by the assembly scripts provider that wraps an assembly's named
 * resource in a new EmbeddedScript, with every script sharing the one injected text reader.
 */
using GarmeFen.Core;
using Pelvazo.Web.Core.Content;
using System.Reflection;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Scripts
{
  [SingleInstance(As = new[] { typeof(EmbeddedScriptFactory) })]
  public class EmbeddedScriptFactory : IAssemblyContentFactory<IScript>
  {
    private IEmbeddedTextReader _textReader;

    public EmbeddedScriptFactory(IEmbeddedTextReader textReader)
    {
      _textReader = textReader;
    }

    public IScript Get(Assembly assembly, string resourceName)
    {
      return new EmbeddedScript(resourceName, assembly, _textReader);
    }
  }
}
