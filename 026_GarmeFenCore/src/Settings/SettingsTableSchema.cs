/*
 * Names the table and the key and value columns that store settings. SqlSettingsProvider puts
 * these names in place of the $(TableName), $(KeyColumnName) and $(ValueColumnName) markers in its
 * SQL.
 */
using System;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// Serializable lets formatters that require this attribute serialize the schema.
    /// </summary>
    [Serializable]
    public class SettingsTableSchema
    {
        private String _tableName;
        private String _keyColumnName;
        private String _valueColumnName;

        public SettingsTableSchema(String tableName, String keyColumnName, String valueColumnName)
        {
            _tableName = tableName;
            _keyColumnName = keyColumnName;
            _valueColumnName = valueColumnName;
        }

        public String TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public String KeyColumnName
        {
            get { return _keyColumnName; }
            set { _keyColumnName = value; }
        }

        public String ValueColumnName
        {
            get { return _valueColumnName; }
            set { _valueColumnName = value; }
        }
    }
}
