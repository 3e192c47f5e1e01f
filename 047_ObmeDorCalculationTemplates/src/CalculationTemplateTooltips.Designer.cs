namespace ObmeDor.CalculationTemplates {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CalculationTemplateTooltips {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CalculationTemplateTooltips() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.CalculationTemplates.CalculationTemplateTooltips", typeof(CalculationTemplateTooltips).Assembly);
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

        public static string AnaLag_Column_Text {
            get {
                return ResourceManager.GetString("AnaLag_Column_Text", resourceCulture);
            }
        }
        
        public static string AnaLag_Column_Title {
            get {
                return ResourceManager.GetString("AnaLag_Column_Title", resourceCulture);
            }
        }
        
        public static string AnaLag_Default_Text {
            get {
                return ResourceManager.GetString("AnaLag_Default_Text", resourceCulture);
            }
        }
        
        public static string AnaLag_Default_Title {
            get {
                return ResourceManager.GetString("AnaLag_Default_Title", resourceCulture);
            }
        }
        
        public static string AnaLag_Offset_Text {
            get {
                return ResourceManager.GetString("AnaLag_Offset_Text", resourceCulture);
            }
        }
        
        public static string AnaLag_Offset_Title {
            get {
                return ResourceManager.GetString("AnaLag_Offset_Title", resourceCulture);
            }
        }
        
        public static string AnaLag_Text {
            get {
                return ResourceManager.GetString("AnaLag_Text", resourceCulture);
            }
        }
        
        public static string AnaLag_Title {
            get {
                return ResourceManager.GetString("AnaLag_Title", resourceCulture);
            }
        }
        
        public static string AnaLead_Column_Text {
            get {
                return ResourceManager.GetString("AnaLead_Column_Text", resourceCulture);
            }
        }
        
        public static string AnaLead_Column_Title {
            get {
                return ResourceManager.GetString("AnaLead_Column_Title", resourceCulture);
            }
        }
        
        public static string AnaLead_Default_Text {
            get {
                return ResourceManager.GetString("AnaLead_Default_Text", resourceCulture);
            }
        }
        
        public static string AnaLead_Default_Title {
            get {
                return ResourceManager.GetString("AnaLead_Default_Title", resourceCulture);
            }
        }
        
        public static string AnaLead_Offset_Text {
            get {
                return ResourceManager.GetString("AnaLead_Offset_Text", resourceCulture);
            }
        }
        
        public static string AnaLead_Offset_Title {
            get {
                return ResourceManager.GetString("AnaLead_Offset_Title", resourceCulture);
            }
        }
        
        public static string AnaLead_Text {
            get {
                return ResourceManager.GetString("AnaLead_Text", resourceCulture);
            }
        }
        
        public static string AnaLead_Title {
            get {
                return ResourceManager.GetString("AnaLead_Title", resourceCulture);
            }
        }
        
        public static string Average_Text {
            get {
                return ResourceManager.GetString("Average_Text", resourceCulture);
            }
        }
        
        public static string Average_Title {
            get {
                return ResourceManager.GetString("Average_Title", resourceCulture);
            }
        }
        
        public static string AverageInput_Col_Text {
            get {
                return ResourceManager.GetString("AverageInput_Col_Text", resourceCulture);
            }
        }
        
        public static string AverageInput_Col_Title {
            get {
                return ResourceManager.GetString("AverageInput_Col_Title", resourceCulture);
            }
        }
        
        public static string CaseSearched_AddCondition_Text {
            get {
                return ResourceManager.GetString("CaseSearched_AddCondition_Text", resourceCulture);
            }
        }
        
        public static string CaseSearched_AddCondition_Title {
            get {
                return ResourceManager.GetString("CaseSearched_AddCondition_Title", resourceCulture);
            }
        }
        
        public static string CaseSearched_Else_Text {
            get {
                return ResourceManager.GetString("CaseSearched_Else_Text", resourceCulture);
            }
        }
        
        public static string CaseSearched_Else_Title {
            get {
                return ResourceManager.GetString("CaseSearched_Else_Title", resourceCulture);
            }
        }
        
        public static string CaseSearched_Text {
            get {
                return ResourceManager.GetString("CaseSearched_Text", resourceCulture);
            }
        }
        
        public static string CaseSearched_Then_Text {
            get {
                return ResourceManager.GetString("CaseSearched_Then_Text", resourceCulture);
            }
        }
        
        public static string CaseSearched_Then_Title {
            get {
                return ResourceManager.GetString("CaseSearched_Then_Title", resourceCulture);
            }
        }
        
        public static string CaseSearched_Title {
            get {
                return ResourceManager.GetString("CaseSearched_Title", resourceCulture);
            }
        }
        
        public static string CaseSearched_When_Text {
            get {
                return ResourceManager.GetString("CaseSearched_When_Text", resourceCulture);
            }
        }
        
        public static string CaseSearched_When_Title {
            get {
                return ResourceManager.GetString("CaseSearched_When_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_AddCondition_Text {
            get {
                return ResourceManager.GetString("CaseSimple_AddCondition_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_AddCondition_Title {
            get {
                return ResourceManager.GetString("CaseSimple_AddCondition_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_Else_Text {
            get {
                return ResourceManager.GetString("CaseSimple_Else_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_Else_Title {
            get {
                return ResourceManager.GetString("CaseSimple_Else_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_Input_Text {
            get {
                return ResourceManager.GetString("CaseSimple_Input_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_Input_Title {
            get {
                return ResourceManager.GetString("CaseSimple_Input_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_Text {
            get {
                return ResourceManager.GetString("CaseSimple_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_Then_Text {
            get {
                return ResourceManager.GetString("CaseSimple_Then_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_Then_Title {
            get {
                return ResourceManager.GetString("CaseSimple_Then_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_Title {
            get {
                return ResourceManager.GetString("CaseSimple_Title", resourceCulture);
            }
        }
        
        public static string CaseSimple_When_Text {
            get {
                return ResourceManager.GetString("CaseSimple_When_Text", resourceCulture);
            }
        }
        
        public static string CaseSimple_When_Title {
            get {
                return ResourceManager.GetString("CaseSimple_When_Title", resourceCulture);
            }
        }
        
        public static string Concat_Column_Text {
            get {
                return ResourceManager.GetString("Concat_Column_Text", resourceCulture);
            }
        }
        
        public static string Concat_Column_Title {
            get {
                return ResourceManager.GetString("Concat_Column_Title", resourceCulture);
            }
        }
        
        public static string Concat_Delimit_Text {
            get {
                return ResourceManager.GetString("Concat_Delimit_Text", resourceCulture);
            }
        }
        
        public static string Concat_Delimit_Title {
            get {
                return ResourceManager.GetString("Concat_Delimit_Title", resourceCulture);
            }
        }
        
        public static string Concat_Text {
            get {
                return ResourceManager.GetString("Concat_Text", resourceCulture);
            }
        }
        
        public static string Concat_Title {
            get {
                return ResourceManager.GetString("Concat_Title", resourceCulture);
            }
        }
        
        public static string Count_Text {
            get {
                return ResourceManager.GetString("Count_Text", resourceCulture);
            }
        }
        
        public static string Count_Title {
            get {
                return ResourceManager.GetString("Count_Title", resourceCulture);
            }
        }
        
        public static string CountInput_Col_Text {
            get {
                return ResourceManager.GetString("CountInput_Col_Text", resourceCulture);
            }
        }
        
        public static string CountInput_Col_Title {
            get {
                return ResourceManager.GetString("CountInput_Col_Title", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_DayColumn_Text {
            get {
                return ResourceManager.GetString("CreateDateFromParts_DayColumn_Text", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_DayColumn_Title {
            get {
                return ResourceManager.GetString("CreateDateFromParts_DayColumn_Title", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_MonthColumn_Text {
            get {
                return ResourceManager.GetString("CreateDateFromParts_MonthColumn_Text", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_MonthColumn_Title {
            get {
                return ResourceManager.GetString("CreateDateFromParts_MonthColumn_Title", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_Text {
            get {
                return ResourceManager.GetString("CreateDateFromParts_Text", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_Title {
            get {
                return ResourceManager.GetString("CreateDateFromParts_Title", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_YearColumn_Text {
            get {
                return ResourceManager.GetString("CreateDateFromParts_YearColumn_Text", resourceCulture);
            }
        }
        
        public static string CreateDateFromParts_YearColumn_Title {
            get {
                return ResourceManager.GetString("CreateDateFromParts_YearColumn_Title", resourceCulture);
            }
        }
        
        public static string CumulativeDist_Text {
            get {
                return ResourceManager.GetString("CumulativeDist_Text", resourceCulture);
            }
        }
        
        public static string CumulativeDist_Title {
            get {
                return ResourceManager.GetString("CumulativeDist_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Amount_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_Amount_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Amount_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_Amount_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Company_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_Company_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Company_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_Company_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_FromCurrency_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_FromCurrency_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_FromCurrency_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_FromCurrency_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_RateDate_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_RateDate_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_RateDate_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_RateDate_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_ToCurrency_Text {
            get {
                return ResourceManager.GetString("CurrencyConversion_ToCurrency_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversion_ToCurrency_Title {
            get {
                return ResourceManager.GetString("CurrencyConversion_ToCurrency_Title", resourceCulture);
            }
        }
        
        public static string CurrencyConversionSpecific_Text {
            get {
                return ResourceManager.GetString("CurrencyConversionSpecific_Text", resourceCulture);
            }
        }
        
        public static string CurrencyConversionSpecific_Title {
            get {
                return ResourceManager.GetString("CurrencyConversionSpecific_Title", resourceCulture);
            }
        }
        
        public static string DateAdd_DateColumn_Text {
            get {
                return ResourceManager.GetString("DateAdd_DateColumn_Text", resourceCulture);
            }
        }
        
        public static string DateAdd_DateColumn_Title {
            get {
                return ResourceManager.GetString("DateAdd_DateColumn_Title", resourceCulture);
            }
        }
        
        public static string DateAdd_DatePart_Text {
            get {
                return ResourceManager.GetString("DateAdd_DatePart_Text", resourceCulture);
            }
        }
        
        public static string DateAdd_DatePart_Title {
            get {
                return ResourceManager.GetString("DateAdd_DatePart_Title", resourceCulture);
            }
        }
        
        public static string DateAdd_Number_Text {
            get {
                return ResourceManager.GetString("DateAdd_Number_Text", resourceCulture);
            }
        }
        
        public static string DateAdd_Number_Title {
            get {
                return ResourceManager.GetString("DateAdd_Number_Title", resourceCulture);
            }
        }
        
        public static string DateAdd_Text {
            get {
                return ResourceManager.GetString("DateAdd_Text", resourceCulture);
            }
        }
        
        public static string DateAdd_Title {
            get {
                return ResourceManager.GetString("DateAdd_Title", resourceCulture);
            }
        }
        
        public static string DateDiff_DatePart_Text {
            get {
                return ResourceManager.GetString("DateDiff_DatePart_Text", resourceCulture);
            }
        }
        
        public static string DateDiff_DatePart_Title {
            get {
                return ResourceManager.GetString("DateDiff_DatePart_Title", resourceCulture);
            }
        }
        
        public static string DateDiff_EndColumn_Text {
            get {
                return ResourceManager.GetString("DateDiff_EndColumn_Text", resourceCulture);
            }
        }
        
        public static string DateDiff_EndColumn_Title {
            get {
                return ResourceManager.GetString("DateDiff_EndColumn_Title", resourceCulture);
            }
        }
        
        public static string DateDiff_StartColumn_Text {
            get {
                return ResourceManager.GetString("DateDiff_StartColumn_Text", resourceCulture);
            }
        }
        
        public static string DateDiff_StartColumn_Title {
            get {
                return ResourceManager.GetString("DateDiff_StartColumn_Title", resourceCulture);
            }
        }
        
        public static string DateDiff_Text {
            get {
                return ResourceManager.GetString("DateDiff_Text", resourceCulture);
            }
        }
        
        public static string DateDiff_Title {
            get {
                return ResourceManager.GetString("DateDiff_Title", resourceCulture);
            }
        }
        
        public static string DatePart_DatePart_Text {
            get {
                return ResourceManager.GetString("DatePart_DatePart_Text", resourceCulture);
            }
        }
        
        public static string DatePart_DatePart_Title {
            get {
                return ResourceManager.GetString("DatePart_DatePart_Title", resourceCulture);
            }
        }
        
        public static string DatePart_Input_Text {
            get {
                return ResourceManager.GetString("DatePart_Input_Text", resourceCulture);
            }
        }
        
        public static string DatePart_Input_Title {
            get {
                return ResourceManager.GetString("DatePart_Input_Title", resourceCulture);
            }
        }
        
        public static string DatePart_Text {
            get {
                return ResourceManager.GetString("DatePart_Text", resourceCulture);
            }
        }
        
        public static string DatePart_Title {
            get {
                return ResourceManager.GetString("DatePart_Title", resourceCulture);
            }
        }
        
        public static string FirstNonNullValue_Column_Text {
            get {
                return ResourceManager.GetString("FirstNonNullValue_Column_Text", resourceCulture);
            }
        }
        
        public static string FirstNonNullValue_Column_Title {
            get {
                return ResourceManager.GetString("FirstNonNullValue_Column_Title", resourceCulture);
            }
        }
        
        public static string FirstNonNullValue_Text {
            get {
                return ResourceManager.GetString("FirstNonNullValue_Text", resourceCulture);
            }
        }
        
        public static string FirstNonNullValue_Title {
            get {
                return ResourceManager.GetString("FirstNonNullValue_Title", resourceCulture);
            }
        }
        
        public static string FirstValue_Column_Text {
            get {
                return ResourceManager.GetString("FirstValue_Column_Text", resourceCulture);
            }
        }
        
        public static string FirstValue_Column_Title {
            get {
                return ResourceManager.GetString("FirstValue_Column_Title", resourceCulture);
            }
        }
        
        public static string FirstValue_Text {
            get {
                return ResourceManager.GetString("FirstValue_Text", resourceCulture);
            }
        }
        
        public static string FirstValue_Title {
            get {
                return ResourceManager.GetString("FirstValue_Title", resourceCulture);
            }
        }
        
        public static string GetDateDay_Column_Text {
            get {
                return ResourceManager.GetString("GetDateDay_Column_Text", resourceCulture);
            }
        }
        
        public static string GetDateDay_Column_Title {
            get {
                return ResourceManager.GetString("GetDateDay_Column_Title", resourceCulture);
            }
        }
        
        public static string GetDateDay_Text {
            get {
                return ResourceManager.GetString("GetDateDay_Text", resourceCulture);
            }
        }
        
        public static string GetDateDay_Title {
            get {
                return ResourceManager.GetString("GetDateDay_Title", resourceCulture);
            }
        }
        
        public static string GetDateMonth_Column_Text {
            get {
                return ResourceManager.GetString("GetDateMonth_Column_Text", resourceCulture);
            }
        }
        
        public static string GetDateMonth_Column_Title {
            get {
                return ResourceManager.GetString("GetDateMonth_Column_Title", resourceCulture);
            }
        }
        
        public static string GetDateMonth_Text {
            get {
                return ResourceManager.GetString("GetDateMonth_Text", resourceCulture);
            }
        }
        
        public static string GetDateMonth_Title {
            get {
                return ResourceManager.GetString("GetDateMonth_Title", resourceCulture);
            }
        }
        
        public static string GetDateYear_Column_Text {
            get {
                return ResourceManager.GetString("GetDateYear_Column_Text", resourceCulture);
            }
        }
        
        public static string GetDateYear_Column_Title {
            get {
                return ResourceManager.GetString("GetDateYear_Column_Title", resourceCulture);
            }
        }
        
        public static string GetDateYear_Text {
            get {
                return ResourceManager.GetString("GetDateYear_Text", resourceCulture);
            }
        }
        
        public static string GetDateYear_Title {
            get {
                return ResourceManager.GetString("GetDateYear_Title", resourceCulture);
            }
        }
        
        public static string IsFirstValue_Text {
            get {
                return ResourceManager.GetString("IsFirstValue_Text", resourceCulture);
            }
        }
        
        public static string IsFirstValue_Title {
            get {
                return ResourceManager.GetString("IsFirstValue_Title", resourceCulture);
            }
        }
        
        public static string ISJSON_Column_Text {
            get {
                return ResourceManager.GetString("ISJSON_Column_Text", resourceCulture);
            }
        }
        
        public static string ISJSON_Column_Title {
            get {
                return ResourceManager.GetString("ISJSON_Column_Title", resourceCulture);
            }
        }
        
        public static string ISJSON_Text {
            get {
                return ResourceManager.GetString("ISJSON_Text", resourceCulture);
            }
        }
        
        public static string ISJSON_Title {
            get {
                return ResourceManager.GetString("ISJSON_Title", resourceCulture);
            }
        }
        
        public static string IsLastValue_Text {
            get {
                return ResourceManager.GetString("IsLastValue_Text", resourceCulture);
            }
        }
        
        public static string IsLastValue_Title {
            get {
                return ResourceManager.GetString("IsLastValue_Title", resourceCulture);
            }
        }
        
        public static string JSONMOD_Column_Text {
            get {
                return ResourceManager.GetString("JSONMOD_Column_Text", resourceCulture);
            }
        }
        
        public static string JSONMOD_Column_Title {
            get {
                return ResourceManager.GetString("JSONMOD_Column_Title", resourceCulture);
            }
        }
        
        public static string JSONMOD_newValue_Text {
            get {
                return ResourceManager.GetString("JSONMOD_newValue_Text", resourceCulture);
            }
        }
        
        public static string JSONMOD_newValue_Title {
            get {
                return ResourceManager.GetString("JSONMOD_newValue_Title", resourceCulture);
            }
        }
        
        public static string JSONMOD_Path_Text {
            get {
                return ResourceManager.GetString("JSONMOD_Path_Text", resourceCulture);
            }
        }
        
        public static string JSONMOD_Path_Title {
            get {
                return ResourceManager.GetString("JSONMOD_Path_Title", resourceCulture);
            }
        }
        
        public static string JSONMOD_Text {
            get {
                return ResourceManager.GetString("JSONMOD_Text", resourceCulture);
            }
        }
        
        public static string JSONMOD_Title {
            get {
                return ResourceManager.GetString("JSONMOD_Title", resourceCulture);
            }
        }
        
        public static string JSONQuery_Input_Text {
            get {
                return ResourceManager.GetString("JSONQuery_Input_Text", resourceCulture);
            }
        }
        
        public static string JSONQuery_Input_Title {
            get {
                return ResourceManager.GetString("JSONQuery_Input_Title", resourceCulture);
            }
        }
        
        public static string JSONQuery_Path_Text {
            get {
                return ResourceManager.GetString("JSONQuery_Path_Text", resourceCulture);
            }
        }
        
        public static string JSONQuery_Path_Title {
            get {
                return ResourceManager.GetString("JSONQuery_Path_Title", resourceCulture);
            }
        }
        
        public static string JSONQuery_Text {
            get {
                return ResourceManager.GetString("JSONQuery_Text", resourceCulture);
            }
        }
        
        public static string JSONQuery_Title {
            get {
                return ResourceManager.GetString("JSONQuery_Title", resourceCulture);
            }
        }
        
        public static string JSONValue_Column_Text {
            get {
                return ResourceManager.GetString("JSONValue_Column_Text", resourceCulture);
            }
        }
        
        public static string JSONValue_Column_Title {
            get {
                return ResourceManager.GetString("JSONValue_Column_Title", resourceCulture);
            }
        }
        
        public static string JSONValue_Path_Text {
            get {
                return ResourceManager.GetString("JSONValue_Path_Text", resourceCulture);
            }
        }
        
        public static string JSONValue_Path_Title {
            get {
                return ResourceManager.GetString("JSONValue_Path_Title", resourceCulture);
            }
        }
        
        public static string JSONValue_Text {
            get {
                return ResourceManager.GetString("JSONValue_Text", resourceCulture);
            }
        }
        
        public static string JSONValue_Title {
            get {
                return ResourceManager.GetString("JSONValue_Title", resourceCulture);
            }
        }
        
        public static string LastValue_Column_Text {
            get {
                return ResourceManager.GetString("LastValue_Column_Text", resourceCulture);
            }
        }
        
        public static string LastValue_Column_Title {
            get {
                return ResourceManager.GetString("LastValue_Column_Title", resourceCulture);
            }
        }
        
        public static string LastValue_Text {
            get {
                return ResourceManager.GetString("LastValue_Text", resourceCulture);
            }
        }
        
        public static string LastValue_Title {
            get {
                return ResourceManager.GetString("LastValue_Title", resourceCulture);
            }
        }
        
        public static string LeftString_Column_Text {
            get {
                return ResourceManager.GetString("LeftString_Column_Text", resourceCulture);
            }
        }
        
        public static string LeftString_Column_Title {
            get {
                return ResourceManager.GetString("LeftString_Column_Title", resourceCulture);
            }
        }
        
        public static string LeftString_Length_Text {
            get {
                return ResourceManager.GetString("LeftString_Length_Text", resourceCulture);
            }
        }
        
        public static string LeftString_Length_Title {
            get {
                return ResourceManager.GetString("LeftString_Length_Title", resourceCulture);
            }
        }
        
        public static string LeftString_Text {
            get {
                return ResourceManager.GetString("LeftString_Text", resourceCulture);
            }
        }
        
        public static string LeftString_Title {
            get {
                return ResourceManager.GetString("LeftString_Title", resourceCulture);
            }
        }
        
        public static string Maximum_Text {
            get {
                return ResourceManager.GetString("Maximum_Text", resourceCulture);
            }
        }
        
        public static string Maximum_Title {
            get {
                return ResourceManager.GetString("Maximum_Title", resourceCulture);
            }
        }
        
        public static string MaximumInput_Col_Text {
            get {
                return ResourceManager.GetString("MaximumInput_Col_Text", resourceCulture);
            }
        }
        
        public static string MaximumInput_Col_Title {
            get {
                return ResourceManager.GetString("MaximumInput_Col_Title", resourceCulture);
            }
        }
        
        public static string Minimum_Text {
            get {
                return ResourceManager.GetString("Minimum_Text", resourceCulture);
            }
        }
        
        public static string Minimum_Title {
            get {
                return ResourceManager.GetString("Minimum_Title", resourceCulture);
            }
        }
        
        public static string MinimumInput_Col_Text {
            get {
                return ResourceManager.GetString("MinimumInput_Col_Text", resourceCulture);
            }
        }
        
        public static string MinimumInput_Col_Title {
            get {
                return ResourceManager.GetString("MinimumInput_Col_Title", resourceCulture);
            }
        }
        
        public static string OrderColumn_CumulativeDist_Text {
            get {
                return ResourceManager.GetString("OrderColumn_CumulativeDist_Text", resourceCulture);
            }
        }
        
        public static string OrderColumn_CumulativeDist_Title {
            get {
                return ResourceManager.GetString("OrderColumn_CumulativeDist_Title", resourceCulture);
            }
        }
        
        public static string OrderColumn_Text {
            get {
                return ResourceManager.GetString("OrderColumn_Text", resourceCulture);
            }
        }
        
        public static string OrderColumn_Title {
            get {
                return ResourceManager.GetString("OrderColumn_Title", resourceCulture);
            }
        }
        
        public static string Partition_Columns_req_Text {
            get {
                return ResourceManager.GetString("Partition_Columns_req_Text", resourceCulture);
            }
        }
        
        public static string Partition_Columns_req_Title {
            get {
                return ResourceManager.GetString("Partition_Columns_req_Title", resourceCulture);
            }
        }
        
        public static string Partition_Columns_Text {
            get {
                return ResourceManager.GetString("Partition_Columns_Text", resourceCulture);
            }
        }
        
        public static string Partition_Columns_Title {
            get {
                return ResourceManager.GetString("Partition_Columns_Title", resourceCulture);
            }
        }
        
        public static string PercentileCont_Percent_Text {
            get {
                return ResourceManager.GetString("PercentileCont_Percent_Text", resourceCulture);
            }
        }
        
        public static string PercentileCont_Percent_Title {
            get {
                return ResourceManager.GetString("PercentileCont_Percent_Title", resourceCulture);
            }
        }
        
        public static string PercentileCont_Text {
            get {
                return ResourceManager.GetString("PercentileCont_Text", resourceCulture);
            }
        }
        
        public static string PercentileCont_Title {
            get {
                return ResourceManager.GetString("PercentileCont_Title", resourceCulture);
            }
        }
        
        public static string PercentileDisc_Percent_Text {
            get {
                return ResourceManager.GetString("PercentileDisc_Percent_Text", resourceCulture);
            }
        }
        
        public static string PercentileDisc_Percent_Title {
            get {
                return ResourceManager.GetString("PercentileDisc_Percent_Title", resourceCulture);
            }
        }
        
        public static string PercentileDisc_Text {
            get {
                return ResourceManager.GetString("PercentileDisc_Text", resourceCulture);
            }
        }
        
        public static string PercentileDisc_Title {
            get {
                return ResourceManager.GetString("PercentileDisc_Title", resourceCulture);
            }
        }
        
        public static string PercentRank_OrderColumn_Text {
            get {
                return ResourceManager.GetString("PercentRank_OrderColumn_Text", resourceCulture);
            }
        }
        
        public static string PercentRank_OrderColumn_Title {
            get {
                return ResourceManager.GetString("PercentRank_OrderColumn_Title", resourceCulture);
            }
        }
        
        public static string PercentRank_Partition_Columns_Text {
            get {
                return ResourceManager.GetString("PercentRank_Partition_Columns_Text", resourceCulture);
            }
        }
        
        public static string PercentRank_Partition_Columns_Title {
            get {
                return ResourceManager.GetString("PercentRank_Partition_Columns_Title", resourceCulture);
            }
        }
        
        public static string PercentRank_Text {
            get {
                return ResourceManager.GetString("PercentRank_Text", resourceCulture);
            }
        }
        
        public static string PercentRank_Title {
            get {
                return ResourceManager.GetString("PercentRank_Title", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_LowerLimit_Text {
            get {
                return ResourceManager.GetString("RandomIntBetween_LowerLimit_Text", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_LowerLimit_Title {
            get {
                return ResourceManager.GetString("RandomIntBetween_LowerLimit_Title", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_Text {
            get {
                return ResourceManager.GetString("RandomIntBetween_Text", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_Title {
            get {
                return ResourceManager.GetString("RandomIntBetween_Title", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_UpperLimit_Text {
            get {
                return ResourceManager.GetString("RandomIntBetween_UpperLimit_Text", resourceCulture);
            }
        }
        
        public static string RandomIntBetween_UpperLimit_Title {
            get {
                return ResourceManager.GetString("RandomIntBetween_UpperLimit_Title", resourceCulture);
            }
        }
        
        public static string Rank_Text {
            get {
                return ResourceManager.GetString("Rank_Text", resourceCulture);
            }
        }
        
        public static string Rank_Title {
            get {
                return ResourceManager.GetString("Rank_Title", resourceCulture);
            }
        }
        
        public static string Rank_Type_Text {
            get {
                return ResourceManager.GetString("Rank_Type_Text", resourceCulture);
            }
        }
        
        public static string Rank_Type_Title {
            get {
                return ResourceManager.GetString("Rank_Type_Title", resourceCulture);
            }
        }
        
        public static string ReplaceString_Column_Text {
            get {
                return ResourceManager.GetString("ReplaceString_Column_Text", resourceCulture);
            }
        }
        
        public static string ReplaceString_Column_Title {
            get {
                return ResourceManager.GetString("ReplaceString_Column_Title", resourceCulture);
            }
        }
        
        public static string ReplaceString_Pattern_Text {
            get {
                return ResourceManager.GetString("ReplaceString_Pattern_Text", resourceCulture);
            }
        }
        
        public static string ReplaceString_Pattern_Title {
            get {
                return ResourceManager.GetString("ReplaceString_Pattern_Title", resourceCulture);
            }
        }
        
        public static string ReplaceString_Replacement_Text {
            get {
                return ResourceManager.GetString("ReplaceString_Replacement_Text", resourceCulture);
            }
        }
        
        public static string ReplaceString_Replacement_Title {
            get {
                return ResourceManager.GetString("ReplaceString_Replacement_Title", resourceCulture);
            }
        }
        
        public static string ReplaceString_Text {
            get {
                return ResourceManager.GetString("ReplaceString_Text", resourceCulture);
            }
        }
        
        public static string ReplaceString_Title {
            get {
                return ResourceManager.GetString("ReplaceString_Title", resourceCulture);
            }
        }
        
        public static string RightString_Column_Text {
            get {
                return ResourceManager.GetString("RightString_Column_Text", resourceCulture);
            }
        }
        
        public static string RightString_Column_Title {
            get {
                return ResourceManager.GetString("RightString_Column_Title", resourceCulture);
            }
        }
        
        public static string RightString_Length_Text {
            get {
                return ResourceManager.GetString("RightString_Length_Text", resourceCulture);
            }
        }
        
        public static string RightString_Length_Title {
            get {
                return ResourceManager.GetString("RightString_Length_Title", resourceCulture);
            }
        }
        
        public static string RightString_Text {
            get {
                return ResourceManager.GetString("RightString_Text", resourceCulture);
            }
        }
        
        public static string RightString_Title {
            get {
                return ResourceManager.GetString("RightString_Title", resourceCulture);
            }
        }
        
        public static string StandDevPop_Text {
            get {
                return ResourceManager.GetString("StandDevPop_Text", resourceCulture);
            }
        }
        
        public static string StandDevPop_Title {
            get {
                return ResourceManager.GetString("StandDevPop_Title", resourceCulture);
            }
        }
        
        public static string StandDevPopInput_Col_Text {
            get {
                return ResourceManager.GetString("StandDevPopInput_Col_Text", resourceCulture);
            }
        }
        
        public static string StandDevPopInput_Col_Title {
            get {
                return ResourceManager.GetString("StandDevPopInput_Col_Title", resourceCulture);
            }
        }
        
        public static string StandDevS_Text {
            get {
                return ResourceManager.GetString("StandDevS_Text", resourceCulture);
            }
        }
        
        public static string StandDevS_Title {
            get {
                return ResourceManager.GetString("StandDevS_Title", resourceCulture);
            }
        }
        
        public static string StandDevSInput_Col_Text {
            get {
                return ResourceManager.GetString("StandDevSInput_Col_Text", resourceCulture);
            }
        }
        
        public static string StandDevSInput_Col_Title {
            get {
                return ResourceManager.GetString("StandDevSInput_Col_Title", resourceCulture);
            }
        }
        
        public static string Sum_Text {
            get {
                return ResourceManager.GetString("Sum_Text", resourceCulture);
            }
        }
        
        public static string Sum_Title {
            get {
                return ResourceManager.GetString("Sum_Title", resourceCulture);
            }
        }
        
        public static string SumInput_Col_Text {
            get {
                return ResourceManager.GetString("SumInput_Col_Text", resourceCulture);
            }
        }
        
        public static string SumInput_Col_Title {
            get {
                return ResourceManager.GetString("SumInput_Col_Title", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Column_Text {
            get {
                return ResourceManager.GetString("TrimFromPattern_Column_Text", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Column_Title {
            get {
                return ResourceManager.GetString("TrimFromPattern_Column_Title", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Pattern_Text {
            get {
                return ResourceManager.GetString("TrimFromPattern_Pattern_Text", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Pattern_Title {
            get {
                return ResourceManager.GetString("TrimFromPattern_Pattern_Title", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Text {
            get {
                return ResourceManager.GetString("TrimFromPattern_Text", resourceCulture);
            }
        }
        
        public static string TrimFromPattern_Title {
            get {
                return ResourceManager.GetString("TrimFromPattern_Title", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Column_Text {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Column_Text", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Column_Title {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Column_Title", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Pattern_Text {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Pattern_Text", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Pattern_Title {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Pattern_Title", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Text {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Text", resourceCulture);
            }
        }
        
        public static string TrimToFromPattern_Title {
            get {
                return ResourceManager.GetString("TrimToFromPattern_Title", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Column_Text {
            get {
                return ResourceManager.GetString("TrimToPattern_Column_Text", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Column_Title {
            get {
                return ResourceManager.GetString("TrimToPattern_Column_Title", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Pattern_Text {
            get {
                return ResourceManager.GetString("TrimToPattern_Pattern_Text", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Pattern_Title {
            get {
                return ResourceManager.GetString("TrimToPattern_Pattern_Title", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Text {
            get {
                return ResourceManager.GetString("TrimToPattern_Text", resourceCulture);
            }
        }
        
        public static string TrimToPattern_Title {
            get {
                return ResourceManager.GetString("TrimToPattern_Title", resourceCulture);
            }
        }
        
        public static string TrimWhitespace_InputColumn_Text {
            get {
                return ResourceManager.GetString("TrimWhitespace_InputColumn_Text", resourceCulture);
            }
        }
        
        public static string TrimWhitespace_InputColumn_Title {
            get {
                return ResourceManager.GetString("TrimWhitespace_InputColumn_Title", resourceCulture);
            }
        }
        
        public static string TrimWhitespace_Text {
            get {
                return ResourceManager.GetString("TrimWhitespace_Text", resourceCulture);
            }
        }
        
        public static string TrimWhitespace_Title {
            get {
                return ResourceManager.GetString("TrimWhitespace_Title", resourceCulture);
            }
        }
        
        public static string VariancePop_Text {
            get {
                return ResourceManager.GetString("VariancePop_Text", resourceCulture);
            }
        }
        
        public static string VariancePop_Title {
            get {
                return ResourceManager.GetString("VariancePop_Title", resourceCulture);
            }
        }
        
        public static string VariancePopInput_Col_Text {
            get {
                return ResourceManager.GetString("VariancePopInput_Col_Text", resourceCulture);
            }
        }
        
        public static string VariancePopInput_Col_Title {
            get {
                return ResourceManager.GetString("VariancePopInput_Col_Title", resourceCulture);
            }
        }
        
        public static string VarianceS_Text {
            get {
                return ResourceManager.GetString("VarianceS_Text", resourceCulture);
            }
        }
        
        public static string VarianceS_Title {
            get {
                return ResourceManager.GetString("VarianceS_Title", resourceCulture);
            }
        }
        
        public static string VarianceSInput_Col_Text {
            get {
                return ResourceManager.GetString("VarianceSInput_Col_Text", resourceCulture);
            }
        }
        
        public static string VarianceSInput_Col_Title {
            get {
                return ResourceManager.GetString("VarianceSInput_Col_Title", resourceCulture);
            }
        }
    }
}
