/*
 * Three naming conventions, with StartYearSlashEndYear at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SYearNamingConvention
    {
        StartYearSlashEndYear,
        EndYear,
        StartYear
    }
}
