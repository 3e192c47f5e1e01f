using System;

namespace Pelvazo.DataSource.Api.CustomCapability
{
    /// <summary>
    /// Marks a method of a connector's capability interface as a remote procedure, registered and
    /// called under Procedure; the string must be unique across all capability procedures.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CapabilityProcedureAttribute : Attribute
    {
        public CapabilityProcedureAttribute(string procedure)
        {
            Procedure = procedure;
        }

        public string Procedure { get; }
    }
}
