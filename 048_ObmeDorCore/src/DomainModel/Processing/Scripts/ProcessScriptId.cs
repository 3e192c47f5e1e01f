/*
 * Typed GUID naming a process script; the parameterless constructor generates a fresh random one.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class ProcessScriptId : TypedGuid
    {
        public ProcessScriptId() : this(Guid.NewGuid())
        {

        }

        public ProcessScriptId(Guid value) : base(value)
        {

        }
    }
}
