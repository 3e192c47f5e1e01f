/*
 * Exposes the client object scripts as a sequence that is already ordered.
 */
using System.Linq;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.ScriptLoaders
{
    public interface IClientObjectScripts
    {
        IOrderedEnumerable<IScript> OrderedScripts { get; }
    }
}
