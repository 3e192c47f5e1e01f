/*
 * Exposes one settable static ILanguageProvider for the whole process; it is null until assigned.
 */
namespace GarmeFen.Core.Localization
{
    public class StaticLanguageProvider
    {
        public static ILanguageProvider Instance { get; set; }
    }
}
