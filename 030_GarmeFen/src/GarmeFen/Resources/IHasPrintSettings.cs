/*
 * A printable resource whose print options can be read and replaced.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources
{
    public interface IHasPrintSettings : IPrintable
    {
        PrintOptions PrintSettings { get; set; }
    }
}
