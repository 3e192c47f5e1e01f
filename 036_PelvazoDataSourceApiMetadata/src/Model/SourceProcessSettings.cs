/*
 * Carries an optional limit on parallel queries as a nullable int that is set once at
 * construction.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class SourceProcessSettings
    {
        public SourceProcessSettings(int? maxParallelQueries)
        {
            MaxParallelQueries = maxParallelQueries;
        }

        public int? MaxParallelQueries { get; }
    }
}
