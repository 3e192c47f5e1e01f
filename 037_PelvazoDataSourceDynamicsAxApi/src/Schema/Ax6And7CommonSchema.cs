/*
 * Holds the table and column names grouped as common to Ax6 and Ax7, each table in the dbo schema,
 * with a SourceTableId per table. Each nested class pairs a table Name with an Id built from the
 * literal "dbo" and lists its columns in a Columns class; the DimAttribute classes at the end
 * carry only a Name. Many column constants have the same text as another table's Name, as
 * DimensionAttributeValue.Columns.DimensionAttribute does with DimensionAttribute.Name, but each
 * is a separate copy. A private Name leaves Id as the only way to refer to that table.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.Schema
{
    public static class Ax6And7CommonSchema
    {
        public static class Partitions
        {
            public const string Name = "PARTITIONS";
            /// <summary>
            /// The schema is the literal "dbo" here and in every Id below, not AxSchema.SchemaName,
            /// so changing the schema means editing each of these lines.
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// Inside Columns, Name refers to this NAME column constant; the outer Id line
                /// still reads the table Name PARTITIONS because it sits outside Columns.
                /// </summary>
                public const string Name = "NAME";
                public const string PartitionKey = "PARTITIONKEY";
            }
        }

        public static class DirPartyTable
        {
            public const string Name = "DIRPARTYTABLE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// The same text as OmOperatingUnit.Columns.OperatingUnitNumber and
                /// OperatingUnitType; each class keeps its own copy, so a rename must touch both.
                /// </summary>
                public const string OperatingUnitNumber = "OMOPERATINGUNITNUMBER";
                /// <summary>
                /// This is DATAAREA, not DATAAREAID; CompanyColumnProvider accepts either name when
                /// its judge does not report the virtual DATAAREA table.
                /// </summary>
                public const string DataArea = "DATAAREA";
                public const string Name = "NAME";
                public const string OperatingUnitType = "OMOPERATINGUNITTYPE";
                public const string OrganizationType = "ORGANIZATIONTYPE";
            }
        }

        public static class OrgHierarchies
        {
            /// <summary>
            /// The class is called OrgHierarchies but the table is OMHIERARCHYTYPE, so look for
            /// this constant, not the class name, to find the table.
            /// </summary>
            public const string Name = "OMHIERARCHYTYPE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string Name = "NAME";
                /// <summary>
                /// The same text as CommonColumns.Partition and the other Partition constants in
                /// this class.
                /// </summary>
                public const string Partition = "PARTITION";
            }
        }

        public static class OrgHierarchyRelationship
        {
            public const string Name = "OMHIERARCHYRELATIONSHIP";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// These three are plain column names; no constant here links them to another
                /// table's Id.
                /// </summary>
                public const string HierarchyType = "HIERARCHYTYPE";
                public const string ParentOrganization = "PARENTORGANIZATION";
                public const string ChildOrganization = "CHILDORGANIZATION";
                /// <summary>
                /// Both company column providers match DATAAREAID exactly when their judge does not
                /// report the virtual DATAAREA table.
                /// </summary>
                public const string DataAreaId = "DATAAREAID";
            }
        }

        public static class DimensionAttribute
        {
            public const string Name = "DIMENSIONATTRIBUTE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string Name = "NAME";
                public const string ViewName = "VIEWNAME";
                public const string BackingEntityType = "BACKINGENTITYTYPE";
                public const string BackingEntityTableId = "BACKINGENTITYTABLEID";
                public const string Type = "TYPE";
                public const string Partition = "PARTITION";
            }
        }

        public static class DimensionAttributeValue
        {
            public const string Name = "DIMENSIONATTRIBUTEVALUE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// The text equals DimensionAttribute.Name, but the two constants are separate, so
                /// changing one leaves the other as it is.
                /// </summary>
                public const string DimensionAttribute = "DIMENSIONATTRIBUTE";
                public const string EntityInstance = "ENTITYINSTANCE";
            }
        }

        public static class DimensionAttributeDirCategory
        {
            public const string Name = "DIMENSIONATTRIBUTEDIRCATEGORY";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string DimensionAttribute = "DIMENSIONATTRIBUTE";
            }
        }

        public static class DimensionFinancialTag
        {
            public const string Name = "DIMENSIONFINANCIALTAG";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// Only this column and RECID are named for this table.
                /// </summary>
                public const string FinancialTagCategory = "FINANCIALTAGCATEGORY";
            }
        }

        public static class DimensionAttributeValueSet
        {
            public const string Name = "DIMENSIONATTRIBUTEVALUESET";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                /// <summary>
                /// RECID is the only column named for this table.
                /// </summary>
                public const string RecId = "RECID";
            }
        }

        public static class DimensionAttributeLevelValue
        {
            public const string Name = "DIMENSIONATTRIBUTELEVELVALUE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            /// <summary>
            /// Unlike most tables in this class, this one has no RecId constant.
            /// DIMENSIONATTRIBUTEVALUE has the same text as DimensionAttributeValue.Name above.
            /// </summary>
            public static class Columns
            {
                public const string DimensionAttributeValueGroup = "DIMENSIONATTRIBUTEVALUEGROUP";
                public const string DimensionAttributeValue = "DIMENSIONATTRIBUTEVALUE";
            }
        }

        public static class DimensionAttributeValueCombination
        {
            public const string Name = "DIMENSIONATTRIBUTEVALUECOMBINATION";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// The same text as MainAccount.Name below.
                /// </summary>
                public const string MainAccount = "MAINACCOUNT";
            }
        }

        public static class MainAccount
        {
            public const string Name = "MAINACCOUNT";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// MAINACCOUNTID is also the text of MainAccountCube.Columns.MainAccountId.
                /// </summary>
                public const string MainAccountId = "MAINACCOUNTID";
            }
        }

        public static class MainAccountCube
        {
            /// <summary>
            /// Private, like the Name of the security, system parameter, exchange rate and fiscal
            /// classes below, so outside code can use only Id.
            /// </summary>
            private const string Name = "MAINACCOUNTCUBE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string DataArea = "DATAAREA";
                public const string MainAccountId = "MAINACCOUNTID";
                /// <summary>
                /// Inside Columns this NAME constant hides the private table Name above.
                /// </summary>
                public const string Name = "NAME";
            }
        }

        public static class OmOperatingUnit
        {
            public const string Name = "OMOPERATINGUNIT";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string OperatingUnitNumber = "OMOPERATINGUNITNUMBER";
                public const string OperatingUnitType = "OMOPERATINGUNITTYPE";
            }
        }

        public static class SecurityUserRole
        {
            private const string Name = "SECURITYUSERROLE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                /// <summary>
                /// USER_, with its trailing underscore, is the exact column text, and
                /// OmUserRoleOrganization.Columns.User repeats it.
                /// </summary>
                public const string User = "USER_";
                public const string AssignmentStatus = "ASSIGNMENTSTATUS";
                public const string SecurityRole = "SECURITYROLE";
                public const string ValidFrom = "VALIDFROM";
                public const string ValidTo = "VALIDTO";
                /// <summary>
                /// SecurityUserRole, OmUserRoleOrganization and SystemParameters each list
                /// PARTITION under the same text.
                /// </summary>
                public const string Partition = "PARTITION";
            }
        }

        public static class OmUserRoleOrganization
        {
            private const string Name = "OMUSERROLEORGANIZATION";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string User = "USER_";
                public const string SecurityRole = "SECURITYROLE";
                public const string Partition = "PARTITION";
                /// <summary>
                /// The constant is called InternalOrgId, but the column is OMINTERNALORGANIZATION.
                /// </summary>
                public const string InternalOrgId = "OMINTERNALORGANIZATION";
            }
        }

        public static class SystemParameters
        {
            private const string Name = "SYSTEMPARAMETERS";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string SystemLanguageId = "SYSTEMLANGUAGEID";
                public const string SystemExchangeRateType = "SYSTEMEXCHANGERATETYPE";
                public const string SystemCurrencyCode = "SYSTEMCURRENCYCODE";
                public const string Partition = "PARTITION";
            }
        }

        public static class ExchangeRateType
        {
            private const string Name = "EXCHANGERATETYPE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string Name = "NAME";
                public const string RecId = "RECID";
            }
        }

        public static class FiscalCalendar
        {
            private const string Name = "FISCALCALENDAR";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// CALENDARID is a column separate from RECID, and DESCRIPTION also appears in
                /// FiscalCalendarPeriod.
                /// </summary>
                public const string CalendarId = "CALENDARID";
                public const string Description = "DESCRIPTION";
            }
        }

        public static class FiscalCalendarPeriod
        {
            private const string Name = "FISCALCALENDARPERIOD";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                /// <summary>
                /// FISCALCALENDAR and FISCALCALENDARYEAR equal the Name text of FiscalCalendar and
                /// FiscalCalendarYear, which is private there, so these column constants are the
                /// only public copies of that text in this class.
                /// </summary>
                public const string FiscalCalendar = "FISCALCALENDAR";
                public const string FiscalCalendarYear = "FISCALCALENDARYEAR";
                public const string StartDate = "STARTDATE";
                public const string EndDate = "ENDDATE";
                public const string Quarter = "QUARTER";
                public const string Month = "MONTH";
                public const string Type = "TYPE";
                public const string Name = "NAME";
                public const string ShortName = "SHORTNAME";
                public const string Description = "DESCRIPTION";
            }
        }

        public static class FiscalCalendarYear
        {
            private const string Name = "FISCALCALENDARYEAR";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string Name = "NAME";
            }
        }

        public static class CommonColumns
        {
            /// <summary>
            /// Partition has the same text as the Partition constants in the per-table Columns
            /// classes.
            /// </summary>
            public const string Partition = "PARTITION";
            /// <summary>
            /// DEFAULTDIMENSION and LEDGERDIMENSION appear only here, with no table in this class
            /// listing them.
            /// </summary>
            public const string DefaultDimension = "DEFAULTDIMENSION";
            public const string LedgerDimension = "LEDGERDIMENSION";
        }

        public static class DimAttributeOMBusinessUnit
        {
            /// <summary>
            /// This class and the other DimAttribute classes hold only a Name, with no Id or
            /// Columns, unlike the dimension tables above.
            /// </summary>
            public const string Name = "DIMATTRIBUTEOMBUSINESSUNIT";
        }

        public static class DimAttributeOMCostCenter
        {
            public const string Name = "DIMATTRIBUTEOMCOSTCENTER";
        }

        public static class DimAttributeOMDepartment
        {
            public const string Name = "DIMATTRIBUTEOMDEPARTMENT";
        }

        public static class DimAttributeOMValueStream
        {
            public const string Name = "DIMATTRIBUTEOMVALUESTREAM";
        }

        public static class DimAttributeRetailChannel
        {
            public const string Name = "DIMATTRIBUTERETAILCHANNEL";
        }
    }
}
