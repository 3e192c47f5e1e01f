using System;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// A Tableau datasource without a repository id: it can be neither published nor refreshed,
    /// since the mappings are keyed by that id.
    /// </summary>
    public class InvalidTableauDatasourceException : Exception
    {
        public InvalidTableauDatasourceException() : base("The Tableau datasource has no repository id.") { }
    }
}
