/*
 * Uses the display name's default-culture value as the tabular cube name.
 */
namespace ObmeDor.Core.DomainModel
{
    public static class ModelNameExtensions
    {
        public static string TabularCubeName(this IModelName name) => name.Display.DefaultCultureValue;
    }
}
