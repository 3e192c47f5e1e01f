/*
 * Turns a column display name into a database name in three steps. The supplied name checker runs
 * first, then a length checker built with the 80-character limit, and finally the result is
 * trimmed.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class SourceColumnValidDatabaseNameGenerator
    {
        private readonly INameChecker _columnNameChecker;
        private readonly INameChecker _nameLengthChecker;

        public const int MaxColumnDatabaseNameLength = 80;

        public SourceColumnValidDatabaseNameGenerator(INameChecker columnNameChecker)
        {
            _columnNameChecker = columnNameChecker;
            _nameLengthChecker = new NameLengthChecker(MaxColumnDatabaseNameLength);
        }

        public DatabaseName GetValidDatabaseName(string columnDisplayName)
        {
            var validColumnName = _columnNameChecker.GetValidName(columnDisplayName);
            // Trimming after the length check removes spaces that a shortened name may leave at
            // either end.
            return new DatabaseName(_nameLengthChecker.GetValidName(validColumnName).Trim());
        }
    }
}
