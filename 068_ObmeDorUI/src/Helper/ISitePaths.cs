namespace ObmeDor.UI.Helper
{
    /// <summary>
    /// Folders of the site the modeller keeps its data-source packages in (ModellerModule reads it for PackagesPath and
    /// PackageVerificationDirectory; no file held it).
    /// </summary>
    public interface ISitePaths
    {
        /// <summary>The installed data-source packages.</summary>
        string Packages { get; }

        /// <summary>Where packages are put while they are verified.</summary>
        string PackageValidation { get; }
    }
}
