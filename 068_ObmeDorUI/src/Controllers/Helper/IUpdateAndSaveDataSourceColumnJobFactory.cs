/*
 * Builds an UpdateAndSaveDataSourceColumnJob in one of two ways: a full column update or a schema
 * merge only.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    public interface IUpdateAndSaveDataSourceColumnJobFactory
    {
        UpdateAndSaveDataSourceColumnJob UpdateDataSourceColumns();
        UpdateAndSaveDataSourceColumnJob MergeSchemaOnly();
    }
}
