/*
 * Builds a companion column name by appending a fixed suffix, so "Email" becomes "Email
 * (unhashed)".
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public static class RestResultSchemaHelper
    {
        public static string GetUnhashedColumnName(string columnName) => 
            columnName + " (unhashed)";
    }
}
