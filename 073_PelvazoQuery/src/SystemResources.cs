// The ids of the system expression templates (the templates every query is built from: Count, Constant, Slicer,
// NullMember, ...). No stored system template in the tree defines them, so each id is chosen here: derived from its
// name (a name-based Guid over the MD5 of "Pelvazo.Query.SystemResources." + name), the same on every run.
// Only the names the code reads are listed.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Pelvazo.Query
{
    /// <summary>
    /// Every Guid below is a static readonly field, so the type initializer computes them all in
    /// text order on first use of the class. Because they are not constants, they cannot appear in
    /// switch case labels, attribute arguments or default parameter values, so callers compare them
    /// with == as IsAxisFilter does. If Id throws during that initialization, the runtime reports a
    /// TypeInitializationException, and every later access to the class fails the same way for the
    /// rest of the process.
    /// </summary>
    public static class SystemResources
    {
        /// <summary>
        /// Each id depends only on the string nameof yields, so renaming a field changes its Guid,
        /// and ids stored under the old name stop matching. The order of the fields does not
        /// matter, because Id keeps no state between calls. Distinct field names always give
        /// distinct hash input strings.
        /// </summary>
        public static readonly Guid ACos = Id(nameof(ACos));
        public static readonly Guid ASin = Id(nameof(ASin));
        public static readonly Guid ATan = Id(nameof(ATan));
        public static readonly Guid ATan2 = Id(nameof(ATan2));
        public static readonly Guid AbsoluteValue = Id(nameof(AbsoluteValue));
        public static readonly Guid Accumulate = Id(nameof(Accumulate));
        public static readonly Guid Add = Id(nameof(Add));
        public static readonly Guid Aggregate = Id(nameof(Aggregate));
        public static readonly Guid And = Id(nameof(And));
        public static readonly Guid Ascendants = Id(nameof(Ascendants));
        public static readonly Guid AxisHead = Id(nameof(AxisHead));
        /// <summary>
        /// AxisNullFilter and AxisZeroFilter are the only two ids IsAxisFilter accepts; a new axis
        /// filter id has to be added to that comparison as well.
        /// </summary>
        public static readonly Guid AxisNullFilter = Id(nameof(AxisNullFilter));
        public static readonly Guid AxisOrder = Id(nameof(AxisOrder));
        public static readonly Guid AxisSubset = Id(nameof(AxisSubset));
        /// <summary>
        /// Shares no input with AxisNullFilter beyond the common prefix, so the two filter ids are
        /// unrelated values.
        /// </summary>
        public static readonly Guid AxisZeroFilter = Id(nameof(AxisZeroFilter));
        public static readonly Guid BasicCalculation = Id(nameof(BasicCalculation));
        public static readonly Guid BetweenFormatting = Id(nameof(BetweenFormatting));
        public static readonly Guid Boundaries = Id(nameof(Boundaries));
        public static readonly Guid CalculationSetMemberAndDescendants = Id(nameof(CalculationSetMemberAndDescendants));
        public static readonly Guid Ceiling = Id(nameof(Ceiling));
        public static readonly Guid Children = Id(nameof(Children));
        public static readonly Guid CloseBracket = Id(nameof(CloseBracket));
        public static readonly Guid ConditionalFormatting = Id(nameof(ConditionalFormatting));
        /// <summary>
        /// Constant and ConstantPin hash different strings, so their ids are not related even
        /// though one name starts with the other.
        /// </summary>
        public static readonly Guid Constant = Id(nameof(Constant));
        public static readonly Guid ConstantPin = Id(nameof(ConstantPin));
        public static readonly Guid Contains = Id(nameof(Contains));
        public static readonly Guid ContainsMember = Id(nameof(ContainsMember));
        public static readonly Guid ContextPeriod = Id(nameof(ContextPeriod));
        public static readonly Guid Cos = Id(nameof(Cos));
        public static readonly Guid Count = Id(nameof(Count));
        public static readonly Guid CurrencyFormatting = Id(nameof(CurrencyFormatting));
        public static readonly Guid CurrentDate = Id(nameof(CurrentDate));
        public static readonly Guid CurrentMember = Id(nameof(CurrentMember));
        public static readonly Guid CurrentMembers = Id(nameof(CurrentMembers));
        public static readonly Guid CurrentMembersCalculated = Id(nameof(CurrentMembersCalculated));
        public static readonly Guid CurrentMonth = Id(nameof(CurrentMonth));
        public static readonly Guid CurrentQuarter = Id(nameof(CurrentQuarter));
        public static readonly Guid CurrentUserMember = Id(nameof(CurrentUserMember));
        public static readonly Guid CurrentWeek = Id(nameof(CurrentWeek));
        public static readonly Guid CurrentYear = Id(nameof(CurrentYear));
        public static readonly Guid CustomFormula = Id(nameof(CustomFormula));
        public static readonly Guid CustomHeatMap = Id(nameof(CustomHeatMap));
        public static readonly Guid CustomSet = Id(nameof(CustomSet));
        public static readonly Guid DefaultRollup = Id(nameof(DefaultRollup));
        public static readonly Guid DefaultTrend = Id(nameof(DefaultTrend));
        public static readonly Guid DegreesToRadians = Id(nameof(DegreesToRadians));
        public static readonly Guid Descendants = Id(nameof(Descendants));
        public static readonly Guid DescendantsToDistance = Id(nameof(DescendantsToDistance));
        public static readonly Guid Distinct = Id(nameof(Distinct));
        public static readonly Guid Divide = Id(nameof(Divide));
        public static readonly Guid DrillDown = Id(nameof(DrillDown));
        public static readonly Guid DrillDownLevel = Id(nameof(DrillDownLevel));
        public static readonly Guid DrillDownMember = Id(nameof(DrillDownMember));
        public static readonly Guid DrillDownOnMembers = Id(nameof(DrillDownOnMembers));
        public static readonly Guid DrillDownRestriction = Id(nameof(DrillDownRestriction));
        public static readonly Guid DrillUp = Id(nameof(DrillUp));
        public static readonly Guid DrillthroughAxisOrder = Id(nameof(DrillthroughAxisOrder));
        public static readonly Guid Else = Id(nameof(Else));
        public static readonly Guid ElseIf = Id(nameof(ElseIf));
        public static readonly Guid EmptyFilter = Id(nameof(EmptyFilter));
        public static readonly Guid EmptyMeasure = Id(nameof(EmptyMeasure));
        public static readonly Guid EmptySet = Id(nameof(EmptySet));
        public static readonly Guid EndIf = Id(nameof(EndIf));
        public static readonly Guid Equal = Id(nameof(Equal));
        public static readonly Guid EqualToFormatting = Id(nameof(EqualToFormatting));
        public static readonly Guid Except = Id(nameof(Except));
        public static readonly Guid ExceptAscendants = Id(nameof(ExceptAscendants));
        public static readonly Guid ExceptUnknown = Id(nameof(ExceptUnknown));
        public static readonly Guid ExceptUnknownChildren = Id(nameof(ExceptUnknownChildren));
        public static readonly Guid Exists = Id(nameof(Exists));
        public static readonly Guid Exponent = Id(nameof(Exponent));
        public static readonly Guid Extract = Id(nameof(Extract));
        public static readonly Guid First = Id(nameof(First));
        public static readonly Guid FirstUnconditional = Id(nameof(FirstUnconditional));
        public static readonly Guid FlipSign = Id(nameof(FlipSign));
        public static readonly Guid Floor = Id(nameof(Floor));
        public static readonly Guid FormatMaximum = Id(nameof(FormatMaximum));
        public static readonly Guid FormatMinimum = Id(nameof(FormatMinimum));
        public static readonly Guid FormulaConversion = Id(nameof(FormulaConversion));
        /// <summary>
        /// The hash input is the name exactly as written here, so changing its spelling would
        /// produce a different Guid.
        /// </summary>
        public static readonly Guid GemoetricMean = Id(nameof(GemoetricMean));
        public static readonly Guid GreaterThan = Id(nameof(GreaterThan));
        public static readonly Guid GreaterThanEquals = Id(nameof(GreaterThanEquals));
        public static readonly Guid GreaterThanFormatting = Id(nameof(GreaterThanFormatting));
        public static readonly Guid Head = Id(nameof(Head));
        /// <summary>
        /// The HeaderFormatting_RowsColumns constant is a field key inside this template, a plain
        /// string, and is not passed through Id.
        /// </summary>
        public static readonly Guid HeaderFormatting = Id(nameof(HeaderFormatting));
        public static readonly Guid HeatMap = Id(nameof(HeatMap));
        public static readonly Guid Hierarchize = Id(nameof(Hierarchize));
        public static readonly Guid HierarchizeAxis = Id(nameof(HierarchizeAxis));
        public static readonly Guid Html = Id(nameof(Html));
        public static readonly Guid If = Id(nameof(If));
        public static readonly Guid InsertFunction = Id(nameof(InsertFunction));
        public static readonly Guid Intersect = Id(nameof(Intersect));
        public static readonly Guid IsUser = Id(nameof(IsUser));
        public static readonly Guid ItemNumber = Id(nameof(ItemNumber));
        public static readonly Guid JoinValues = Id(nameof(JoinValues));
        public static readonly Guid Lag = Id(nameof(Lag));
        public static readonly Guid LagSet = Id(nameof(LagSet));
        public static readonly Guid Last = Id(nameof(Last));
        public static readonly Guid LastCompletePeriod = Id(nameof(LastCompletePeriod));
        public static readonly Guid LastOrNull = Id(nameof(LastOrNull));
        public static readonly Guid LessThan = Id(nameof(LessThan));
        public static readonly Guid LessThanEquals = Id(nameof(LessThanEquals));
        public static readonly Guid LessThanFormatting = Id(nameof(LessThanFormatting));
        public static readonly Guid LevelByIndex = Id(nameof(LevelByIndex));
        public static readonly Guid LinkMember = Id(nameof(LinkMember));
        public static readonly Guid Ln = Id(nameof(Ln));
        public static readonly Guid Log10 = Id(nameof(Log10));
        public static readonly Guid MappingCalculation = Id(nameof(MappingCalculation));
        public static readonly Guid MemberAndChildren = Id(nameof(MemberAndChildren));
        public static readonly Guid MemberMapping = Id(nameof(MemberMapping));
        public static readonly Guid MinimumAndMaximum = Id(nameof(MinimumAndMaximum));
        public static readonly Guid MonthToDateTotal = Id(nameof(MonthToDateTotal));
        public static readonly Guid Multiply = Id(nameof(Multiply));
        public static readonly Guid NamesToSet = Id(nameof(NamesToSet));
        public static readonly Guid NestedFormula = Id(nameof(NestedFormula));
        public static readonly Guid Next = Id(nameof(Next));
        public static readonly Guid NonEmpty = Id(nameof(NonEmpty));
        public static readonly Guid Not = Id(nameof(Not));
        public static readonly Guid NotEqual = Id(nameof(NotEqual));
        /// <summary>
        /// Null and NullMember hash different strings and so get different ids, even though one
        /// name is a prefix of the other.
        /// </summary>
        public static readonly Guid Null = Id(nameof(Null));
        public static readonly Guid NullMember = Id(nameof(NullMember));
        public static readonly Guid NumberInputTemplateField = Id(nameof(NumberInputTemplateField));
        public static readonly Guid OpenBracket = Id(nameof(OpenBracket));
        public static readonly Guid Or = Id(nameof(Or));
        public static readonly Guid OverrideCellValue = Id(nameof(OverrideCellValue));
        public static readonly Guid ParallelMember = Id(nameof(ParallelMember));
        public static readonly Guid ParallelSet = Id(nameof(ParallelSet));
        public static readonly Guid PercentOfPrevious = Id(nameof(PercentOfPrevious));
        public static readonly Guid PercentOfValueBoundaries = Id(nameof(PercentOfValueBoundaries));
        public static readonly Guid PeriodToDateMembers = Id(nameof(PeriodToDateMembers));
        public static readonly Guid PeriodsBetween = Id(nameof(PeriodsBetween));
        public static readonly Guid PeriodsTo = Id(nameof(PeriodsTo));
        public static readonly Guid Pin = Id(nameof(Pin));
        public static readonly Guid PinTimeMembers = Id(nameof(PinTimeMembers));
        public static readonly Guid Power = Id(nameof(Power));
        public static readonly Guid Previous = Id(nameof(Previous));
        public static readonly Guid QuarterToDateTotal = Id(nameof(QuarterToDateTotal));
        public static readonly Guid RadiansToDegrees = Id(nameof(RadiansToDegrees));
        public static readonly Guid Rank = Id(nameof(Rank));
        public static readonly Guid ReferenceMember = Id(nameof(ReferenceMember));
        public static readonly Guid ReferenceSet = Id(nameof(ReferenceSet));
        public static readonly Guid ReverseSet = Id(nameof(ReverseSet));
        public static readonly Guid Round = Id(nameof(Round));
        public static readonly Guid Sin = Id(nameof(Sin));
        public static readonly Guid Slicer = Id(nameof(Slicer));
        /// <summary>
        /// SlicerSelectionV1 and SlicerSelectionV2 differ only in their final character, yet that
        /// is enough to give them completely different ids.
        /// </summary>
        public static readonly Guid SlicerSelectionV1 = Id(nameof(SlicerSelectionV1));
        public static readonly Guid SlicerSelectionV2 = Id(nameof(SlicerSelectionV2));
        public static readonly Guid SparkLine = Id(nameof(SparkLine));
        public static readonly Guid StartsWith = Id(nameof(StartsWith));
        public static readonly Guid StaticSet = Id(nameof(StaticSet));
        public static readonly Guid Status = Id(nameof(Status));
        public static readonly Guid SubCubeFilter = Id(nameof(SubCubeFilter));
        public static readonly Guid SubSet = Id(nameof(SubSet));
        public static readonly Guid Subtract = Id(nameof(Subtract));
        public static readonly Guid Sum = Id(nameof(Sum));
        public static readonly Guid SummaryAverage = Id(nameof(SummaryAverage));
        public static readonly Guid SummaryAxisCount = Id(nameof(SummaryAxisCount));
        public static readonly Guid SummaryMaximum = Id(nameof(SummaryMaximum));
        public static readonly Guid SummaryMinimum = Id(nameof(SummaryMinimum));
        public static readonly Guid SummaryTotal = Id(nameof(SummaryTotal));
        public static readonly Guid SystemTotalConversion = Id(nameof(SystemTotalConversion));
        public static readonly Guid Tail = Id(nameof(Tail));
        public static readonly Guid Tan = Id(nameof(Tan));
        public static readonly Guid Text = Id(nameof(Text));
        public static readonly Guid Then = Id(nameof(Then));
        public static readonly Guid TimeContextMember = Id(nameof(TimeContextMember));
        public static readonly Guid TimeContextSetFilter = Id(nameof(TimeContextSetFilter));
        public static readonly Guid TotalToDateTotal = Id(nameof(TotalToDateTotal));
        /// <summary>
        /// A long name costs nothing extra in the result: whatever the input length, MD5 always
        /// yields 16 bytes.
        /// </summary>
        public static readonly Guid TotalToDateTotalNoAggregationOptimization = Id(nameof(TotalToDateTotalNoAggregationOptimization));
        public static readonly Guid Truncate = Id(nameof(Truncate));
        public static readonly Guid Union = Id(nameof(Union));
        public static readonly Guid Variance = Id(nameof(Variance));
        public static readonly Guid WeekToDateTotal = Id(nameof(WeekToDateTotal));
        public static readonly Guid Xor = Id(nameof(Xor));
        /// <summary>
        /// Last field in the list; a new id can go anywhere among these fields, since no value
        /// depends on its position.
        /// </summary>
        public static readonly Guid YearToDateTotal = Id(nameof(YearToDateTotal));

        /// <summary>Key of the HeaderFormatting template's field naming the axis (rows or columns) it applies to.</summary>
        public const string HeaderFormatting_RowsColumns = "RowsColumns";

        /// <summary>The templates that filter an axis (as the analysis view adds them to a set list).</summary>
        public static bool IsAxisFilter(Guid id) => id == AxisNullFilter || id == AxisZeroFilter;

        /// <summary>
        /// Turns a name into a fixed id: the literal prefix plus the name is UTF-8 encoded, hashed
        /// with MD5, and the 16 hash bytes are handed unchanged to the Guid byte-array constructor.
        /// The prefix is a literal string, not the runtime namespace, so moving the class to
        /// another namespace leaves every id unchanged, but editing the prefix changes all of them.
        /// A null name would only hash the prefix, but every caller passes nameof, which is never
        /// null.
        /// </summary>
        private static Guid Id(string name)
        {
            // A new MD5 instance is made and disposed on every call. No hasher is shared between
            // fields, and the one-time type initializer is the only caller.
            using (var md5 = MD5.Create())
            {
                // Worked example: for Add the input is "Pelvazo.Query.SystemResources.Add", 30
                // prefix characters plus 3, which is 33 ASCII characters and so 33 UTF-8 bytes.
                // MD5 always returns 16 bytes, the exact length the Guid(byte[]) constructor
                // requires, so it cannot throw here on length. In the Guid's text form, the first
                // four bytes and the next two pairs of bytes appear reversed relative to the hash,
                // and the last eight appear in hash order.
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("Pelvazo.Query.SystemResources." + name)));
            }
        }
    }
}
