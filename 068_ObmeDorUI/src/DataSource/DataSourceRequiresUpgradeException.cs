/*
 * Raised when a data source needs upgrading; its message is localized data source text.
 */
using System;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceRequiresUpgradeException : Exception
    {
        public DataSourceRequiresUpgradeException() : base(DataSourceText.DataSourceRequiresUpgrade)
        {
        }
    }
}
