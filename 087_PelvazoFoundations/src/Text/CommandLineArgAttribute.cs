using System;

namespace Pelvazo.Text
{
    /// <summary>The property is an argument of the command-line tool; <see cref="ExampleValue"/> is shown in its usage text.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class CommandLineArgAttribute : Attribute
    {
        public string ExampleValue { get; set; }
    }
}
