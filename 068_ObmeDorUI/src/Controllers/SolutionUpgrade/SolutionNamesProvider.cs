/*
 * Derives every solution-related name from SolutionInfo.SolutionName. The model, solution and
 * folder names are that name, and the database name appends "_WH", so "Sales" gives database
 * "Sales_WH". Each property builds a new object on every read.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionNamesProvider : ISolutionNamesProvider
    {
        private readonly SolutionInfo _solutionInfo;

        public SolutionNamesProvider(SolutionInfo solutionInfo)
        {
            _solutionInfo = solutionInfo;
        }

        public LocalizableString ModelName => new LocalizableString(_solutionInfo.SolutionName);

        public DatabaseName DatabaseName => new DatabaseName(_solutionInfo.SolutionName + "_WH");

        public LocalizableString SolutionName => new LocalizableString(_solutionInfo.SolutionName);

        public LocalizableString SolutionFolderName => new LocalizableString(_solutionInfo.SolutionName);
    }
}
