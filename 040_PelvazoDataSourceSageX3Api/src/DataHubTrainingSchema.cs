/*
 * Describes a fixed table-and-column layout for a Sage X3 data hub training source through the
 * ISageX3Schema interfaces. It covers three tables: texts to translate, local menus and
 * dimensions. Each table object pairs a display-style table name with a columns object. Every
 * column property builds a fresh DomainColumnName from a literal whose text, spaces included, is
 * the column name as stored.
 */
using Pelvazo.DataSource.SageX3.Api;
using Pelvazo.Primitives;

namespace Pelvazo.DataSource.SageX3.Api;

public static class DataHubTrainingStaticSchema
{
    /// <summary>
    /// Database schema name. It is a plain static field rather than a const, so any assignment
    /// changes it for every reader in the process.
    /// </summary>
    public static string Schema = "dbo";
}

public class DataHubTrainingSchema : ISageX3Schema
{
    /// <summary>
    /// These table objects are created once per schema instance, and the same object is returned on
    /// every read.
    /// </summary>
    public ITextsToTranslate      TextsToTranslate { get; } = new TextToTranslate();
    public ILocalMenus            LocalMenus       { get; } = new LocalMenu();

    public IDimensions            Dimensions       { get; } = new Dimension();
    
    public class TextToTranslate : ITextsToTranslate, ISageX3Table
    {
        /// <summary>
        /// The const lets callers refer to this table name without an instance. TableName below
        /// copies the same value.
        /// </summary>
        public const    string                 SchemaTableName    = "Texts to translate";
        public    string                 TableName { get; } = SchemaTableName;
        public    ITextToTranslateColumns Columns   { get; } = new SchemaColumns();

        public class SchemaColumns : ITextToTranslateColumns
        {
            /// <summary>
            /// Each getter allocates a new DomainColumnName on every access. A name such as
            /// "Identifier 1" keeps its space because it is passed through verbatim.
            /// </summary>
            public DomainColumnName Table      => new("Table");
            public DomainColumnName Field      => new("Field");
            public DomainColumnName Language   => new("Language");
            public DomainColumnName Identifier1 => new("Identifier 1");
            public DomainColumnName Identifier2 => new("Identifier 2");
            public DomainColumnName Text       => new("Text");
        }
    }

    public class LocalMenu : ILocalMenus, ISageX3Table
    {
        public    string            TableName { get; } = "Local menus";
        public    ILocalMenuColumns Columns   { get; } = new MenuColumns();

        public class MenuColumns : ILocalMenuColumns
        {
            public DomainColumnName Language => new("Language");
            public DomainColumnName Chapter  => new("Chapter");
            public DomainColumnName Message  => new("Message");
            public DomainColumnName Number   => new("Number");
        }
    }

    public class Dimension : IDimensions, ISageX3Table
    {
        /// <summary>
        /// Unlike the other tables, this name is an expression body, so the literal is returned on
        /// each read rather than stored.
        /// </summary>
        public    string              TableName => "Dimensions";
        public    IDimensionsColumns  Columns   { get; } = new DimensionColumns();

        public class DimensionColumns : IDimensionsColumns
        {
            public DomainColumnName DimensionTypeCode           => new("Dimension Type Code");
            public DomainColumnName Dimension                   => new("Dimension");
            public DomainColumnName Description                 => new("Description");
            public DomainColumnName DescriptionTranslated       => new("Description");
            public DomainColumnName ShortDescription            => new("Short description");
            public DomainColumnName ShortDescriptionTranslated  => new("Short description");
        }
    }
}
