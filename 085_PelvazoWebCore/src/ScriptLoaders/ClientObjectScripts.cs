/*
 * Turns the injected client object builders into scripts through the given factory and exposes
 * them sorted by script Id.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.ScriptLoaders
{
    public abstract class ClientObjectScripts : IClientObjectScripts
    {
        private readonly IEnumerable<IClientObjectBuilder> _clientObjectBuilders;
        private readonly IClientObjectScriptFactory _scriptFactory;
        private IOrderedEnumerable<IScript>? _orderedScripts;

        protected ClientObjectScripts(IEnumerable<IClientObjectBuilder> clientObjectBuilders, IClientObjectScriptFactory scriptFactory)
        {
            _clientObjectBuilders = clientObjectBuilders;
            _scriptFactory = scriptFactory;
        }

        /// <summary>
        /// The ??= stores the ordered query, not its results. Because LINQ is deferred, each
        /// enumeration calls the factory again for every builder.
        /// </summary>
        public IOrderedEnumerable<IScript> OrderedScripts
            => _orderedScripts ??= _clientObjectBuilders
                .Select(_scriptFactory.CreateScript)
                .OrderBy(script => script.Id);
    }
}
