/*
 * Supplies the scripts of one assembly by asking AllAssemblyContent for its "js" resources. Each
 * resource is turned into a script through the embedded script factory.
 */
using Pelvazo.Web.Core.Content;
using System.Collections.Generic;
using System.Reflection;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Scripts
{
  [SingleInstance(As = new[] { typeof(AssemblyScriptsProvider) })]
  public class AssemblyScriptsProvider : IAssemblyContentProvider<IScript>
  {
    private EmbeddedScriptFactory _contentFactory;

    public AssemblyScriptsProvider(EmbeddedScriptFactory contentFactory)
    {
      _contentFactory = contentFactory;
    }

    public IEnumerable<IScript> GetAllContent(Assembly assembly)
    {
      return AllAssemblyContent.GetAssemblyContent(assembly, "js", _contentFactory);
    }
  }
}
