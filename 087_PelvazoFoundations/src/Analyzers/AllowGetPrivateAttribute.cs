using System;

namespace Pelvazo.Analyzers
{
    /// <summary>
    /// Marks a primary-constructor parameter whose captured value may be read from outside the class's
    /// own members (a marker for the code analyzers; it changes nothing at run time).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AllowGetPrivateAttribute : Attribute
    {
    }
}
