/*
 * Connects the MDX grammar's LR tables and its list of semantic actions to the FsLexYacc runtime,
 * and offers start as the single parse entry point. Each table property returns an array owned by
 * ParsStartup, and the static constructor forces ParsStartup to initialise before any of those
 * arrays is read. start calls tables(), which bundles those arrays with a newly built reductions
 * array into a Tables<token>, then runs Interpret from state 0 over the caller's lexer and buffer.
 * During a parse, the action table chooses between shift and reduce. A reduce runs the action at
 * that production's index in the reductions array, and the goto table then picks the next state.
 */
namespace Pelvazo.Mdx.Parser{
public static partial class Pars{
/// <summary>
/// Returns the shared ParsStartup array itself, not a copy. Any caller that writes into it changes
/// the tables for every later parse.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_gotos {
// The CompilationMapping attribute with SourceConstructFlags.Value marks this property for F#
// reflection as a module-level value. F# code therefore reads _fsyacc_gotos as a plain value
// rather than calling a getter. The same attribute sits on each array property in this class
// except _fsyacc_action_rows.
get {
// After a reduce by production p, the runtime pops reductionSymbolCounts[p] states. It then reads
// the goto row numbered productionToNonTerminalTable[p], keyed by the state now on top of the
// stack, and pushes the state it finds there. A wrong entry sends the parse into an unrelated
// state rather than failing on the spot.
return ParsStartup.Gotos;
}
}
/// <summary>
/// Row offsets into the goto array above. Both must come from the same generation run as the action
/// tables.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_sparseGotoTableRowOffsets {
// Entry n gives where the row for nonterminal n begins in _fsyacc_gotos. In FsLexYacc this offset
// counts key/value pairs, not single elements. The pair at the offset is a header holding the
// row's entry count and its default value, and the sorted pairs after it are binary-searched. For
// example, an offset of 3 puts the header at elements 6 and 7 and the first real pair at elements
// 8 and 9.
get {
// This table is indexed by nonterminal, not by parser state, so it has one row per nonterminal.
// The action row offsets, by contrast, have one row per state, so the two arrays need not have the
// same length.
return ParsStartup.SparseGotoTableRowOffsets;
}
}
/// <summary>
/// State-to-production lists, used when reporting which rules were in progress at a parse error.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_stateToProdIdxsTableElements {
// The lists hold production indices, numbered the same way as the reductions array. If the
// productions are renumbered without regenerating this array, error context names the wrong
// grammar rules for a state.
get {
// Filling this array happens during ParsStartup's initialisation, which the static constructor of
// this class forces. The getter itself does no work beyond returning the reference.
return ParsStartup.StateToProdIdxsTableElements;
}
}
/// <summary>
/// Gives, for each parser state, where that state's production list starts in
/// _fsyacc_stateToProdIdxsTableElements. Because it is indexed by state, it needs one entry for
/// every state that appears as an action-table row.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_stateToProdIdxsTableRowOffsets {
get {
// An offset past the end of the elements array, or one taken from tables built for a different
// grammar, would make error reporting read unrelated production indices.
return ParsStartup.StateToProdIdxsTableRowOffsets;
}
}
/// <summary>
/// Number of states in the action table. It has to match the row count encoded in the action row
/// offsets. It is hard-coded here rather than read from ParsStartup, so regenerating the tables
/// means updating it too.
/// </summary>
internal static int _fsyacc_action_rows {
// DebuggerNonUserCode makes the debugger treat this getter as non-user code, so stepping through
// parser setup passes over it.
[global::System.Diagnostics.DebuggerNonUserCode]
get {
// The count comes from ParsStartup, the same holder as the action arrays. It is therefore only
// meaningful once ParsStartup has initialised, and it changes together with those arrays when they
// are regenerated.
return ParsStartup.ActionRows;
}
}
/// <summary>
/// Each element packs one action into 16 bits. In FsLexYacc the top two bits give the kind (shift,
/// reduce, error or accept), and the low 14 bits give the target state for a shift or the
/// production index for a reduce. For example, 0x4005 means reduce by production 5, which runs
/// element 5 of _fsyacc_reductions and pops reductionSymbolCounts[5] states.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_actionTableElements {
get {
// Rows in this array are read with the same header-and-sorted-pairs layout described for the goto
// table. Here each key is a terminal tag and each value is an encoded action.
return ParsStartup.ActionTableElements;
}
}
/// <summary>
/// Row offsets index into the action table elements. The two arrays are only valid as a pair
/// produced by the same generation run.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_actionTableRowOffsets {
// Entry s is the pair offset of state s's row in _fsyacc_actionTableElements. During a parse the
// runtime looks up the lookahead token's tag in that row. If the tag is not found, the row's
// default action is used, so a default that is an error action is what turns an unexpected token
// into a parse error.
get {
// Terminal tags used as keys here range from 0 up to one less than the terminal count given to the
// Tables constructor. Any tag outside that range never matches a pair and always falls through to
// the row default.
return ParsStartup.ActionTableRowOffsets;
}
}
/// <summary>
/// For each production, the number of stack symbols popped on a reduce. Its indexing must match the
/// reductions array order.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_reductionSymbolCounts {
// A production with three symbols on its right side has count 3. On reduce, the runtime pops three
// states and three semantic values, and the matching reduction reads those values through its
// IParseState argument. An empty production has count 0, pops nothing, and pushes its result on
// top of the current state.
get {
// This array, _fsyacc_productionToNonTerminalTable and _fsyacc_reductions are all indexed by
// production. Their lengths must agree, and here that means 751 entries each.
return ParsStartup.ReductionSymbolCounts;
}
}
/// <summary>
/// Maps each production index to the nonterminal it reduces to. The parser uses it to pick the goto
/// row after a reduce.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_productionToNonTerminalTable {
// The value stored for production p is used directly as the row number into
// _fsyacc_sparseGotoTableRowOffsets. Every value must therefore be less than that array's length,
// or the lookup after a reduce indexes out of range.
get {
// Several productions share a value whenever they reduce to the same nonterminal. For example,
// every alternative of one list rule maps to that list rule's single goto row.
return ParsStartup.ProductionToNonTerminalTable;
}
}
/// <summary>
/// Per-state actions the parser takes without reading a lookahead token. They are indexed by state,
/// like the action rows.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_immediateActions {
// In FsLexYacc an entry of 0xFFFF means the state has no immediate action, so the runtime consults
// the lookahead token. Any other value is encoded like an action-table element, typically a reduce
// that the runtime performs without first asking the lexer for a token.
get {
// The array needs one entry for every parser state. A missing entry for a state reached during a
// parse makes the runtime index past the end of the array.
return ParsStartup.ImmediateActions;
}
}
/// <summary>
/// Builds the semantic actions, one per grammar production. The array position is the production
/// index the tables use, so Reduction0 to Reduction750 (751 entries) must stay in this exact order
/// and count. Inserting, dropping or reordering an entry makes a reduce step run the action of a
/// different rule and push a value of the wrong shape.
/// </summary>
internal static global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>[] _fsyacc_reductions() {
// A new array is made on each call, but every element is the shared singleton Instance of its
// reduction class.
return new global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>[]{
AcceptStatementReduction.Instance, StatementReduction1.Instance, StatementReduction2.Instance, StatementReduction3.Instance, StatementReduction4.Instance, StatementReduction5.Instance, StatementReduction6.Instance, MemberListReduction.Instance, StatementReduction7.Instance, StatementReduction8.Instance,
FreezeReduction.Instance, ScopeReduction.Instance, ScopeWithTwoStatementsReduction.Instance, ListReduction.Instance, SingleItemListReduction.Instance, AppendToListReduction.Instance, StatementReduction9.Instance, StatementReduction10.Instance, StringReduction.Instance, DataDefinitionReduction1.Instance,
DataDefinitionReduction2.Instance, DataDefinitionReduction3.Instance, DataDefinitionReduction4.Instance, DataDefinitionReduction5.Instance, DataDefinitionReduction6.Instance, DataDefinitionReduction7.Instance, DataDefinitionStatementReduction8.Instance, DataDefinitionStatementReduction9.Instance, DataDefinitionStatementReduction10.Instance, DataDefinitionStatementReduction11.Instance,
DataDefinitionStatementReduction12.Instance, DataDefinitionStatementReduction13.Instance, DataDefinitionStatementReduction14.Instance, DataDefinitionStatementReduction15.Instance, DataDefinitionStatementReduction16.Instance, DataDefinitionStatementReduction17.Instance, AlterCubeStatementReduction1.Instance, AlterCubeStatementReduction2.Instance, AlterClauseListReduction1.Instance, AlterClauseListReduction2.Instance,
AlterClauseReduction1.Instance, AlterClauseReduction2.Instance, AlterClauseReduction3.Instance, AlterClauseReduction4.Instance, AlterClauseReduction5.Instance, CreateDimensionMemberClauseReduction1.Instance, CreateDimensionMemberClauseReduction2.Instance, CreateDimensionPropertyListReduction1.Instance, CreateDimensionPropertyListReduction2.Instance, CreateDimensionPropertyReduction1.Instance,
RemoveDimensionMemberClauseReduction1.Instance, RemoveDimensionMemberClauseReduction2.Instance, RemoveDimensionMemberClauseReduction3.Instance, RemoveDimensionMemberClauseReduction4.Instance, RemoveDimensionMemberClauseReduction5.Instance, RemoveDimensionMemberClauseReduction6.Instance, RemoveDimensionMemberClauseReduction7.Instance, RemoveDimensionMemberClauseReduction8.Instance, RemoveDimensionMemberClauseReduction9.Instance, RemoveDimensionMemberClauseReduction10.Instance,
MoveDimensionMemberClauseReduction1.Instance, MoveDimensionWhereAction.Instance, MoveDimensionEqualsAction.Instance, MoveDimensionEqualsWhereAction.Instance, CustomRollupUpdateAction.Instance, DimensionUpdateAction.Instance, DimensionMemberUpdateAction.Instance, DimensionMemberUpdateWithPropertiesAction.Instance, UpdatePropertyListStartAction.Instance, UpdatePropertyListAppendAction.Instance,
UpdatePropertyAction.Instance, CellCalculationUpdateAction.Instance, CellCalculationUpdateWithPropertiesAction.Instance, CellCalculationPropertyListStartAction.Instance, CellCalculationPropertyListAppendAction.Instance, CellCalculationPropertyAction.Instance, ActionPropertyAction.Instance, ActionBodyPropertyAction.Instance, CreateDefaultAction.Instance, CreateNamedAction.Instance,
ActionBodyCubeAction.Instance, ActionBodyCubeWithPropertiesAction.Instance, ActionBodyMembersAction.Instance, ActionBodyMembersWithPropertiesAction.Instance, ActionBodyMemberSetAction.Instance, ActionBodyMemberSetWithPropertiesAction.Instance, ActionBodyCellsAction.Instance, ActionBodyCellsWithPropertiesAction.Instance, ActionBodySetAction.Instance, ActionBodySetWithPropertiesAction.Instance,
CreateActionOptionListReduction1.Instance, CreateActionOptionListReduction2.Instance, CreateActionOptionReduction1.Instance, CreateActionOptionReduction2.Instance, CreateActionOptionReduction3.Instance, CreateCellCalculationReduction1.Instance, CreateCellCalculationReduction2.Instance, CreateCellCalculationReduction3.Instance, CreateCellCalculationReduction4.Instance, CellCalculationListReduction1.Instance,
CellCalculationListReduction2.Instance, WithCellCalculationReduction1.Instance, WithCellCalculationReduction2.Instance, CreateGlobalCubeReduction1.Instance, GlobalCubeParamListReduction1.Instance, GlobalCubeParamListReduction2.Instance, GlobalCubeParamReduction1.Instance, GlobalCubeParamReduction2.Instance, GlobalCubeMeasureReduction1.Instance, GlobalCubeMeasureReduction2.Instance,
GlobalCubeMeasureReduction3.Instance, GlobalCubeMeasureReduction4.Instance, GlobalCubeDimsDefinitionReduction1.Instance, GlobalCubeSourceDimDefinitionReduction1.Instance, GlobalCubeSourceDimDefinitionReduction2.Instance, GlobalCubeSourceDimDefinitionReduction3.Instance, GlobalCubeSourceDimDefinitionReduction4.Instance, GlobalCubeSourceDimDefinitionReduction5.Instance, GlobalCubeSourceDimDefinitionReduction6.Instance, GlobalCubeSourceDimDefinitionReduction7.Instance,
GlobalCubeSourceDimDefinitionReduction8.Instance, new GlobalCubeSourceDimDefinitionReduction9(), new GlobalCubeSourceDimDefinitionReduction10(), new GlobalCubeSourceDimDefinitionReduction11(), new GlobalCubeSourceDimDefinitionReduction12(), new GlobalCubeSourceDimDefinitionReduction13(), new GlobalCubeSourceDimDefinitionReduction14(), new GlobalCubeSourceDimDefinitionReduction15(), new GlobalCubeSourceDimDefinitionReduction16(), new GlobalCubeSourceDimDefinitionReduction17(),
new GlobalCubeSourceDimDefinitionReduction18(), new GlobalCubeSourceDimDefinitionReduction19(), new GlobalCubeSourceDimDefinitionReduction20(), new GlobalCubeSourceDimDefinitionReduction21(), new GlobalCubeSourceDimDefinitionReduction22(), new GlobalCubeSourceDimDefinitionReduction23(), new GlobalCubeSourceDimDefinitionReduction24(), new GlobalCubeSourceDimDefinitionReduction25(), new GlobalCubeSourceDimDefinitionReduction26(), new GlobalCubeSourceDimDefinitionReduction27(),
new GlobalCubeSourceDimDefinitionReduction28(), new GlobalCubeSourceDimDefinitionReduction29(), new GlobalCubeSourceDimDefinitionReduction30(), new GlobalCubeSourceDimDefinitionReduction31(), new GlobalCubeSourceDimDefinitionReduction32(), new GlobalCubeDimFromClauseReduction1(), new GlobalCubeDimFromClauseReduction2(), GlobalCubeDimContentDefReduction1.Instance, GlobalCubeDimContentDefReduction2.Instance, GlobalCubeDimContentDefReduction3.Instance,
GlobalCubeDimContentDefReduction4.Instance, GlobalCubeDimContentDefReduction5.Instance, GlobalCubeDimContentDefReduction6.Instance, GlobalCubeDimContentDefReduction7.Instance, GlobalCubeDimContentDefReduction8.Instance, GlobalCubeLevelListReduction1.Instance, GlobalCubeLevelListReduction2.Instance, GlobalCubeLevelDefReduction1.Instance, GlobalCubeLevelDefReduction2.Instance, GlobalCubeLevelDefReduction3.Instance,
GlobalCubeLevelDefReduction4.Instance, GlobalCubeLevelDefReduction5.Instance, GlobalCubeLevelDefReduction6.Instance, GlobalCubeLevelDefReduction7.Instance, GlobalCubeLevelDefReduction8.Instance, GlobalCubeLevelContentDefReduction1.Instance, GlobalCubeLevelContentDefReduction2.Instance, GlobalCubePropertyListReduction1.Instance, GlobalCubePropertyListReduction2.Instance, GlobalCubePropertyDefReduction1.Instance,
GlobalCubeGroupingListReduction1.Instance, GlobalCubeGroupingListReduction2.Instance, GlobalCubeGroupingEntityReduction1.Instance, GlobalCubeGrpMixedListReduction1.Instance, GlobalCubeGrpMixedListReduction2.Instance, GlobalCubeGrpMixedElementReduction1.Instance, GlobalCubeGrpMixedElementReduction2.Instance, GlobalCubeMemberListReduction1.Instance, GlobalCubeMemberListReduction2.Instance, GlobalCubeMemberDefReduction1.Instance,
DefaultMemberReduction1.Instance, CreateMemberReduction1.Instance, CreateMemberReduction2.Instance, CreateMemberReduction3.Instance, CreateMemberReduction4.Instance, CreateMemberReduction5.Instance, CreateMemberReduction6.Instance, CreateMemberReduction7.Instance, CreateMemberReduction8.Instance, CreateMemberAttributeListReduction1.Instance,
CreateMemberAttributeListReduction2.Instance, CreateMemberAttributeListReduction3.Instance, CreateMemberAttributeListReduction4.Instance, CreateMemberAttributeListReduction5.Instance, CreateMemberAttributeListReduction6.Instance, CreateMemberAttributeListReduction7.Instance, CreateMemberPropertiesListReduction1.Instance, CreateMemberPropertiesListReduction2.Instance, MemberPropertyReduction1.Instance, MemberPropertyReduction2.Instance,
PropertyReduction1.Instance, PropertyReduction2.Instance, CreateKPIReduction1.Instance, CreateKPIReduction2.Instance, CreateKPIReduction3.Instance, CreateKPIReduction4.Instance, KpiPropertyListReduction1.Instance, KpiPropertyListReduction2.Instance, KpiPropertyReduction1.Instance, CreateSessionCubeReduction1.Instance,
SessionCubeNameListReduction1.Instance, SessionCubeNameListReduction2.Instance, SessionCubeNameReduction1.Instance, SessionCubeParamListReduction1.Instance, SessionCubeParamListReduction2.Instance, SessionCubeParamReduction1.Instance, SessionCubeParamReduction2.Instance, SessionCubeMeasureReduction1.Instance, SessionCubeMeasureReduction2.Instance, SessionCubeMeasureReduction3.Instance,
SessionCubeMeasureReduction4.Instance, SessionCubeDimsDefinitionReduction1.Instance, SessionCubeSourceDimDefinitionReduction1.Instance, SessionCubeSourceDimDefinitionReduction2.Instance, SessionCubeSourceDimDefinitionReduction3.Instance, SessionCubeSourceDimDefinitionReduction4.Instance, SessionCubeSourceDimDefinitionReduction5.Instance, SessionCubeSourceDimDefinitionReduction6.Instance, SessionCubeSourceDimDefinitionReduction7.Instance, SessionCubeSourceDimDefinitionReduction8.Instance,
SessionCubeSourceDimDefinitionReduction9.Instance, SessionCubeSourceDimDefinitionReduction10.Instance, SessionCubeSourceDimDefinitionReduction11.Instance, SessionCubeSourceDimDefinitionReduction12.Instance, SessionCubeSourceDimDefinitionReduction13.Instance, SessionCubeSourceDimDefinitionReduction14.Instance, SessionCubeSourceDimDefinitionReduction15.Instance, SessionCubeSourceDimDefinitionReduction16.Instance, SessionCubeSourceDimDefinitionReduction17.Instance, SessionCubeSourceDimDefinitionReduction18.Instance,
SessionCubeSourceDimDefinitionReduction19.Instance, SessionCubeSourceDimDefinitionReduction20.Instance, SessionCubeSourceDimDefinitionReduction21.Instance, SessionCubeSourceDimDefinitionReduction22.Instance, SessionCubeSourceDimDefinitionReduction23.Instance, SessionCubeSourceDimDefinitionReduction24.Instance, SessionCubeSourceDimDefinitionReduction25.Instance, SessionCubeSourceDimDefinitionReduction26.Instance, SessionCubeSourceDimDefinitionReduction27.Instance, SessionCubeSourceDimDefinitionReduction28.Instance,
SessionCubeSourceDimDefinitionReduction29.Instance, SessionCubeSourceDimDefinitionReduction30.Instance, SessionCubeSourceDimDefinitionReduction31.Instance, SessionCubeSourceDimDefinitionReduction32.Instance, SessionCubeDimFromClauseReduction1.Instance, SessionCubeDimContentDefReduction1.Instance, SessionCubeDimContentDefReduction2.Instance, SessionCubeDimContentDefReduction3.Instance, SessionCubeDimContentDefReduction4.Instance, SessionCubeDimContentDefReduction5.Instance,
SessionCubeDimContentDefReduction6.Instance, SessionCubeDimContentDefReduction7.Instance, SessionCubeDimContentDefReduction8.Instance, SessionCubeLevelListReduction1.Instance, SessionCubeLevelListReduction2.Instance, SessionCubeLevelDefReduction1.Instance, SessionCubeLevelDefReduction2.Instance, SessionCubeLevelDefReduction3.Instance, SessionCubeLevelDefReduction4.Instance, SessionCubeLevelDefReduction5.Instance,
SessionCubeLevelDefReduction6.Instance, SessionCubeLevelDefReduction7.Instance, SessionCubeLevelDefReduction8.Instance, SessionCubeLevelContentDefReduction1.Instance, SessionCubeLevelContentDefReduction2.Instance, SessionCubePropertyListReduction1.Instance, SessionCubePropertyListReduction2.Instance, SessionCubePropertyDefReduction1.Instance, SessionCubeGroupingListReduction1.Instance, SessionCubeGroupingListReduction2.Instance,
SessionCubeGroupingEntityReduction1.Instance, SessionCubeGrpMixedListReduction1.Instance, SessionCubeGrpMixedListReduction2.Instance, SessionCubeGrpMixedElementReduction1.Instance, SessionCubeMemberListReduction1.Instance, SessionCubeMemberListReduction2.Instance, SessionCubeMemberDefReduction1.Instance, CreateSetStatementReduction1.Instance, CreateSetStatementReduction2.Instance, CreateSetStatementReduction3.Instance,
CreateSetReduction.Instance, StatementListReduction.Instance, BracketsListReduction.Instance, OptionalUriReduction.Instance, KeywordsListReduction.Instance, CreateSubcubeReduction.Instance, DropActionReduction.Instance, DropActionReduction1.Instance, DropCellCalculationReduction.Instance, DropCellCalculationReduction1.Instance,
DropScopedCellCalculationReduction.Instance, DropScopedCellCalculationReduction1.Instance, DropKpiReduction.Instance, DropKpiReduction1.Instance, DropMemberReduction.Instance, SingleStatementListReduction.Instance, AppendStatementReduction.Instance, CubeMemberReduction.Instance, CubeMemberReduction1.Instance, DropSetReduction.Instance,
DropSubcubeReduction.Instance, RefreshCubeReduction.Instance, UpdateMemberReduction.Instance, UpdateMemberWithStatementsReduction.Instance, DataManipulationReduction.Instance, DataManipulationReduction1.Instance, DataManipulationReduction2.Instance, DataManipulationReduction3.Instance, DataManipulationReduction4.Instance, CallReduction.Instance,
CallWithArgumentsReduction.Instance, CallWithResultReduction.Instance, CallWithArgumentsAndResultReduction.Instance, ClearCalculationsReduction.Instance, ClearCalculationsFilteredReduction.Instance, DrillthroughReduction.Instance, DrillthroughMaxRowsReduction.Instance, new DrillThroughStatementReduction3(), new DrillThroughStatementReduction4(), new SetOfAttributesAndMeasuresListReduction1(),
new SetOfAttributesAndMeasuresListReduction2(), new SetOfAttributesAndMeasuresReduction1(), new SetOfAttributesAndMeasuresReduction2(), new SetOfAttributesAndMeasuresReduction3(), new SetOfAttributesAndMeasuresReduction4(), new UpdateCubeStatementReduction1(), new UpdateCubeStatementReduction2(), new UpdateCubeClauseListReduction1(), new UpdateCubeClauseListReduction2(), new UpdateCubeClauseReduction1(),
new UpdateCubeClauseReduction2(), new UpdateCubeClauseAttributeDefReduction1(), new UpdateCubeClauseAttributeDefReduction2(), new UpdateCubeClauseAttributeDefReduction3(), new UpdateCubeClauseAttributeDefReduction4(), new UpdateCubeClauseAttributeDefReduction5(), new UpdateCubeClauseAttributeDefReduction6(), new UpdateCubeClauseAttributeDefReduction7(), new SelectStatementReduction1(), new SelectStatementReduction2(),
new WithExpressionReduction1(), new SelectExpressionReduction1(), new SelectExpressionReduction2(), new FromExpressionReduction1(), new FromExpressionReduction2(), new FromExpressionReduction3(), new FromExpressionReduction4(), new SelectWithClauseListReduction1(), new SelectWithClauseListReduction2(), new SelectWithClauseReduction1(),
new SelectWithClauseReduction2(), WithMemberPropertiesRule.Instance, WithCalculatedMemberRule.Instance, WithCalculatedMemberPropertiesRule.Instance, WithSetRule.Instance, CellCalculationRule.Instance, CellCalculationPropertiesRule.Instance, SecondItemRule.Instance, SingleStatementListRule.Instance, AppendStatementListRule.Instance,
NonEmptyClauseRule.Instance, OnAxisRule.Instance, OnAxisFunctionRule.Instance, OnAxisNumberRule.Instance, OnPropertiesRule.Instance, OnPropertiesAxisFunctionRule.Instance, OnPropertiesAxisNumberRule.Instance, ColumnsAxisRule.Instance, RowsAxisRule.Instance, PagesAxisRule.Instance,
SectionsAxisRule.Instance, ChaptersAxisRule.Instance, FirstItemRule.Instance, SelectFromSubcubeRule.Instance, SecondItemAltRule.Instance, PropertyListRule.Instance, CellPropertyListRule.Instance, PropertyListAltRule.Instance, DimensionPropertyListRule.Instance, SinglePropertyListRule.Instance,
AppendPropertyListRule.Instance, CellPropertyItemRule.Instance, CellPropertyItemAltRule.Instance, SingleAttributeListRule.Instance, AppendAttributeListRule.Instance, AttributeElementRule.Instance, DimensionPropertyListItemReduction2.Instance, BaseStringReduction1.Instance, BaseStringReduction2.Instance, StringReduction1.Instance,
StringReduction2.Instance, StringReduction3.Instance, StringReduction4.Instance, QuotedExpressionReduction1.Instance, QuotedExpressionReduction2.Instance, QuotedExpressionReduction3.Instance, QuotedExpressionReduction4.Instance, QuotedExpressionReduction5.Instance, StringSeriesReduction1.Instance, StringSeriesReduction2.Instance,
StringPrimitiveReduction1.Instance, StringPrimitiveReduction2.Instance, StringPrimitiveReduction3.Instance, StringPrimitiveReduction4.Instance, StringPrimitiveReduction5.Instance, StringPrimitiveReduction6.Instance, NumberReduction1.Instance, AssignmentExpressionReduction1.Instance, ExpressionListReduction1.Instance, ExpressionListReduction2.Instance,
ExpressionNoAsReduction1.Instance, ExpressionNoAsReduction2.Instance, ExpressionNoAsReduction3.Instance, ExpressionNoAsReduction4.Instance, ExpressionNoAsReduction5.Instance, ExpressionNoAsReduction6.Instance, ExpressionNoAsReduction7.Instance, ExpressionNoAsReduction8.Instance, ExpressionNoAsReduction9.Instance, ExpressionReduction1.Instance,
ExpressionReduction2.Instance, SetReduction1.Instance, SetReduction2.Instance, SetReduction3.Instance, TupleReduction1.Instance, TupleReduction2.Instance, CurrentCubeStringExpressionReduction1.Instance, PreFunctionReduction1.Instance, PreFunctionReduction2.Instance, MemberFunctionReduction1.Instance,
MemberFunctionReduction2.Instance, MemberFunctionReduction3.Instance, MemberFunctionReduction4.Instance, MemberFunctionReduction5.Instance, MemberFunctionReduction6.Instance, MemberFunctionReduction7.Instance, MemberFunctionReduction8.Instance, MemberFunctionReduction9.Instance, MemberFunctionReduction10.Instance, MemberFunctionReduction11.Instance,
MemberFunctionReduction12.Instance, MemberFunctionReduction13.Instance, MemberFunctionReduction14.Instance, MemberFunctionReduction15.Instance, MemberFunctionReduction16.Instance, MemberFunctionReduction17.Instance, MemberFunctionReduction18.Instance, MemberFunctionReduction19.Instance, MemberFunctionReduction20.Instance, MemberFunctionReduction21.Instance,
MemberFunctionReduction22.Instance, MemberFunctionReduction23.Instance, MemberFunctionReduction24.Instance, MemberFunctionReduction25.Instance, MemberFunctionReduction26.Instance, MemberFunctionReduction27.Instance, MemberFunctionReduction28.Instance, MemberFunctionReduction29.Instance, MemberFunctionReduction30.Instance, MemberFunctionReduction31.Instance,
MemberFunctionReduction32.Instance, MemberFunctionReduction33.Instance, MemberFunctionReduction34.Instance, MemberFunctionReduction35.Instance, belravel.dsf, MemberReduction1.Instance, MemberListReduction1.Instance, MemberListReduction2.Instance, StringExpressionReduction1.Instance, StringExpressionReduction2.Instance,
StringStatementListReduction1.Instance, ReduceMemberFunctionList.Instance, ReduceSingleList.Instance, ReduceSingleListAlt.Instance, ReduceAppendAfterSeparator.Instance, ReduceAppendAfterSeparatorAlt.Instance, ReducePassThrough.Instance, ReduceKeyList.Instance, ReduceSingleKey.Instance, ReduceAppendAdjacent.Instance,
ReduceKey.Instance, ReduceSingleWhen.Instance, ReduceAppendWhen.Instance, ReduceIf.Instance, ReduceCaseSearch.Instance, ReduceCaseSimple.Instance, ReduceEquals.Instance, ReduceNotEquals.Instance, ReduceGreaterOrEqual.Instance, ReduceIdentity.Instance,
ReduceLessOrEqual.Instance, ReduceGreater.Instance, ReduceLess.Instance, ReduceOr.Instance, ReduceXor.Instance, ReduceAnd.Instance, ReduceNot.Instance, ReduceIs.Instance, ReduceUnaryNot.Instance, ReduceRange.Instance,
ReducePlus.Instance, ReduceMinus.Instance, ReduceNegativeNumber.Instance, ReduceTimes.Instance, ReduceDivide.Instance, Reduction515.Instance, Reduction516.Instance, Reduction517.Instance, Reduction518.Instance, Reduction519.Instance,
Reduction520.Instance, Reduction521.Instance, Reduction522.Instance, Reduction523.Instance, Reduction524.Instance, Reduction525.Instance, Reduction526.Instance, Reduction527.Instance, Reduction528.Instance, Reduction529.Instance,
Reduction530.Instance, Reduction531.Instance, Reduction532.Instance, Reduction533.Instance, Reduction534.Instance, Reduction535.Instance, Reduction536.Instance, Reduction537.Instance, Reduction538.Instance, Reduction539.Instance,
Reduction540.Instance, Reduction541.Instance, Reduction542.Instance, Reduction543.Instance, Reduction544.Instance, Reduction545.Instance, Reduction546.Instance, Reduction547.Instance, Reduction548.Instance, Reduction549.Instance,
Reduction550.Instance, Reduction551.Instance, Reduction552.Instance, Reduction553.Instance, Reduction554.Instance, Reduction555.Instance, Reduction556.Instance, Reduction557.Instance, Reduction558.Instance, Reduction559.Instance,
Reduction560.Instance, NonReservedStringsReduction18.Instance, NonReservedStringsReduction19.Instance, NonReservedStringsReduction20.Instance, NonReservedStringsReduction21.Instance, NonReservedStringsReduction22.Instance, NonReservedStringsReduction23.Instance, NonReservedStringsReduction24.Instance, NonReservedStringsReduction25.Instance, NonReservedStringsReduction26.Instance,
NonReservedStringsReduction27.Instance, NonReservedStringsReduction28.Instance, NonReservedStringsReduction29.Instance, NonReservedStringsReduction30.Instance, NonReservedStringsReduction31.Instance, NonReservedStringsReduction32.Instance, NonReservedStringsReduction33.Instance, NonReservedStringsReduction34.Instance, NonReservedStringsReduction35.Instance, NonReservedStringsReduction36.Instance,
NonReservedStringsReduction37.Instance, NonReservedStringsReduction38.Instance, NonReservedStringsReduction39.Instance, NonReservedStringsReduction40.Instance, NonReservedStringsReduction41.Instance, NonReservedStringsReduction42.Instance, NonReservedStringsReduction43.Instance, NonReservedStringsReduction44.Instance, NonReservedStringsReduction45.Instance, NonReservedStringsReduction46.Instance,
NonReservedStringsReduction47.Instance, NonReservedStringsReduction48.Instance, NonReservedStringsReduction49.Instance, NonReservedStringsReduction50.Instance, NonReservedStringsReduction51.Instance, FunctionParamatersReduction1.Instance, FunctionParamatersReduction2.Instance, FunctionParamatersReduction3.Instance, FunctionParamatersReduction4.Instance, FunctionParamatersReduction5.Instance,
FunctionReduction1.Instance, FunctionReduction2.Instance, FunctionReduction3.Instance, FunctionReduction4.Instance, FunctionReduction5.Instance, FunctionReduction6.Instance, FunctionReduction7._instance, BottomSumReduction._instance, CrossjoinReduction._instance, DescendantsReduction._instance,
DescendantsWithAttributeReduction._instance, DistinctReduction._instance, DrilldownLevelReduction._instance, DrilldownLevelBottomReduction._instance, DrilldownLevelTopReduction._instance, DrilldownMemberReduction._instance, DrilldownMemberWithAttributeReduction._instance, DrilldownMemberBottomReduction._instance, DrilldownMemberBottomWithAttributeReduction._instance, DrilldownMemberTopReduction._instance,
DrilldownMemberTopWithAttributeReduction._instance, DrillupLevelReduction._instance, DrillupMemberReduction._instance, ExceptReduction._instance, ExceptWithAttributeReduction._instance, ExistsReduction._instance, ExtractReduction._instance, FilterReduction._instance, GenerateReduction._instance, HeadReduction._instance,
HierarchizeReduction._instance, HierarchizeWithAttributeReduction._instance, IntersectReduction._instance, IntersectWithAttributeReduction._instance, LastPeriodsReduction._instance, MtdEmptyReduction._instance, MtdReduction._instance, MeasureGroupMeasuresReduction.Instance, NameToSetReduction.Instance, NonEmptyCrossjoinReduction.Instance,
OrderReduction.Instance, OrderWithAttributeReduction1.Instance, OrderWithAttributeReduction2.Instance, OrderWithAttributeReduction3.Instance, OrderWithAttributeReduction4.Instance, PeriodsToDateEmptyReduction.Instance, PeriodsToDateReduction.Instance, QtdEmptyReduction.Instance, QtdReduction.Instance, StripCalculatedMembersReduction.Instance,
StrToSetReduction.Instance, StrToSetWithAttributeReduction.Instance, SubsetReduction.Instance, TailReduction.Instance, ToggleDrillStateReduction.Instance, ToggleDrillStateWithAttributeReduction.Instance, TopCountReduction.Instance, TopPercentReduction.Instance, TopSumReduction.Instance, UnionReduction.Instance,
UnionWithAttributeReduction.Instance, UnorderReduction.Instance, VisualTotalsReduction.Instance, WtdEmptyReduction.Instance, WtdReduction.Instance, YtdEmptyReduction.Instance, YtdReduction.Instance, AggregateReduction.Instance, FunctionAvgReduction.Instance, FunctionCalculationCurrentPassReduction.Instance,
FunctionCalculationPassValueReduction.Instance, FunctionCalculationPassValueWithAttributeReduction.Instance, FunctionCalculationPassValueWithAttributeAltReduction.Instance, FunctionCalculationPassValueWithTwoAttributesReduction.Instance, FunctionCalculationPassValueWithTwoAttributesAltReduction.Instance, FunctionCoalesceEmptyReduction.Instance, FunctionCorrelationReduction.Instance, FunctionCountReduction.Instance, FunctionCountWithAttributeReduction.Instance, FunctionCountWithAttributeAltReduction.Instance,
FunctionCovarianceReduction.Instance, FunctionCovarianceNReduction.Instance, FunctionDistinctCountReduction.Instance, FunctionIIfReduction.Instance, FunctionLinRegInterceptReduction.Instance, FunctionLinRegPointReduction.Instance, FunctionLinRegR2Reduction.Instance, FunctionLinRegSlopeReduction.Instance, FunctionLinRegVarianceReduction.Instance, FunctionLookupCubeReduction.Instance,
FunctionMaxReduction.Instance, FunctionMedianReduction.Instance, FunctionMinReduction.Instance, FunctionPredictReduction.Instance, FunctionRankReduction.Instance, FunctionRollupChildrenReduction.Instance, FunctionStddevReduction.Instance, FunctionStddevPReduction.Instance, FunctionReduction99.Instance, FunctionReduction100.Instance,
FunctionReduction101.Instance, FunctionReduction102.Instance, FunctionReduction103.Instance, FunctionReduction104.Instance, FunctionReduction105.Instance, FunctionReduction106.Instance, FunctionReduction107.Instance, FunctionReduction108.Instance, FunctionReduction109.Instance, FunctionReduction110.Instance,
FunctionReduction111.Instance, FunctionReduction112.Instance, FunctionReduction113.Instance, FunctionReduction114.Instance, FunctionReduction115.Instance, FunctionReduction116.Instance, FunctionReduction117.Instance, FunctionReduction118.Instance, FunctionReduction119.Instance, FunctionReduction120.Instance,
FunctionReduction121.Instance, FunctionReduction122.Instance, FunctionReduction123.Instance, FunctionReduction124.Instance, FunctionReduction125.Instance, FunctionReduction126.Instance, FunctionReduction127.Instance, FunctionReduction128.Instance, FunctionReduction129.Instance, FunctionReduction130.Instance,
FunctionReduction131.Instance, FunctionReduction132.Instance, FunctionReduction133.Instance, FunctionReduction134.Instance, FunctionReduction135.Instance, FunctionReduction136.Instance, FunctionReduction137.Instance, FunctionReduction138.Instance, FunctionReduction139.Instance, FunctionReduction140.Instance,
FunctionReduction141.Instance, FunctionReduction142.Instance, FunctionReduction143.Instance, FunctionReduction144.Instance, FunctionReduction145.Instance, FunctionReduction146.Instance, FunctionReduction147.Instance, FunctionReduction148.Instance, AxisFunctionListReduction1.Instance, AxisFunctionListReduction2.Instance,
ActionFunctionStmtReduction1.Instance, CellPropertyItemAltRule.Instance, CellPropertyItemAltRule.Instance};
}
/// <summary>
/// Builds a fresh parser table set on every call, so each parse gets its own Tables instance and no
/// parser state is shared between calls. The arguments are positional and follow the FsLexYacc
/// Tables constructor order. 290 goes in the end-of-input token tag slot, 291 in the terminal-count
/// slot and 288 in the error-terminal tag slot. They must agree with the tags TagOfToken returns
/// and with the generated tables; changing one number alone leaves the action and goto lookups
/// inconsistent.
/// </summary>
internal static global::FSharp.Text.Parsing.Tables<token> tables() {
// Only the Tables wrapper and the reductions array are new on each call. Every table array is the
// same shared ParsStartup array, so the per-parse isolation covers the wrapper and the actions
// array but not the table contents. alw.Instance fills the slot the runtime uses to read a token's
// tag, alx.Instance the slot that extracts a token's semantic value, and aly.Instance the
// parse-error handler slot. As a worked example, with 291 terminals the valid tags run from 0 to
// 290. End-of-input is then the last tag, and the error terminal 288 lies inside that range.
return new global::FSharp.Text.Parsing.Tables<token>(_fsyacc_reductions(), 290, alw.Instance, alx.Instance, _fsyacc_actionTableElements, _fsyacc_actionTableRowOffsets, _fsyacc_reductionSymbolCounts, _fsyacc_immediateActions, _fsyacc_gotos, _fsyacc_sparseGotoTableRowOffsets, _fsyacc_stateToProdIdxsTableElements, _fsyacc_stateToProdIdxsTableRowOffsets, _fsyacc_productionToNonTerminalTable, aly.Instance, 291, 288);
}
/// <summary>
/// Marks the two parameters as separate curried arguments, so F# callers can partially apply start
/// to a lexer function.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
public static Ast.stmt start<cty>(global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Lexing.LexBuffer<cty>, token> lexer, global::FSharp.Text.Lexing.LexBuffer<cty> lexbuf) {
// Start state 0 is the only entry state used here. Interpret drives the LR automaton with the
// given lexer until the input is accepted or a parse error is raised. The result comes back as
// object and is cast to Ast.stmt, so if the accepting reduction ever produced another type, this
// cast would throw InvalidCastException instead of returning.
return (Ast.stmt)tables().Interpret<cty>(lexer, lexbuf, 0);
}
/// <summary>
/// Touching ParsStartup.Init forces ParsStartup's static initialisation to run before any table
/// property on this class is read. The table properties return ParsStartup arrays directly and do
/// not check that they are filled.
/// </summary>
static Pars() {
// Under C# rules, writing a static field of ParsStartup runs ParsStartup's static initialisation
// first. The value 0 that is stored is not read for any meaning in this class.
ParsStartup.Init = 0;
// The read keeps the field access from being treated as unused, so the type initialisation side
// effect is kept.
_ = ParsStartup.Init;
}
public partial class token : global::System.IEquatable<global::Pelvazo.Mdx.Parser.Pars.token>, global::System.IComparable<global::Pelvazo.Mdx.Parser.Pars.token>, global::System.IComparable, global::System.Collections.IStructuralEquatable, global::System.Collections.IStructuralComparable{
/// <summary>
/// This field is readonly, so a token's tag is fixed once the token is constructed.
/// DebuggerBrowsable Never keeps the field out of debugger variable windows.
/// </summary>
[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
internal readonly int _tag;
}
}
}
