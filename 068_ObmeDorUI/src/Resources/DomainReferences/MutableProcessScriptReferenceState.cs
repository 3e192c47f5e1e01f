/*
 * Reference state for a mutable process script. PersistedProcessScriptReference builds one from
 * resource properties, and it passes its three values straight to DomainReferenceState.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public class MutableProcessScriptReferenceState : DomainReferenceState, IMutableProcessScriptReferenceState
    {
        public MutableProcessScriptReferenceState(DomainObjectId id, Guid resourceId, string name) : base(id, resourceId, name)
        {

        }
    }
}
