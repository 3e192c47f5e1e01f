/*
 * Collects fixed table names, optional table abbreviations and column names for the legacy SageX3
 * database, mostly as one nested class per table, plus a common column group and two enums.
 * Columns are static readonly DomainColumnName instances, so every reader shares one object per
 * column. Many column codes repeat across tables, for example CODFIC in all three table
 * dictionaries and CODVUE in all three view dictionaries.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    // ReSharper disable InconsistentNaming
    public static class SageX3LegacySchema
    {
        /// <summary>
        /// Holds two column names with no table name beside them, unlike every other group in this
        /// class.
        /// </summary>
        public static class CommonColumns
        {
            public static readonly DomainColumnName DateTime = new DomainColumnName("UPDDATTIM");
            public static readonly DomainColumnName RowId = new DomainColumnName("ROWID");
        }

        /// <summary>
        /// Carries only the BALANA table name; no column names are defined for it here.
        /// </summary>
        public class AnalyticalBalance
        {
            public const string TableName = "BALANA";
        }

        /// <summary>
        /// Carries only the BALANCE table name, with no column names.
        /// </summary>
        public class GeneralBalance
        {
            public const string TableName = "BALANCE";
        }

        /// <summary>
        /// A table name plus a three-letter abbreviation and no columns, the same shape as
        /// PurchaseDocumentsFooter at the end of this class.
        /// </summary>
        public class SalesDocumentsFooter
        {
            public const string TableName = "SVCRFOOT";
            public const string TableAbbreviation = "SVF";
        }

        /// <summary>
        /// Column names for ATYPE. CODTYP also appears as DataType in TableFieldDictionary and
        /// ViewFieldDictionary, so these columns line up with those tables by code.
        /// </summary>
        public static class DataTypes
        {
            public const string TableName = "ATYPE";

            public static class Columns
            {
                public static readonly DomainColumnName DataType = new DomainColumnName("CODTYP");
                public static readonly DomainColumnName DataLength = new DomainColumnName("LNGTYP");
                public static readonly DomainColumnName ClassCode = new DomainColumnName("CODCLA");
                public static readonly DomainColumnName InternalDataTypeCode = new DomainColumnName("TYPTYP");
            }
        }

        /// <summary>
        /// A single column name for the FACILITY table.
        /// </summary>
        public static class Sites
        {
            public const string TableName = "FACILITY";

            public static class Columns
            {
                public static readonly DomainColumnName Facility = new DomainColumnName("FCY");
            }
        }

        /// <summary>
        /// ACLASSE columns; neither TABREF nor KEYINT appears anywhere else in this class.
        /// </summary>
        public static class Classes
        {
            public const string TableName = "ACLASSE";

            public static class Columns
            {
                public static readonly DomainColumnName MainTable = new DomainColumnName("TABREF");
                public static readonly DomainColumnName Key = new DomainColumnName("KEYINT");
            }
        }

        /// <summary>
        /// ATEXTE shares LAN with LanguageTable and the local menu table, and shares TEXTE with the
        /// texts-to-translate table in SageX3Schema.
        /// </summary>
        public static class DictionaryMessages
        {
            public const string TableName = "ATEXTE";
            
            public static class Columns
            {
                public static readonly DomainColumnName Language = new DomainColumnName("LAN");
                public static readonly DomainColumnName TextNumber = new DomainColumnName("NUMERO");
                public static readonly DomainColumnName Text = new DomainColumnName("TEXTE");
            }
        }

        /// <summary>
        /// ATABLE columns. CODFIC is also the TableCode column in ATABZON and ATABIND, MODULE
        /// recurs in ViewDictionary, and ABRFIC recurs as a column in AnalyticalAccountingLines.
        /// </summary>
        public static class TableDictionary
        {
            public const string TableName = "ATABLE";

            public static class Columns
            {
                public static readonly DomainColumnName TableCode = new DomainColumnName("CODFIC");
                public static readonly DomainColumnName TableAbbreviation = new DomainColumnName("ABRFIC");
                public static readonly DomainColumnName TableTitle = new DomainColumnName("INTITFIC");
                public static readonly DomainColumnName Module = new DomainColumnName("MODULE");
            }
        }
        
        /// <summary>
        /// ATABZON has nine column names, the most of any group here. NOLIB and DIME carry the same
        /// codes in ViewFieldDictionary, and CODTYP matches DataTypes.
        /// </summary>
        public static class TableFieldDictionary
        {
            public const string TableName = "ATABZON";

            public static class Columns
            {
                public static readonly DomainColumnName TableCode = new DomainColumnName("CODFIC");
                public static readonly DomainColumnName FieldCode = new DomainColumnName("CODZONE");
                public static readonly DomainColumnName DataType = new DomainColumnName("CODTYP");
                public static readonly DomainColumnName LocalMenuNumber = new DomainColumnName("NOLIB");
                public static readonly DomainColumnName RelatedTable = new DomainColumnName("LIEN");
                public static readonly DomainColumnName LinkExpression = new DomainColumnName("EXPLIEN");
                public static readonly DomainColumnName NormalText = new DomainColumnName("NOCOURT");
                public static readonly DomainColumnName Dimension = new DomainColumnName("DIME");
                public static readonly DomainColumnName FieldLength = new DomainColumnName("LONG");
            }
        }

        /// <summary>
        /// ATABIND columns. LineNo shares NUMLIG with ViewIndexDictionary, while the duplicates
        /// column is HOMONYM here but KEYDUP there.
        /// </summary>
        public static class TableIndexDictionary
        {
            public const string TableName = "ATABIND";

            public static class Columns
            {
                public static readonly DomainColumnName TableCode = new DomainColumnName("CODFIC");
                public static readonly DomainColumnName LineNo = new DomainColumnName("NUMLIG");
                public static readonly DomainColumnName IndexName = new DomainColumnName("CODIND");
                public static readonly DomainColumnName IndexDescriptor = new DomainColumnName("DESCRIPT");
                public static readonly DomainColumnName Duplicates = new DomainColumnName("HOMONYM");
            }
        }

        /// <summary>
        /// AVIEW columns. MODULE matches TableDictionary, and CODVUE is the view code shared with
        /// the view field and view index tables.
        /// </summary>
        public static class ViewDictionary
        {
            public const string TableName = "AVIEW";

            public static class Columns
            {
                public static readonly DomainColumnName ViewCode = new DomainColumnName("CODVUE");
                public static readonly DomainColumnName ViewTitle = new DomainColumnName("INTIT");
                public static readonly DomainColumnName Module = new DomainColumnName("MODULE");
            }
        }

        /// <summary>
        /// AVIEWD mirrors part of TableFieldDictionary: CODTYP, NOLIB and DIME use the same codes,
        /// while the field code is FLDVUE rather than CODZONE.
        /// </summary>
        public static class ViewFieldDictionary
        {
            public const string TableName = "AVIEWD";

            public static class Columns
            {
                public static readonly DomainColumnName ViewCode = new DomainColumnName("CODVUE");
                public static readonly DomainColumnName FieldCode = new DomainColumnName("FLDVUE");
                public static readonly DomainColumnName DataType = new DomainColumnName("CODTYP");
                public static readonly DomainColumnName LocalMenuNumber = new DomainColumnName("NOLIB");
                public static readonly DomainColumnName Description = new DomainColumnName("FLDINT");
                public static readonly DomainColumnName Dimension = new DomainColumnName("DIME");
            }
        }

        /// <summary>
        /// AVIEWC columns, identified by the same CODVUE view code as AVIEW and AVIEWD.
        /// </summary>
        public static class ViewIndexDictionary
        {
            public const string TableName = "AVIEWC";

            public static class Columns
            {
                public static readonly DomainColumnName ViewCode = new DomainColumnName("CODVUE");
                public static readonly DomainColumnName LineNo = new DomainColumnName("NUMLIG");
                public static readonly DomainColumnName KeyDescription = new DomainColumnName("DESCLE");
                public static readonly DomainColumnName Duplicates = new DomainColumnName("KEYDUP");
            }
        }

        /// <summary>
        /// COMPANY table, with company code and company name columns.
        /// </summary>
        public static class Companies
        {
            public const string TableName = "COMPANY";
            public static class Columns
            {
                public static readonly DomainColumnName Company = new DomainColumnName("CPY");
                public static readonly DomainColumnName CompanyName = new DomainColumnName("CPYNAM");
            }
        }

        /// <summary>
        /// TABLAN columns, whose LAN code matches the language columns of ATEXTE and the local menu
        /// table.
        /// </summary>
        public static class LanguageTable
        {
            public const string TableName = "TABLAN";
            
            public static class Columns
            {
                public static readonly DomainColumnName Language = new DomainColumnName("LAN");
                public static readonly DomainColumnName IsoCode = new DomainColumnName("LANISO");
                public static readonly DomainColumnName ConnectionLanguage = new DomainColumnName("LANCON");
            }
        }

        /// <summary>
        /// ADOSSIER columns, with a ServerType enum declared beside them.
        /// </summary>
        public static class FolderTable
        {
            public const string TableName = "ADOSSIER";
            
            public static class Columns
            {
                public static readonly DomainColumnName Folder = new DomainColumnName("DOSSIER");
                public static readonly DomainColumnName Name = new DomainColumnName("NOMDOS");
                public static readonly DomainColumnName DatabaseType = new DomainColumnName("TYPDBA");
            }

            /// <summary>
            /// Explicit values 1 and 2. An integer cast to this enum maps only those two numbers to
            /// named members, so changing them changes which numbers are recognised.
            /// </summary>
            public enum ServerType
            {
                Oracle = 1,
                SqlServer = 2
            }
        }

        /// <summary>
        /// GDIE columns. SageX3Schema.Dimension reuses these three exact instances for its CACCE
        /// table.
        /// </summary>
        public static class DimensionTypes
        {
            public const string TableName = "GDIE";
            
            public static class Columns
            {
                public static readonly DomainColumnName DimensionTypeCode = new DomainColumnName("DIE");
                public static readonly DomainColumnName Description = new DomainColumnName("DES");
                public static readonly DomainColumnName DescriptionTranslated = new DomainColumnName("DESTRA");
            }
        }

        /// <summary>
        /// CPTANALIN defines no abbreviation constant. Its TableAbbreviation member is a column
        /// (ABRFIC), the same code as TableDictionary's abbreviation column.
        /// </summary>
        public static class AnalyticalAccountingLines
        {
            public const string TableName = "CPTANALIN";
            
            public static class Columns
            {
                public static readonly DomainColumnName TableAbbreviation = new DomainColumnName("ABRFIC");
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("VCRNUM");
                public static readonly DomainColumnName EntryLineNumber = new DomainColumnName("VCRLIN");
                public static readonly DomainColumnName DocumentSequenceNumber = new DomainColumnName("VCRSEQ");
                public static readonly DomainColumnName KeyComplement = new DomainColumnName("CPLCLE");
            }
        }

        /// <summary>
        /// PINVOICED, abbreviated PID. NUM is also the document number code in SINVOICED and in
        /// both GACCENTRY tables.
        /// </summary>
        public static class PurchaseInvoiceDetail
        {
            public const string TableName = "PINVOICED";
            public const string TableAbbreviation = "PID";

            public static class Columns
            {
                public static readonly DomainColumnName DocumentNumber = new DomainColumnName("NUM");
                public static readonly DomainColumnName Line = new DomainColumnName("PIDLIN");
            }
        }
        
        /// <summary>
        /// PORDERP, abbreviated POP, with order, line and sequence columns, each using its own
        /// prefixed code.
        /// </summary>
        public static class PurchaseOrderPrice
        {
            public const string TableName = "PORDERP";
            public const string TableAbbreviation = "POP";

            public static class Columns
            {
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("POHNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("POPLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("POPSEQ");
            }
        }

        /// <summary>
        /// SDELIVERYD, abbreviated SDD. Its sequence column SOQSEQ is the same code as
        /// BillOfSaleDetail's sequence column.
        /// </summary>
        public static class DeliveryDetail
        {
            public const string TableName = "SDELIVERYD";
            public const string TableAbbreviation = "SDD";

            public static class Columns
            {
                public static readonly DomainColumnName DeliveryNumber = new DomainColumnName("SDHNUM");
                public static readonly DomainColumnName DeliveryLine = new DomainColumnName("SDDLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("SOQSEQ");
            }
        }

        /// <summary>
        /// SINVOICED, abbreviated SID. It shares NUM with PINVOICED and SOQSEQ with SDELIVERYD.
        /// </summary>
        public static class BillOfSaleDetail
        {
            public const string TableName = "SINVOICED";
            public const string TableAbbreviation = "SID";

            public static class Columns
            {
                public static readonly DomainColumnName DocumentNumber = new DomainColumnName("NUM");
                public static readonly DomainColumnName Line = new DomainColumnName("SIDLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("SOQSEQ");
            }
        }

        /// <summary>
        /// SORDERP, abbreviated SOP, following the same order, line and sequence shape as
        /// PurchaseOrderPrice.
        /// </summary>
        public static class SalesOrdersPrice
        {
            public const string TableName = "SORDERP";
            public const string TableAbbreviation = "SOP";

            public static class Columns
            {
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("SOHNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("SOPLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("SOPSEQ");
            }
        }

        /// <summary>
        /// PRECEIPTD, abbreviated PTD. Its sequence column VCRSEQORI is the same code used in
        /// WorkOrdersProducts.
        /// </summary>
        public static class PurchaseDetailReceipts
        {
            public const string TableName = "PRECEIPTD";
            public const string TableAbbreviation = "PTD";

            public static class Columns
            {
                public static readonly DomainColumnName ReceiptNumber = new DomainColumnName("PTHNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("PTDLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("VCRSEQORI");
            }
        }

        /// <summary>
        /// PRETURND, abbreviated PND, with return number, line and POQSEQ sequence columns.
        /// </summary>
        public static class PurchaseReturnDetail
        {
            public const string TableName = "PRETURND";
            public const string TableAbbreviation = "PND";

            public static class Columns
            {
                public static readonly DomainColumnName ReturnNumber = new DomainColumnName("PNHNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("PNDLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("POQSEQ");
            }
        }

        /// <summary>
        /// MFGITM shares MFGNUM and MFGLIN with MFGMAT, and MFGNUM also with MFGOPE. Its sequence
        /// code VCRSEQORI matches PurchaseDetailReceipts.
        /// </summary>
        public static class WorkOrdersProducts
        {
            public const string TableName = "MFGITM";
            public const string TableAbbreviation = "MFI";

            public static class Columns
            {
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("MFGNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("MFGLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("VCRSEQORI");
            }
        }

        /// <summary>
        /// MFGMAT adds a product column (ITMREF) to the order, line and sequence trio; its sequence
        /// code is BOMSEQ.
        /// </summary>
        public static class WorkOrderMaterials
        {
            public const string TableName = "MFGMAT";
            public const string TableAbbreviation = "MFM";

            public static class Columns
            {
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("MFGNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("MFGLIN");
                public static readonly DomainColumnName SequenceNumber = new DomainColumnName("BOMSEQ");
                public static readonly DomainColumnName Product = new DomainColumnName("ITMREF");
            }
        }

        /// <summary>
        /// MFGOPE lists order and operation columns but no line column, unlike the other two work
        /// order groups.
        /// </summary>
        public static class WorkOrderOperations
        {
            public const string TableName = "MFGOPE";
            public const string TableAbbreviation = "MFO";

            public static class Columns
            {
                public static readonly DomainColumnName OrderNumber = new DomainColumnName("MFGNUM");
                public static readonly DomainColumnName Operation = new DomainColumnName("OPENUM");
                public static readonly DomainColumnName OperationSplit = new DomainColumnName("OPESPLNUM");
                public static readonly DomainColumnName ExpectedLaborWorkCenter = new DomainColumnName("EXTLAB");
            }
        }

        /// <summary>
        /// SRETURND carries only return number and line columns, with no sequence column.
        /// </summary>
        public static class SalesReturnDetail
        {
            public const string TableName = "SRETURND";
            public const string TableAbbreviation = "SRD";

            public static class Columns
            {
                public static readonly DomainColumnName ReturnNumber = new DomainColumnName("SRHNUM");
                public static readonly DomainColumnName Line = new DomainColumnName("SRDLIN");
            }
        }

        /// <summary>
        /// GACCENTRYA (DAA) uses the same four column codes as GACCENTRYD (DAE); the two groups
        /// differ only in table name and abbreviation.
        /// </summary>
        public static class AnalyticalAccountingLine
        {
            public const string TableName = "GACCENTRYA";
            public const string TableAbbreviation = "DAA";

            public static class Columns
            {
                public static readonly DomainColumnName EntryType = new DomainColumnName("TYP");
                public static readonly DomainColumnName DocumentNo = new DomainColumnName("NUM");
                public static readonly DomainColumnName LineNumber = new DomainColumnName("LIN");
                public static readonly DomainColumnName LedgerType = new DomainColumnName("LEDTYP");
            }
        }

        /// <summary>
        /// Column set identical to AnalyticalAccountingLine, under table GACCENTRYD and
        /// abbreviation DAE.
        /// </summary>
        public static class AccountingEntryLines
        {
            public const string TableName = "GACCENTRYD";
            public const string TableAbbreviation = "DAE";

            public static class Columns
            {
                public static readonly DomainColumnName EntryType = new DomainColumnName("TYP");
                public static readonly DomainColumnName DocumentNo = new DomainColumnName("NUM");
                public static readonly DomainColumnName LineNumber = new DomainColumnName("LIN");
                public static readonly DomainColumnName LedgerType = new DomainColumnName("LEDTYP");
            }
        }

        /// <summary>
        /// ASHWEXPPRO uses a four-letter abbreviation, ASWR, while every other abbreviation
        /// constant here has three letters.
        /// </summary>
        public static class RepresentationDisplayedProperties
        {
            public const string TableName = "ASHWEXPPRO";
            public const string TableAbbreviation = "ASWR";

            public static class Columns
            {
                public static readonly DomainColumnName RepresentationName = new DomainColumnName("CODREP");
                public static readonly DomainColumnName PropertyAlias = new DomainColumnName("ALIAS");
                public static readonly DomainColumnName EnabledForQuery = new DomainColumnName("QRYPRO");
            }
            
            /// <summary>
            /// Only one named value, 2. Any other integer cast to this enum has no name, so a
            /// comparison with Enabled matches exactly 2.
            /// </summary>
            public enum EnabledForQueryValue
            {
                Enabled = 2
            }
        }

        /// <summary>
        /// Table name and abbreviation only, parallel to SalesDocumentsFooter.
        /// </summary>
        public static class PurchaseDocumentsFooter
        {
            public const string TableName = "PVCRFOOT";
            public const string TableAbbreviation = "PVF";
        }
    }
    // ReSharper restore InconsistentNaming
}
