/*
 * Supplies fixed table and column names for the texts-to-translate, local menu and dimension
 * tables as nested implementations of the schema interfaces. Each SageX3Schema instance creates
 * its three table objects once through property initialisers, and each table object creates its
 * column object the same way.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class SageX3Schema : ISageX3Schema
    {
        public class SchemaTextsToTranslate : ITextsToTranslate
        {
            public string TableName { get; } = "ATEXTRA";

            public ITextToTranslateColumns Columns { get; } = new TextsToTranslateColumns();

            /// <summary>
            /// Every column property builds a new DomainColumnName on each read. Two reads
            /// therefore give different instances, so comparisons must go through DomainColumnName
            /// equality, not reference identity.
            /// </summary>
            public class TextsToTranslateColumns : ITextToTranslateColumns
            {
                public DomainColumnName Table => new DomainColumnName("CODFIC");
                public DomainColumnName Field => new DomainColumnName("ZONE");
                public DomainColumnName Language => new DomainColumnName("LANGUE");
                public DomainColumnName Identifier1 => new DomainColumnName("IDENT1");
                public DomainColumnName Identifier2 => new DomainColumnName("IDENT2");
                public DomainColumnName Text => new DomainColumnName("TEXTE");
            }
        }
        
        public ITextsToTranslate TextsToTranslate { get; } = new SchemaTextsToTranslate();

        public class LocalMenu : ILocalMenus
        {
            public string TableName => "APLSTD";

            /// <summary>
            /// As with the text columns, each read returns a new instance. LAN is also the language
            /// code in SageX3LegacySchema's ATEXTE and TABLAN groups.
            /// </summary>
            public class MenuColumns : ILocalMenuColumns
            {
                public DomainColumnName Language => new DomainColumnName("LAN");
                public DomainColumnName Number => new DomainColumnName("LANNUM");
                public DomainColumnName Message => new DomainColumnName("LANMES");
                public DomainColumnName Chapter => new DomainColumnName("LANCHP");
            }

            public ILocalMenuColumns Columns { get; } = new MenuColumns();
        }

        public ILocalMenus LocalMenus { get; } = new LocalMenu();

        public class Dimension : IDimensions
        {
            public string TableName => "CACCE";

            /// <summary>
            /// Three columns return the static instances from SageX3LegacySchema.DimensionTypes, so
            /// CACCE shares the DIE, DES and DESTRA codes with GDIE. The other three columns are
            /// created fresh on each read.
            /// </summary>
            public class DimensionColumns : IDimensionsColumns
            {
                public DomainColumnName DimensionTypeCode => SageX3LegacySchema.DimensionTypes.Columns.DimensionTypeCode;
                public DomainColumnName Dimension => new("CCE");
                public DomainColumnName Description => SageX3LegacySchema.DimensionTypes.Columns.Description;
                public DomainColumnName DescriptionTranslated => SageX3LegacySchema.DimensionTypes.Columns.DescriptionTranslated;
                public DomainColumnName ShortDescription => new("DESSHO");
                public DomainColumnName ShortDescriptionTranslated => new("SHOTRA");
            }

            public IDimensionsColumns Columns { get; } = new DimensionColumns();
        }

        public IDimensions Dimensions { get; } = new Dimension();
    }
}
