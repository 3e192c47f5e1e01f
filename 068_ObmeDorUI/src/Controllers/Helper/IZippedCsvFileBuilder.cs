/*
 * Writes a data table as CSV, using the given format and value formatter, into a named Ionic
 * ZipFile.
 */
using Ionic.Zip;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IZippedCsvFileBuilder
    {
        ZipFile CreateZippedCsvFile(string fileName, IDataTable dataTable, ICsvFormat csvFormat, ICsvValueFormatter csvValueFormatter);
    }
}
