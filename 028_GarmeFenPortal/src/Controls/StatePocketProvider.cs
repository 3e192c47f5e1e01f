using System.Web.SessionState;
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    ///   <para>
    /// Implementation of <see cref="IStatePocketProvider"/> that uses <see cref="SessionStatePocket"/>
    ///   </para>
    ///   <para>
    /// Used to get or create access to SessionStatePockets in the portal.
    ///   </para>
    /// </summary>
    /// <seealso cref="SessionStatePocket"/>
    [SingleInstance(As = new[] { typeof(IStatePocketProvider) })]
    public class StatePocketProvider : IStatePocketProvider
    {
        // The flag passed is true here, false in GetStatePocketSafe, and absent in GetExisting;
        // these three differ only in how the pocket is built.
        public IStatePocket GetOrCreateStatePocket(string statePocketKey)
        {
            return new SessionStatePocket(statePocketKey, true);
        }

        public IStatePocket GetStatePocketSafe(string statePocketKey)
        {
            return new SessionStatePocket(statePocketKey, false);
        }

        public IStatePocket GetExisting(string statePocketKey)
        {
            return new SessionStatePocket(statePocketKey);
        }
    }
}
