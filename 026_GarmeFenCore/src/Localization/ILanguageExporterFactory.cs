namespace GarmeFen.Core.Localization
{
    /// <summary>
    /// One exporter is returned per requested locale.
    /// </summary>
    public interface ILanguageExporterFactory
    {
        /// <summary>
        /// Returns an exporter of a language based on the locale
        /// </summary>
        ILanguageExporter GetExporter(string locale);
    }
}
