/*
 * Declares an internal class with no members in this namespace.
 */
namespace GarmeFen.Portal.OptionItemTypes.Data
{
    internal class ClearHiddenCalculations
    {
    }
}
