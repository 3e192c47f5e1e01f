// Part of the WampSharp stand-in (not served here): marks a method as a remote procedure under a URI.
using System;

namespace WampSharp.V2.Rpc
{
    /// <summary>
    /// The method is registered (callee side) or called (callee proxy side) under <see cref="Procedure"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class WampProcedureAttribute : Attribute
    {
        public WampProcedureAttribute(string procedure)
        {
            Procedure = procedure;
        }

        public string Procedure { get; }
    }
}
