namespace ObmeDor.CalculationTemplates {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CalculationTemplateText {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CalculationTemplateText() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.CalculationTemplates.CalculationTemplateText", typeof(CalculationTemplateText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string AnaLag {
            get {
                return ResourceManager.GetString("AnaLag", resourceCulture);
            }
        }
        public static string AnaLag_Default {
            get {
                return ResourceManager.GetString("AnaLag_Default", resourceCulture);
            }
        }
        public static string AnaLag_Default_Placeholder {
            get {
                return ResourceManager.GetString("AnaLag_Default_Placeholder", resourceCulture);
            }
        }
        public static string AnaLag_Offset {
            get {
                return ResourceManager.GetString("AnaLag_Offset", resourceCulture);
            }
        }
        public static string AnaLag_Offset_Placeholder {
            get {
                return ResourceManager.GetString("AnaLag_Offset_Placeholder", resourceCulture);
            }
        }
        public static string AnaLead {
            get {
                return ResourceManager.GetString("AnaLead", resourceCulture);
            }
        }
        public static string AnaLead_Default {
            get {
                return ResourceManager.GetString("AnaLead_Default", resourceCulture);
            }
        }
        public static string AnaLead_Default_Placeholder {
            get {
                return ResourceManager.GetString("AnaLead_Default_Placeholder", resourceCulture);
            }
        }
        public static string AnaLead_Offset {
            get {
                return ResourceManager.GetString("AnaLead_Offset", resourceCulture);
            }
        }
        public static string AnaLead_Offset_Placeholder {
            get {
                return ResourceManager.GetString("AnaLead_Offset_Placeholder", resourceCulture);
            }
        }
        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }
        public static string Case_AddCondition {
            get {
                return ResourceManager.GetString("Case_AddCondition", resourceCulture);
            }
        }
        public static string Case_Else {
            get {
                return ResourceManager.GetString("Case_Else", resourceCulture);
            }
        }
        public static string Case_Else_Placeholder {
            get {
                return ResourceManager.GetString("Case_Else_Placeholder", resourceCulture);
            }
        }
        public static string Case_Then {
            get {
                return ResourceManager.GetString("Case_Then", resourceCulture);
            }
        }
        public static string Case_Then_Placeholder {
            get {
                return ResourceManager.GetString("Case_Then_Placeholder", resourceCulture);
            }
        }
        public static string Case_When {
            get {
                return ResourceManager.GetString("Case_When", resourceCulture);
            }
        }
        public static string CaseSearched {
            get {
                return ResourceManager.GetString("CaseSearched", resourceCulture);
            }
        }
        public static string CaseSearched_When_Placeholder {
            get {
                return ResourceManager.GetString("CaseSearched_When_Placeholder", resourceCulture);
            }
        }
        public static string CaseSimple {
            get {
                return ResourceManager.GetString("CaseSimple", resourceCulture);
            }
        }
        public static string CaseSimple_Input {
            get {
                return ResourceManager.GetString("CaseSimple_Input", resourceCulture);
            }
        }
        public static string CaseSimple_Input_Placeholder {
            get {
                return ResourceManager.GetString("CaseSimple_Input_Placeholder", resourceCulture);
            }
        }
        public static string CaseSimple_When_Placeholder {
            get {
                return ResourceManager.GetString("CaseSimple_When_Placeholder", resourceCulture);
            }
        }
        public static string Concat {
            get {
                return ResourceManager.GetString("Concat", resourceCulture);
            }
        }
        public static string Concat_Column {
            get {
                return ResourceManager.GetString("Concat_Column", resourceCulture);
            }
        }
        public static string Concat_Column_Add {
            get {
                return ResourceManager.GetString("Concat_Column_Add", resourceCulture);
            }
        }
        public static string Concat_Delimit {
            get {
                return ResourceManager.GetString("Concat_Delimit", resourceCulture);
            }
        }
        public static string Concat_Delimit_Placeholder {
            get {
                return ResourceManager.GetString("Concat_Delimit_Placeholder", resourceCulture);
            }
        }
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        public static string CreateDateFromParts {
            get {
                return ResourceManager.GetString("CreateDateFromParts", resourceCulture);
            }
        }
        public static string CreateDateFromParts_DayColumn {
            get {
                return ResourceManager.GetString("CreateDateFromParts_DayColumn", resourceCulture);
            }
        }
        public static string CreateDateFromParts_MonthColumn {
            get {
                return ResourceManager.GetString("CreateDateFromParts_MonthColumn", resourceCulture);
            }
        }
        public static string CreateDateFromParts_YearColumn {
            get {
                return ResourceManager.GetString("CreateDateFromParts_YearColumn", resourceCulture);
            }
        }
        public static string CumulativeDist {
            get {
                return ResourceManager.GetString("CumulativeDist", resourceCulture);
            }
        }
        public static string CurrencyConversion {
            get {
                return ResourceManager.GetString("CurrencyConversion", resourceCulture);
            }
        }
        public static string CurrencyConversion_Company {
            get {
                return ResourceManager.GetString("CurrencyConversion_Company", resourceCulture);
            }
        }
        public static string CurrencyConversion_FromCurrency {
            get {
                return ResourceManager.GetString("CurrencyConversion_FromCurrency", resourceCulture);
            }
        }
        public static string CurrencyConversion_RateDate {
            get {
                return ResourceManager.GetString("CurrencyConversion_RateDate", resourceCulture);
            }
        }
        public static string CurrencyConversion_ToCurrency {
            get {
                return ResourceManager.GetString("CurrencyConversion_ToCurrency", resourceCulture);
            }
        }
        public static string CurrencyConversionSpecific {
            get {
                return ResourceManager.GetString("CurrencyConversionSpecific", resourceCulture);
            }
        }
        public static string DateAdd {
            get {
                return ResourceManager.GetString("DateAdd", resourceCulture);
            }
        }
        public static string DateAdd_DateColumn {
            get {
                return ResourceManager.GetString("DateAdd_DateColumn", resourceCulture);
            }
        }
        public static string DateAdd_DatePart {
            get {
                return ResourceManager.GetString("DateAdd_DatePart", resourceCulture);
            }
        }
        public static string DateAdd_Number {
            get {
                return ResourceManager.GetString("DateAdd_Number", resourceCulture);
            }
        }
        public static string DateAdd_Number_Placeholder {
            get {
                return ResourceManager.GetString("DateAdd_Number_Placeholder", resourceCulture);
            }
        }
        public static string DateDiff {
            get {
                return ResourceManager.GetString("DateDiff", resourceCulture);
            }
        }
        public static string DateDiff_DatePart {
            get {
                return ResourceManager.GetString("DateDiff_DatePart", resourceCulture);
            }
        }
        public static string DateDiff_EndColumn {
            get {
                return ResourceManager.GetString("DateDiff_EndColumn", resourceCulture);
            }
        }
        public static string DateDiff_StartColumn {
            get {
                return ResourceManager.GetString("DateDiff_StartColumn", resourceCulture);
            }
        }
        public static string DatePart {
            get {
                return ResourceManager.GetString("DatePart", resourceCulture);
            }
        }
        public static string DatePart_Input {
            get {
                return ResourceManager.GetString("DatePart_Input", resourceCulture);
            }
        }
        public static string DatePart_Part {
            get {
                return ResourceManager.GetString("DatePart_Part", resourceCulture);
            }
        }
        public static string DatePart_Part_Day {
            get {
                return ResourceManager.GetString("DatePart_Part_Day", resourceCulture);
            }
        }
        public static string DatePart_Part_DayOfYear {
            get {
                return ResourceManager.GetString("DatePart_Part_DayOfYear", resourceCulture);
            }
        }
        public static string DatePart_Part_Hour {
            get {
                return ResourceManager.GetString("DatePart_Part_Hour", resourceCulture);
            }
        }
        public static string DatePart_Part_Microsecond {
            get {
                return ResourceManager.GetString("DatePart_Part_Microsecond", resourceCulture);
            }
        }
        public static string DatePart_Part_Millisecond {
            get {
                return ResourceManager.GetString("DatePart_Part_Millisecond", resourceCulture);
            }
        }
        public static string DatePart_Part_Minute {
            get {
                return ResourceManager.GetString("DatePart_Part_Minute", resourceCulture);
            }
        }
        public static string DatePart_Part_Month {
            get {
                return ResourceManager.GetString("DatePart_Part_Month", resourceCulture);
            }
        }
        public static string DatePart_Part_Nanosecond {
            get {
                return ResourceManager.GetString("DatePart_Part_Nanosecond", resourceCulture);
            }
        }
        public static string DatePart_Part_Quarter {
            get {
                return ResourceManager.GetString("DatePart_Part_Quarter", resourceCulture);
            }
        }
        public static string DatePart_Part_Second {
            get {
                return ResourceManager.GetString("DatePart_Part_Second", resourceCulture);
            }
        }
        public static string DatePart_Part_Week {
            get {
                return ResourceManager.GetString("DatePart_Part_Week", resourceCulture);
            }
        }
        public static string DatePart_Part_WeekDay {
            get {
                return ResourceManager.GetString("DatePart_Part_WeekDay", resourceCulture);
            }
        }
        public static string DatePart_Part_Year {
            get {
                return ResourceManager.GetString("DatePart_Part_Year", resourceCulture);
            }
        }
        public static string FirstNonNullValue {
            get {
                return ResourceManager.GetString("FirstNonNullValue", resourceCulture);
            }
        }
        public static string FirstNonNullValue_Column {
            get {
                return ResourceManager.GetString("FirstNonNullValue_Column", resourceCulture);
            }
        }
        public static string FirstValue {
            get {
                return ResourceManager.GetString("FirstValue", resourceCulture);
            }
        }
        public static string GetDateDay {
            get {
                return ResourceManager.GetString("GetDateDay", resourceCulture);
            }
        }
        public static string GetDateDay_Column {
            get {
                return ResourceManager.GetString("GetDateDay_Column", resourceCulture);
            }
        }
        public static string GetDateMonth {
            get {
                return ResourceManager.GetString("GetDateMonth", resourceCulture);
            }
        }
        public static string GetDateMonth_Column {
            get {
                return ResourceManager.GetString("GetDateMonth_Column", resourceCulture);
            }
        }
        public static string GetDateYear {
            get {
                return ResourceManager.GetString("GetDateYear", resourceCulture);
            }
        }
        public static string GetDateYear_Column {
            get {
                return ResourceManager.GetString("GetDateYear_Column", resourceCulture);
            }
        }
        public static string Group_Aggregate {
            get {
                return ResourceManager.GetString("Group_Aggregate", resourceCulture);
            }
        }
        public static string Group_Analytic {
            get {
                return ResourceManager.GetString("Group_Analytic", resourceCulture);
            }
        }
        public static string Group_Json {
            get {
                return ResourceManager.GetString("Group_Json", resourceCulture);
            }
        }
        public static string Group_Ranking {
            get {
                return ResourceManager.GetString("Group_Ranking", resourceCulture);
            }
        }
        public static string Group_String {
            get {
                return ResourceManager.GetString("Group_String", resourceCulture);
            }
        }
        public static string Group_Time {
            get {
                return ResourceManager.GetString("Group_Time", resourceCulture);
            }
        }
        public static string Group_Utility {
            get {
                return ResourceManager.GetString("Group_Utility", resourceCulture);
            }
        }
        public static string Input_Col {
            get {
                return ResourceManager.GetString("Input_Col", resourceCulture);
            }
        }
        public static string Input_Cols {
            get {
                return ResourceManager.GetString("Input_Cols", resourceCulture);
            }
        }
        public static string InputColumn_Add {
            get {
                return ResourceManager.GetString("InputColumn_Add", resourceCulture);
            }
        }
        public static string IsFirstValue {
            get {
                return ResourceManager.GetString("IsFirstValue", resourceCulture);
            }
        }
        public static string ISJSON {
            get {
                return ResourceManager.GetString("ISJSON", resourceCulture);
            }
        }
        public static string IsLastValue {
            get {
                return ResourceManager.GetString("IsLastValue", resourceCulture);
            }
        }
        public static string JSONMOD {
            get {
                return ResourceManager.GetString("JSONMOD", resourceCulture);
            }
        }
        public static string JSONMOD_newValue {
            get {
                return ResourceManager.GetString("JSONMOD_newValue", resourceCulture);
            }
        }
        public static string JSONMOD_newValue_Placeholder {
            get {
                return ResourceManager.GetString("JSONMOD_newValue_Placeholder", resourceCulture);
            }
        }
        public static string JSONMOD_Path {
            get {
                return ResourceManager.GetString("JSONMOD_Path", resourceCulture);
            }
        }
        public static string JSONMOD_Path_Placeholder {
            get {
                return ResourceManager.GetString("JSONMOD_Path_Placeholder", resourceCulture);
            }
        }
        public static string JSONQuery {
            get {
                return ResourceManager.GetString("JSONQuery", resourceCulture);
            }
        }
        public static string JSONQuery_Input {
            get {
                return ResourceManager.GetString("JSONQuery_Input", resourceCulture);
            }
        }
        public static string JSONQuery_Input_Placeholder {
            get {
                return ResourceManager.GetString("JSONQuery_Input_Placeholder", resourceCulture);
            }
        }
        public static string JSONQuery_Path {
            get {
                return ResourceManager.GetString("JSONQuery_Path", resourceCulture);
            }
        }
        public static string JSONQuery_Path_Placeholder {
            get {
                return ResourceManager.GetString("JSONQuery_Path_Placeholder", resourceCulture);
            }
        }
        public static string JSONValue {
            get {
                return ResourceManager.GetString("JSONValue", resourceCulture);
            }
        }
        public static string JSONValue_Path {
            get {
                return ResourceManager.GetString("JSONValue_Path", resourceCulture);
            }
        }
        public static string JSONValue_Path_Placeholder {
            get {
                return ResourceManager.GetString("JSONValue_Path_Placeholder", resourceCulture);
            }
        }
        public static string LastValue {
            get {
                return ResourceManager.GetString("LastValue", resourceCulture);
            }
        }
        public static string LeftString {
            get {
                return ResourceManager.GetString("LeftString", resourceCulture);
            }
        }
        public static string LeftString_Column {
            get {
                return ResourceManager.GetString("LeftString_Column", resourceCulture);
            }
        }
        public static string LeftString_Length {
            get {
                return ResourceManager.GetString("LeftString_Length", resourceCulture);
            }
        }
        public static string LeftString_Length_Placeholder {
            get {
                return ResourceManager.GetString("LeftString_Length_Placeholder", resourceCulture);
            }
        }
        public static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        public static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", resourceCulture);
            }
        }
        public static string OrderBy {
            get {
                return ResourceManager.GetString("OrderBy", resourceCulture);
            }
        }
        public static string OrderColumn {
            get {
                return ResourceManager.GetString("OrderColumn", resourceCulture);
            }
        }
        public static string OrderColumn_Add {
            get {
                return ResourceManager.GetString("OrderColumn_Add", resourceCulture);
            }
        }
        public static string OrderDirection {
            get {
                return ResourceManager.GetString("OrderDirection", resourceCulture);
            }
        }
        public static string OrderDirection_ASC {
            get {
                return ResourceManager.GetString("OrderDirection_ASC", resourceCulture);
            }
        }
        public static string OrderDirection_DESC {
            get {
                return ResourceManager.GetString("OrderDirection_DESC", resourceCulture);
            }
        }
        public static string Partition_Columns {
            get {
                return ResourceManager.GetString("Partition_Columns", resourceCulture);
            }
        }
        public static string Partition_Columns_Add {
            get {
                return ResourceManager.GetString("Partition_Columns_Add", resourceCulture);
            }
        }
        public static string Partition_Columns_req {
            get {
                return ResourceManager.GetString("Partition_Columns_req", resourceCulture);
            }
        }
        public static string PartitionBy {
            get {
                return ResourceManager.GetString("PartitionBy", resourceCulture);
            }
        }
        public static string PercentileCont {
            get {
                return ResourceManager.GetString("PercentileCont", resourceCulture);
            }
        }
        public static string PercentileCont_Percent {
            get {
                return ResourceManager.GetString("PercentileCont_Percent", resourceCulture);
            }
        }
        public static string PercentileCont_Percent_Placeholder {
            get {
                return ResourceManager.GetString("PercentileCont_Percent_Placeholder", resourceCulture);
            }
        }
        public static string PercentileDisc {
            get {
                return ResourceManager.GetString("PercentileDisc", resourceCulture);
            }
        }
        public static string PercentileDisc_Percent {
            get {
                return ResourceManager.GetString("PercentileDisc_Percent", resourceCulture);
            }
        }
        public static string PercentileDisc_Percent_Placeholder {
            get {
                return ResourceManager.GetString("PercentileDisc_Percent_Placeholder", resourceCulture);
            }
        }
        public static string PercentRank {
            get {
                return ResourceManager.GetString("PercentRank", resourceCulture);
            }
        }
        public static string RandomIntBetween {
            get {
                return ResourceManager.GetString("RandomIntBetween", resourceCulture);
            }
        }
        public static string RandomIntBetween_LowerLimit {
            get {
                return ResourceManager.GetString("RandomIntBetween_LowerLimit", resourceCulture);
            }
        }
        public static string RandomIntBetween_LowerLimit_Placeholder {
            get {
                return ResourceManager.GetString("RandomIntBetween_LowerLimit_Placeholder", resourceCulture);
            }
        }
        public static string RandomIntBetween_UpperLimit {
            get {
                return ResourceManager.GetString("RandomIntBetween_UpperLimit", resourceCulture);
            }
        }
        public static string RandomIntBetween_UpperLimit_Placeholder {
            get {
                return ResourceManager.GetString("RandomIntBetween_UpperLimit_Placeholder", resourceCulture);
            }
        }
        public static string Rank {
            get {
                return ResourceManager.GetString("Rank", resourceCulture);
            }
        }
        public static string Rank_Type {
            get {
                return ResourceManager.GetString("Rank_Type", resourceCulture);
            }
        }
        public static string Rank_Type_DENSE_RANK {
            get {
                return ResourceManager.GetString("Rank_Type_DENSE_RANK", resourceCulture);
            }
        }
        public static string Rank_Type_RANK {
            get {
                return ResourceManager.GetString("Rank_Type_RANK", resourceCulture);
            }
        }
        public static string Rank_Type_ROW_NUMBER {
            get {
                return ResourceManager.GetString("Rank_Type_ROW_NUMBER", resourceCulture);
            }
        }
        public static string ReplaceString {
            get {
                return ResourceManager.GetString("ReplaceString", resourceCulture);
            }
        }
        public static string ReplaceString_Column {
            get {
                return ResourceManager.GetString("ReplaceString_Column", resourceCulture);
            }
        }
        public static string ReplaceString_Pattern {
            get {
                return ResourceManager.GetString("ReplaceString_Pattern", resourceCulture);
            }
        }
        public static string ReplaceString_Pattern_Placeholder {
            get {
                return ResourceManager.GetString("ReplaceString_Pattern_Placeholder", resourceCulture);
            }
        }
        public static string ReplaceString_Replacement {
            get {
                return ResourceManager.GetString("ReplaceString_Replacement", resourceCulture);
            }
        }
        public static string ReplaceString_Replacement_Placeholder {
            get {
                return ResourceManager.GetString("ReplaceString_Replacement_Placeholder", resourceCulture);
            }
        }
        public static string RightString {
            get {
                return ResourceManager.GetString("RightString", resourceCulture);
            }
        }
        public static string RightString_Column {
            get {
                return ResourceManager.GetString("RightString_Column", resourceCulture);
            }
        }
        public static string RightString_Length {
            get {
                return ResourceManager.GetString("RightString_Length", resourceCulture);
            }
        }
        public static string RightString_Length_Placeholder {
            get {
                return ResourceManager.GetString("RightString_Length_Placeholder", resourceCulture);
            }
        }
        public static string StandDevPop {
            get {
                return ResourceManager.GetString("StandDevPop", resourceCulture);
            }
        }
        public static string StandDevS {
            get {
                return ResourceManager.GetString("StandDevS", resourceCulture);
            }
        }
        public static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        public static string TrimFromPattern {
            get {
                return ResourceManager.GetString("TrimFromPattern", resourceCulture);
            }
        }
        public static string TrimFromPattern_Column {
            get {
                return ResourceManager.GetString("TrimFromPattern_Column", resourceCulture);
            }
        }
        public static string TrimFromPattern_Pattern {
            get {
                return ResourceManager.GetString("TrimFromPattern_Pattern", resourceCulture);
            }
        }
        public static string TrimFromPattern_Pattern_Placeholder {
            get {
                return ResourceManager.GetString("TrimFromPattern_Pattern_Placeholder", resourceCulture);
            }
        }
        public static string TrimToFromPattern {
            get {
                return ResourceManager.GetString("TrimToFromPattern", resourceCulture);
            }
        }
        public static string TrimToFromPattern_Column {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Column", resourceCulture);
            }
        }
        public static string TrimToFromPattern_Pattern {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Pattern", resourceCulture);
            }
        }
        public static string TrimToFromPattern_Pattern_Placeholder {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Pattern_Placeholder", resourceCulture);
            }
        }
        public static string TrimToPattern {
            get {
                return ResourceManager.GetString("TrimToPattern", resourceCulture);
            }
        }
        public static string TrimToPattern_Column {
            get {
                return ResourceManager.GetString("TrimToPattern_Column", resourceCulture);
            }
        }
        public static string TrimToPattern_Pattern {
            get {
                return ResourceManager.GetString("TrimToPattern_Pattern", resourceCulture);
            }
        }
        public static string TrimToPattern_Pattern_Placeholder {
            get {
                return ResourceManager.GetString("TrimToPattern_Pattern_Placeholder", resourceCulture);
            }
        }
        public static string TrimWhitespace {
            get {
                return ResourceManager.GetString("TrimWhitespace", resourceCulture);
            }
        }
        public static string VariancePop {
            get {
                return ResourceManager.GetString("VariancePop", resourceCulture);
            }
        }
        public static string VarianceS {
            get {
                return ResourceManager.GetString("VarianceS", resourceCulture);
            }
        }
    }
}
