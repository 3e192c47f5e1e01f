namespace Pelvazo.Utilities
{
    /// <summary>
    /// Fixed text conventions for generated SQL, independent of the machine it runs on. Its callers
    /// reach it through the alias "using Formatting = Pelvazo.Utilities.Formatting;". It is held
    /// here, by its only user, and kept internal: as a public type of the Pelvazo.Utilities assembly
    /// it would make "Formatting.Indented" ambiguous in the files that import Pelvazo.Utilities
    /// together with Newtonsoft.Json or System.Xml.
    /// </summary>
    internal static class Formatting
    {
        /// <summary>
        /// CR LF, whatever Environment.NewLine is, so generated scripts read the same on every host.
        /// </summary>
        public const string WindowsLineEnding = "\r\n";
    }
}
