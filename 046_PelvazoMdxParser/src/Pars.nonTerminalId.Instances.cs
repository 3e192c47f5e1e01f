/*
 * Defines a fixed catalogue of preconstructed Pars.nonTerminalId objects, one per static readonly
 * field. Each object is created once by passing its constructor an integer. The integers run from
 * 0 to 177 in declaration order, with no gaps or repeats, which gives 178 instances. The field
 * names read like rule names of an MDX statement grammar. Because the fields are static readonly,
 * each one is assigned during type initialization and can't be reassigned later, so code elsewhere
 * in the assembly gets the same object every time it reads a given field. This part only creates
 * the objects; it never reads their integers back.
 */
namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class nonTerminalId
        {
            /// <summary>
            /// Takes 0, the lowest value. Every later field's argument equals the number of fields
            /// declared above it, so Statement, with two fields before it, gets 2. Static field
            /// initializers within this part run top to bottom. Across the parts of a partial
            /// class, however, the language leaves their relative order undefined, so a static
            /// initializer in another part shouldn't assume these fields are already set.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM__startstart = new Pars.nonTerminalId(0);
            /// <summary>
            /// Gets 1. Each new expression here yields its own object, so this field and the one
            /// above are never the same reference, whatever equality the class defines. Because the
            /// fields are internal, only code in this assembly can reach them.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_start = new Pars.nonTerminalId(1);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Statement = new Pars.nonTerminalId(2);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ScriptingStatement = new Pars.nonTerminalId(3);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_FreezeStatement = new Pars.nonTerminalId(4);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ScopeStatement = new Pars.nonTerminalId(5);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SubcubeExpression = new Pars.nonTerminalId(6);
            /// <summary>
            /// AuxiliarySubcubeList takes 7 and AuxiliarySubcube takes 8. Across the table, a name
            /// ending in List usually sits directly before its element name, one number lower, as
            /// with AlterClauseList 12 and AlterClause 13. Some lists break this pattern:
            /// CellCalculationList at 30 is followed by WithCellCalculation, not by a matching
            /// element.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AuxiliarySubcubeList = new Pars.nonTerminalId(7);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AuxiliarySubcube = new Pars.nonTerminalId(8);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_LimitedSet = new Pars.nonTerminalId(9);
            /// <summary>
            /// DataDefinitionStatement takes 10, and DataManipulationStatement further down takes
            /// 94. The entries between them therefore span 11 through 93, which is 83 values.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DataDefinitionStatement = new Pars.nonTerminalId(10);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AlterCubeStatement = new Pars.nonTerminalId(11);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AlterClauseList = new Pars.nonTerminalId(12);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AlterClause = new Pars.nonTerminalId(13);
            /// <summary>
            /// CreateDimensionMemberClause 14 opens a run of paired list and element entries:
            /// CreateDimensionPropertyList 15 and CreateDimensionProperty 16, then
            /// UpdateDimensionPropertyList 20 and UpdateDimensionProperty 21, then
            /// CellCalculationPropertyList 23 and CellCalculationProperty 24.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateDimensionMemberClause = new Pars.nonTerminalId(14);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateDimensionPropertyList = new Pars.nonTerminalId(15);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateDimensionProperty = new Pars.nonTerminalId(16);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_RemoveDimensionMemberClause = new Pars.nonTerminalId(17);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MoveDimensionMemberClause = new Pars.nonTerminalId(18);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateClause = new Pars.nonTerminalId(19);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateDimensionPropertyList = new Pars.nonTerminalId(20);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateDimensionProperty = new Pars.nonTerminalId(21);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellCalculationClause = new Pars.nonTerminalId(22);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellCalculationPropertyList = new Pars.nonTerminalId(23);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellCalculationProperty = new Pars.nonTerminalId(24);
            /// <summary>
            /// CreateActionStatement takes 25 and ActionBody takes 26. CreateActionOptionList 27
            /// and CreateActionOption 28 continue the list-then-element pairing.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateActionStatement = new Pars.nonTerminalId(25);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ActionBody = new Pars.nonTerminalId(26);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateActionOptionList = new Pars.nonTerminalId(27);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateActionOption = new Pars.nonTerminalId(28);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateCellCalculation = new Pars.nonTerminalId(29);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellCalculationList = new Pars.nonTerminalId(30);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WithCellCalculation = new Pars.nonTerminalId(31);
            /// <summary>
            /// The CreateGlobalCube run spans 32 to 50, which is 19 values. The CreateSessionCube
            /// run at 60 to 80 repeats its names from ParamList onward, with Session in place of
            /// Global, and each repeated name is exactly 30 higher. For example,
            /// GlobalCubeParamList is 33 and SessionCubeParamList is 63; GlobalCubeMemberDef is 50
            /// and SessionCubeMemberDef is 80.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateGlobalCube = new Pars.nonTerminalId(32);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeParamList = new Pars.nonTerminalId(33);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeParam = new Pars.nonTerminalId(34);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeMeasure = new Pars.nonTerminalId(35);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeDimsDefinition = new Pars.nonTerminalId(36);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeSourceDimDefinition = new Pars.nonTerminalId(37);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeDimFromClause = new Pars.nonTerminalId(38);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeDimContentDef = new Pars.nonTerminalId(39);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeLevelList = new Pars.nonTerminalId(40);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeLevelDef = new Pars.nonTerminalId(41);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeLevelContentDef = new Pars.nonTerminalId(42);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubePropertyList = new Pars.nonTerminalId(43);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubePropertyDef = new Pars.nonTerminalId(44);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeGroupingList = new Pars.nonTerminalId(45);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeGroupingEntity = new Pars.nonTerminalId(46);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeGrpMixedList = new Pars.nonTerminalId(47);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeGrpMixedElement = new Pars.nonTerminalId(48);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeMemberList = new Pars.nonTerminalId(49);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GlobalCubeMemberDef = new Pars.nonTerminalId(50);
            /// <summary>
            /// DefaultMember takes 51, just after the Global run ends at 50. CreateMember follows
            /// at 52 and CreateKPI at 57.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DefaultMember = new Pars.nonTerminalId(51);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateMember = new Pars.nonTerminalId(52);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateMemberAttributeList = new Pars.nonTerminalId(53);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateMemberPropertiesList = new Pars.nonTerminalId(54);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MemberProperty = new Pars.nonTerminalId(55);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Property = new Pars.nonTerminalId(56);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateKPI = new Pars.nonTerminalId(57);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_KpiPropertyList = new Pars.nonTerminalId(58);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_KpiProperty = new Pars.nonTerminalId(59);
            /// <summary>
            /// Gets 60. Unlike the Global run, the Session run inserts SessionCubeNameList 61 and
            /// SessionCubeName 62 before its parameter list. That is why it has 21 entries rather
            /// than 19, and why the fixed offset is 28 for the opening entries (60 against 32) but
            /// 30 from ParamList on.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateSessionCube = new Pars.nonTerminalId(60);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeNameList = new Pars.nonTerminalId(61);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeName = new Pars.nonTerminalId(62);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeParamList = new Pars.nonTerminalId(63);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeParam = new Pars.nonTerminalId(64);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeMeasure = new Pars.nonTerminalId(65);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeDimsDefinition = new Pars.nonTerminalId(66);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeSourceDimDefinition = new Pars.nonTerminalId(67);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeDimFromClause = new Pars.nonTerminalId(68);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeDimContentDef = new Pars.nonTerminalId(69);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeLevelList = new Pars.nonTerminalId(70);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeLevelDef = new Pars.nonTerminalId(71);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeLevelContentDef = new Pars.nonTerminalId(72);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubePropertyList = new Pars.nonTerminalId(73);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubePropertyDef = new Pars.nonTerminalId(74);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeGroupingList = new Pars.nonTerminalId(75);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeGroupingEntity = new Pars.nonTerminalId(76);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeGrpMixedList = new Pars.nonTerminalId(77);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeGrpMixedElement = new Pars.nonTerminalId(78);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeMemberList = new Pars.nonTerminalId(79);
            /// <summary>
            /// Last entry of the Session run, at 80. The offset-30 pairing between the two cube
            /// runs is kept only by the literals written here. Renaming, reordering or inserting
            /// entries in either run changes it.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SessionCubeMemberDef = new Pars.nonTerminalId(80);
            /// <summary>
            /// CreateSetStatement takes 81 and CreateSubcubeStatement takes 83. The Drop entries
            /// that follow fill 84 to 91, including DropCubeMemberList 88 paired with
            /// DropCubeMember 89.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateSetStatement = new Pars.nonTerminalId(81);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateSetProperties = new Pars.nonTerminalId(82);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateSubcubeStatement = new Pars.nonTerminalId(83);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropActionStatement = new Pars.nonTerminalId(84);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropCellCalculationStatement = new Pars.nonTerminalId(85);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropKpiStatement = new Pars.nonTerminalId(86);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropMemberStatement = new Pars.nonTerminalId(87);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropCubeMemberList = new Pars.nonTerminalId(88);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropCubeMember = new Pars.nonTerminalId(89);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropSetStatement = new Pars.nonTerminalId(90);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DropSubcubeStatement = new Pars.nonTerminalId(91);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_RefreshCubeStatement = new Pars.nonTerminalId(92);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateMemberStatement = new Pars.nonTerminalId(93);
            /// <summary>
            /// DataManipulationStatement takes 94. CallStatement, ClearCalculationsStatement and
            /// DrillThroughStatement follow at 95, 96 and 97. SetOfAttributesAndMeasuresList 98 and
            /// SetOfAttributesAndMeasures 99 keep the list-then-element pattern.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DataManipulationStatement = new Pars.nonTerminalId(94);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CallStatement = new Pars.nonTerminalId(95);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ClearCalculationsStatement = new Pars.nonTerminalId(96);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DrillThroughStatement = new Pars.nonTerminalId(97);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SetOfAttributesAndMeasuresList = new Pars.nonTerminalId(98);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SetOfAttributesAndMeasures = new Pars.nonTerminalId(99);
            /// <summary>
            /// UpdateCubeStatement takes 100. Its clause list, clause and attribute-definition
            /// entries follow at 101, 102 and 103.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateCubeStatement = new Pars.nonTerminalId(100);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateCubeClauseList = new Pars.nonTerminalId(101);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateCubeClause = new Pars.nonTerminalId(102);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_UpdateCubeClauseAttributeDef = new Pars.nonTerminalId(103);
            /// <summary>
            /// SelectStatement gets 104. The entries for its With, Select and From parts follow at
            /// 105, 106 and 107. The axis, slicer and property-list clause entries fill 112 to 123.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectStatement = new Pars.nonTerminalId(104);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WithExpression = new Pars.nonTerminalId(105);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectExpression = new Pars.nonTerminalId(106);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_FromExpression = new Pars.nonTerminalId(107);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectWithClauseList = new Pars.nonTerminalId(108);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectWithClause = new Pars.nonTerminalId(109);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateCellCalculationBodyClause = new Pars.nonTerminalId(110);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CreateSetBodyClause = new Pars.nonTerminalId(111);
            /// <summary>
            /// SelectQueryAxisClauseList takes 112, but NonEmptyClause sits between it and
            /// SelectQueryAxisClause. The element therefore gets 114, two above its list rather
            /// than one.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectQueryAxisClauseList = new Pars.nonTerminalId(112);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_NonEmptyClause = new Pars.nonTerminalId(113);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectQueryAxisClause = new Pars.nonTerminalId(114);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AxisSelection = new Pars.nonTerminalId(115);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectSubcubeClause = new Pars.nonTerminalId(116);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectSlicerAxisClause = new Pars.nonTerminalId(117);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectCellPropertyListClause = new Pars.nonTerminalId(118);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SelectDimensionPropertyListClause = new Pars.nonTerminalId(119);
            /// <summary>
            /// CellPropertyList 120 pairs with CellPropertyListItem 121, and DimensionPropertyList
            /// 122 pairs with DimensionPropertyListItem 123. The matching select clauses for these
            /// lists took 118 and 119 just before.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellPropertyList = new Pars.nonTerminalId(120);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CellPropertyListItem = new Pars.nonTerminalId(121);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DimensionPropertyList = new Pars.nonTerminalId(122);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DimensionPropertyListItem = new Pars.nonTerminalId(123);
            /// <summary>
            /// BaseString, String, QuotedExpression, StringSeries and StringPrimitive take 124 to
            /// 128 in that order. Number follows at 129.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_BaseString = new Pars.nonTerminalId(124);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_String = new Pars.nonTerminalId(125);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_QuotedExpression = new Pars.nonTerminalId(126);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringSeries = new Pars.nonTerminalId(127);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringPrimitive = new Pars.nonTerminalId(128);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Number = new Pars.nonTerminalId(129);
            /// <summary>
            /// AssignmentExpression takes 130, ExpressionList 131, ExpressionNoAs 132 and
            /// Expression 133. Set and Tuple follow at 134 and 135.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AssignmentExpression = new Pars.nonTerminalId(130);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ExpressionList = new Pars.nonTerminalId(131);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ExpressionNoAs = new Pars.nonTerminalId(132);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Expression = new Pars.nonTerminalId(133);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Set = new Pars.nonTerminalId(134);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Tuple = new Pars.nonTerminalId(135);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CurrentCubeStringExpression = new Pars.nonTerminalId(136);
            /// <summary>
            /// PreFunction takes 137, MemberFunction 138, Member 139 and MemberList 140. MemberList
            /// is followed by StringExpression rather than a member element.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_PreFunction = new Pars.nonTerminalId(137);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MemberFunction = new Pars.nonTerminalId(138);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Member = new Pars.nonTerminalId(139);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MemberList = new Pars.nonTerminalId(140);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringExpression = new Pars.nonTerminalId(141);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringStatementList = new Pars.nonTerminalId(142);
            /// <summary>
            /// StringStatementList1 is a separate entry at 143 from StringStatementList at 142. The
            /// trailing digit is part of the name, and the two fields hold distinct objects.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringStatementList1 = new Pars.nonTerminalId(143);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringStatement = new Pars.nonTerminalId(144);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_KeyList = new Pars.nonTerminalId(145);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_KeyItem = new Pars.nonTerminalId(146);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_StringExpressionList = new Pars.nonTerminalId(147);
            /// <summary>
            /// IfStatement takes 148 and CaseStatement 149. AssignmentExpressionNew at 150 is a
            /// different entry from AssignmentExpression at 130.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_IfStatement = new Pars.nonTerminalId(148);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CaseStatement = new Pars.nonTerminalId(149);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AssignmentExpressionNew = new Pars.nonTerminalId(150);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_BooleanExpression = new Pars.nonTerminalId(151);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Operation = new Pars.nonTerminalId(152);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ScalarExpression = new Pars.nonTerminalId(153);
            /// <summary>
            /// The When entries are ordered statement, statement, list, list: WhenBoolStmt 154,
            /// WhenExprStmt 155, WhenBoolList 156, WhenExprList 157. Here a list does not sit
            /// directly before its element.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WhenBoolStmt = new Pars.nonTerminalId(154);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WhenExprStmt = new Pars.nonTerminalId(155);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WhenBoolList = new Pars.nonTerminalId(156);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_WhenExprList = new Pars.nonTerminalId(157);
            /// <summary>
            /// CubeExpression takes 158. The name entries that follow, CubeName through
            /// DimensionName, cover 159 to 172, with location entries interleaved at 163 to 165.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CubeExpression = new Pars.nonTerminalId(158);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CubeName = new Pars.nonTerminalId(159);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ActionName = new Pars.nonTerminalId(160);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CalculationName = new Pars.nonTerminalId(161);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ParentName = new Pars.nonTerminalId(162);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_CubeLocation = new Pars.nonTerminalId(163);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_LocationPrimitive = new Pars.nonTerminalId(164);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_LocationSeries = new Pars.nonTerminalId(165);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_SourceCubeName = new Pars.nonTerminalId(166);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MeasureName = new Pars.nonTerminalId(167);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ColumnName = new Pars.nonTerminalId(168);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_MemberName = new Pars.nonTerminalId(169);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_LevelName = new Pars.nonTerminalId(170);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_GroupLevelName = new Pars.nonTerminalId(171);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_DimensionName = new Pars.nonTerminalId(172);
            /// <summary>
            /// NonReservedStrings takes 173, the last value before the function entries.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_NonReservedStrings = new Pars.nonTerminalId(173);
            /// <summary>
            /// FunctionParamaters takes 174 and Function 175. AxisFunctionList follows at 176.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_FunctionParamaters = new Pars.nonTerminalId(174);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_Function = new Pars.nonTerminalId(175);
            internal static readonly Pars.nonTerminalId _unique_NONTERM_AxisFunctionList = new Pars.nonTerminalId(176);
            /// <summary>
            /// ActionFunctionStmt takes 177, the highest value, so the table holds 178 instances. A
            /// new entry appended after it that continues the contiguous run would take 178.
            /// Inserting an entry earlier would mean raising every later literal by one to keep the
            /// run free of gaps and repeats.
            /// </summary>
            internal static readonly Pars.nonTerminalId _unique_NONTERM_ActionFunctionStmt = new Pars.nonTerminalId(177);
        }
    }
}
