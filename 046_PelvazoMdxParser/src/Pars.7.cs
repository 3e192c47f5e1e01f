namespace Pelvazo.Mdx.Parser{
public static partial class Pars{
/// <summary>
/// Returns the shared ParsStartup array itself, not a copy. Any caller that writes into it changes
/// the tables for every later parse.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_gotos {
get {
return ParsStartup.Gotos;
}
}
/// <summary>
/// Row offsets into the goto array above. Both must come from the same generation run as the action
/// tables.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_sparseGotoTableRowOffsets {
get {
return ParsStartup.SparseGotoTableRowOffsets;
}
}
/// <summary>
/// State-to-production lists, used when reporting which rules were in progress at a parse error.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_stateToProdIdxsTableElements {
get {
return ParsStartup.StateToProdIdxsTableElements;
}
}
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_stateToProdIdxsTableRowOffsets {
get {
return ParsStartup.StateToProdIdxsTableRowOffsets;
}
}
/// <summary>
/// Number of states in the action table. It has to match the row count encoded in the action row
/// offsets. It is hard-coded here rather than read from ParsStartup, so regenerating the tables
/// means updating it too.
/// </summary>
internal static int _fsyacc_action_rows {
[global::System.Diagnostics.DebuggerNonUserCode]
get {
return 1599;
}
}
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_actionTableElements {
get {
return ParsStartup.ActionTableElements;
}
}
/// <summary>
/// Row offsets index into the action table elements. The two arrays are only valid as a pair
/// produced by the same generation run.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_actionTableRowOffsets {
get {
return ParsStartup.ActionTableRowOffsets;
}
}
/// <summary>
/// For each production, the number of stack symbols popped on a reduce. Its indexing must match the
/// reductions array order.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_reductionSymbolCounts {
get {
return ParsStartup.ReductionSymbolCounts;
}
}
/// <summary>
/// Maps each production index to the nonterminal it reduces to. The parser uses it to pick the goto
/// row after a reduce.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_productionToNonTerminalTable {
get {
return ParsStartup.ProductionToNonTerminalTable;
}
}
/// <summary>
/// Per-state actions the parser takes without reading a lookahead token. They are indexed by state,
/// like the action rows.
/// </summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
internal static ushort[] _fsyacc_immediateActions {
get {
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
Reduction0.Instance, Reduction1.Instance, Reduction2.Instance, Reduction3.Instance, Reduction4.Instance, Reduction5.Instance, Reduction6.Instance, Reduction7.Instance, Reduction8.Instance, Reduction9.Instance,
Reduction10.Instance, Reduction11.Instance, Reduction12.Instance, Reduction13.Instance, Reduction14.Instance, Reduction15.Instance, Reduction16.Instance, Reduction17.Instance, Reduction18.Instance, Reduction19.Instance,
Reduction20.Instance, Reduction21.Instance, Reduction22.Instance, Reduction23.Instance, Reduction24.Instance, Reduction25.Instance, Reduction26.Instance, Reduction27.Instance, Reduction28.Instance, Reduction29.Instance,
Reduction30.Instance, Reduction31.Instance, Reduction32.Instance, Reduction33.Instance, Reduction34.Instance, Reduction35.Instance, Reduction36.Instance, Reduction37.Instance, Reduction38.Instance, Reduction39.Instance,
Reduction40.Instance, Reduction41.Instance, Reduction42.Instance, Reduction43.Instance, Reduction44.Instance, Reduction45.Instance, Reduction46.Instance, Reduction47.Instance, Reduction48.Instance, Reduction49.Instance,
Reduction50.Instance, Reduction51.Instance, Reduction52.Instance, Reduction53.Instance, Reduction54.Instance, Reduction55.Instance, Reduction56.Instance, Reduction57.Instance, Reduction58.Instance, Reduction59.Instance,
Reduction60.Instance, Reduction61.Instance, Reduction62.Instance, Reduction63.Instance, Reduction64.Instance, Reduction65.Instance, Reduction66.Instance, Reduction67.Instance, Reduction68.Instance, Reduction69.Instance,
Reduction70.Instance, Reduction71.Instance, Reduction72.Instance, Reduction73.Instance, Reduction74.Instance, Reduction75.Instance, Reduction76.Instance, Reduction77.Instance, Reduction78.Instance, Reduction79.Instance,
Reduction80.Instance, Reduction81.Instance, Reduction82.Instance, Reduction83.Instance, Reduction84.Instance, Reduction85.Instance, Reduction86.Instance, Reduction87.Instance, Reduction88.Instance, Reduction89.Instance,
Reduction90.Instance, Reduction91.Instance, Reduction92.Instance, Reduction93.Instance, Reduction94.Instance, Reduction95.Instance, Reduction96.Instance, Reduction97.Instance, Reduction98.Instance, Reduction99.Instance,
Reduction100.Instance, Reduction101.Instance, Reduction102.Instance, Reduction103.Instance, Reduction104.Instance, Reduction105.Instance, Reduction106.Instance, Reduction107.Instance, Reduction108.Instance, Reduction109.Instance,
Reduction110.Instance, Reduction111.Instance, Reduction112.Instance, Reduction113.Instance, Reduction114.Instance, Reduction115.Instance, Reduction116.Instance, Reduction117.Instance, Reduction118.Instance, Reduction119.Instance,
Reduction120.Instance, Reduction121.Instance, Reduction122.Instance, Reduction123.Instance, Reduction124.Instance, Reduction125.Instance, Reduction126.Instance, Reduction127.Instance, Reduction128.Instance, Reduction129.Instance,
Reduction130.Instance, Reduction131.Instance, Reduction132.Instance, Reduction133.Instance, Reduction134.Instance, Reduction135.Instance, Reduction136.Instance, Reduction137.Instance, Reduction138.Instance, Reduction139.Instance,
Reduction140.Instance, Reduction141.Instance, Reduction142.Instance, Reduction143.Instance, Reduction144.Instance, Reduction145.Instance, Reduction146.Instance, Reduction147.Instance, Reduction148.Instance, Reduction149.Instance,
Reduction150.Instance, Reduction151.Instance, Reduction152.Instance, Reduction153.Instance, Reduction154.Instance, Reduction155.Instance, Reduction156.Instance, Reduction157.Instance, Reduction158.Instance, Reduction159.Instance,
Reduction160.Instance, Reduction161.Instance, Reduction162.Instance, Reduction163.Instance, Reduction164.Instance, Reduction165.Instance, Reduction166.Instance, Reduction167.Instance, Reduction168.Instance, Reduction169.Instance,
Reduction170.Instance, Reduction171.Instance, Reduction172.Instance, Reduction173.Instance, Reduction174.Instance, Reduction175.Instance, Reduction176.Instance, Reduction177.Instance, Reduction178.Instance, Reduction179.Instance,
Reduction180.Instance, Reduction181.Instance, Reduction182.Instance, Reduction183.Instance, Reduction184.Instance, Reduction185.Instance, Reduction186.Instance, Reduction187.Instance, Reduction188.Instance, Reduction189.Instance,
Reduction190.Instance, Reduction191.Instance, Reduction192.Instance, Reduction193.Instance, Reduction194.Instance, Reduction195.Instance, Reduction196.Instance, Reduction197.Instance, Reduction198.Instance, Reduction199.Instance,
Reduction200.Instance, Reduction201.Instance, Reduction202.Instance, Reduction203.Instance, Reduction204.Instance, Reduction205.Instance, Reduction206.Instance, Reduction207.Instance, Reduction208.Instance, Reduction209.Instance,
Reduction210.Instance, Reduction211.Instance, Reduction212.Instance, Reduction213.Instance, Reduction214.Instance, Reduction215.Instance, Reduction216.Instance, Reduction217.Instance, Reduction218.Instance, Reduction219.Instance,
Reduction220.Instance, Reduction221.Instance, Reduction222.Instance, Reduction223.Instance, Reduction224.Instance, Reduction225.Instance, Reduction226.Instance, Reduction227.Instance, Reduction228.Instance, Reduction229.Instance,
Reduction230.Instance, Reduction231.Instance, Reduction232.Instance, Reduction233.Instance, Reduction234.Instance, Reduction235.Instance, Reduction236.Instance, Reduction237.Instance, Reduction238.Instance, Reduction239.Instance,
Reduction240.Instance, Reduction241.Instance, Reduction242.Instance, Reduction243.Instance, Reduction244.Instance, Reduction245.Instance, Reduction246.Instance, Reduction247.Instance, Reduction248.Instance, Reduction249.Instance,
Reduction250.Instance, Reduction251.Instance, Reduction252.Instance, Reduction253.Instance, Reduction254.Instance, Reduction255.Instance, Reduction256.Instance, Reduction257.Instance, Reduction258.Instance, Reduction259.Instance,
Reduction260.Instance, Reduction261.Instance, Reduction262.Instance, Reduction263.Instance, Reduction264.Instance, Reduction265.Instance, Reduction266.Instance, Reduction267.Instance, Reduction268.Instance, Reduction269.Instance,
Reduction270.Instance, Reduction271.Instance, Reduction272.Instance, Reduction273.Instance, Reduction274.Instance, Reduction275.Instance, Reduction276.Instance, Reduction277.Instance, Reduction278.Instance, Reduction279.Instance,
Reduction280.Instance, Reduction281.Instance, Reduction282.Instance, Reduction283.Instance, Reduction284.Instance, Reduction285.Instance, Reduction286.Instance, Reduction287.Instance, Reduction288.Instance, Reduction289.Instance,
Reduction290.Instance, Reduction291.Instance, Reduction292.Instance, Reduction293.Instance, Reduction294.Instance, Reduction295.Instance, Reduction296.Instance, Reduction297.Instance, Reduction298.Instance, Reduction299.Instance,
Reduction300.Instance, Reduction301.Instance, Reduction302.Instance, Reduction303.Instance, Reduction304.Instance, Reduction305.Instance, Reduction306.Instance, Reduction307.Instance, Reduction308.Instance, Reduction309.Instance,
Reduction310.Instance, Reduction311.Instance, Reduction312.Instance, Reduction313.Instance, Reduction314.Instance, Reduction315.Instance, Reduction316.Instance, Reduction317.Instance, Reduction318.Instance, Reduction319.Instance,
Reduction320.Instance, Reduction321.Instance, Reduction322.Instance, Reduction323.Instance, Reduction324.Instance, Reduction325.Instance, Reduction326.Instance, Reduction327.Instance, Reduction328.Instance, Reduction329.Instance,
Reduction330.Instance, Reduction331.Instance, Reduction332.Instance, Reduction333.Instance, Reduction334.Instance, Reduction335.Instance, Reduction336.Instance, Reduction337.Instance, Reduction338.Instance, Reduction339.Instance,
Reduction340.Instance, Reduction341.Instance, Reduction342.Instance, Reduction343.Instance, Reduction344.Instance, Reduction345.Instance, Reduction346.Instance, Reduction347.Instance, Reduction348.Instance, Reduction349.Instance,
Reduction350.Instance, Reduction351.Instance, Reduction352.Instance, Reduction353.Instance, Reduction354.Instance, Reduction355.Instance, Reduction356.Instance, Reduction357.Instance, Reduction358.Instance, Reduction359.Instance,
Reduction360.Instance, Reduction361.Instance, Reduction362.Instance, Reduction363.Instance, Reduction364.Instance, Reduction365.Instance, Reduction366.Instance, Reduction367.Instance, Reduction368.Instance, Reduction369.Instance,
Reduction370.Instance, Reduction371.Instance, Reduction372.Instance, Reduction373.Instance, Reduction374.Instance, Reduction375.Instance, Reduction376.Instance, Reduction377.Instance, Reduction378.Instance, Reduction379.Instance,
Reduction380.Instance, Reduction381.Instance, Reduction382.Instance, Reduction383.Instance, Reduction384.Instance, Reduction385.Instance, Reduction386.Instance, Reduction387.Instance, Reduction388.Instance, Reduction389.Instance,
Reduction390.Instance, Reduction391.Instance, Reduction392.Instance, Reduction393.Instance, Reduction394.Instance, Reduction395.Instance, Reduction396.Instance, Reduction397.Instance, Reduction398.Instance, Reduction399.Instance,
Reduction400.Instance, Reduction401.Instance, Reduction402.Instance, Reduction403.Instance, Reduction404.Instance, Reduction405.Instance, Reduction406.Instance, Reduction407.Instance, Reduction408.Instance, Reduction409.Instance,
Reduction410.Instance, Reduction411.Instance, Reduction412.Instance, Reduction413.Instance, Reduction414.Instance, Reduction415.Instance, Reduction416.Instance, Reduction417.Instance, Reduction418.Instance, Reduction419.Instance,
Reduction420.Instance, Reduction421.Instance, Reduction422.Instance, Reduction423.Instance, Reduction424.Instance, Reduction425.Instance, Reduction426.Instance, Reduction427.Instance, Reduction428.Instance, Reduction429.Instance,
Reduction430.Instance, Reduction431.Instance, Reduction432.Instance, Reduction433.Instance, Reduction434.Instance, Reduction435.Instance, Reduction436.Instance, Reduction437.Instance, Reduction438.Instance, Reduction439.Instance,
Reduction440.Instance, Reduction441.Instance, Reduction442.Instance, Reduction443.Instance, Reduction444.Instance, Reduction445.Instance, Reduction446.Instance, Reduction447.Instance, Reduction448.Instance, Reduction449.Instance,
Reduction450.Instance, Reduction451.Instance, Reduction452.Instance, Reduction453.Instance, Reduction454.Instance, Reduction455.Instance, Reduction456.Instance, Reduction457.Instance, Reduction458.Instance, Reduction459.Instance,
Reduction460.Instance, Reduction461.Instance, Reduction462.Instance, Reduction463.Instance, Reduction464.Instance, Reduction465.Instance, Reduction466.Instance, Reduction467.Instance, Reduction468.Instance, Reduction469.Instance,
Reduction470.Instance, Reduction471.Instance, Reduction472.Instance, Reduction473.Instance, Reduction474.Instance, Reduction475.Instance, Reduction476.Instance, Reduction477.Instance, Reduction478.Instance, Reduction479.Instance,
Reduction480.Instance, Reduction481.Instance, Reduction482.Instance, Reduction483.Instance, Reduction484.Instance, Reduction485.Instance, Reduction486.Instance, Reduction487.Instance, Reduction488.Instance, Reduction489.Instance,
Reduction490.Instance, Reduction491.Instance, Reduction492.Instance, Reduction493.Instance, Reduction494.Instance, Reduction495.Instance, Reduction496.Instance, Reduction497.Instance, Reduction498.Instance, Reduction499.Instance,
Reduction500.Instance, Reduction501.Instance, Reduction502.Instance, Reduction503.Instance, Reduction504.Instance, Reduction505.Instance, Reduction506.Instance, Reduction507.Instance, Reduction508.Instance, Reduction509.Instance,
Reduction510.Instance, Reduction511.Instance, Reduction512.Instance, Reduction513.Instance, Reduction514.Instance, Reduction515.Instance, Reduction516.Instance, Reduction517.Instance, Reduction518.Instance, Reduction519.Instance,
Reduction520.Instance, Reduction521.Instance, Reduction522.Instance, Reduction523.Instance, Reduction524.Instance, Reduction525.Instance, Reduction526.Instance, Reduction527.Instance, Reduction528.Instance, Reduction529.Instance,
Reduction530.Instance, Reduction531.Instance, Reduction532.Instance, Reduction533.Instance, Reduction534.Instance, Reduction535.Instance, Reduction536.Instance, Reduction537.Instance, Reduction538.Instance, Reduction539.Instance,
Reduction540.Instance, Reduction541.Instance, Reduction542.Instance, Reduction543.Instance, Reduction544.Instance, Reduction545.Instance, Reduction546.Instance, Reduction547.Instance, Reduction548.Instance, Reduction549.Instance,
Reduction550.Instance, Reduction551.Instance, Reduction552.Instance, Reduction553.Instance, Reduction554.Instance, Reduction555.Instance, Reduction556.Instance, Reduction557.Instance, Reduction558.Instance, Reduction559.Instance,
Reduction560.Instance, Reduction561.Instance, Reduction562.Instance, Reduction563.Instance, Reduction564.Instance, Reduction565.Instance, Reduction566.Instance, Reduction567.Instance, Reduction568.Instance, Reduction569.Instance,
Reduction570.Instance, Reduction571.Instance, Reduction572.Instance, Reduction573.Instance, Reduction574.Instance, Reduction575.Instance, Reduction576.Instance, Reduction577.Instance, Reduction578.Instance, Reduction579.Instance,
Reduction580.Instance, Reduction581.Instance, Reduction582.Instance, Reduction583.Instance, Reduction584.Instance, Reduction585.Instance, Reduction586.Instance, Reduction587.Instance, Reduction588.Instance, Reduction589.Instance,
Reduction590.Instance, Reduction591.Instance, Reduction592.Instance, Reduction593.Instance, Reduction594.Instance, Reduction595.Instance, Reduction596.Instance, Reduction597.Instance, Reduction598.Instance, Reduction599.Instance,
Reduction600.Instance, Reduction601.Instance, Reduction602.Instance, Reduction603.Instance, Reduction604.Instance, Reduction605.Instance, Reduction606.Instance, Reduction607.Instance, Reduction608.Instance, Reduction609.Instance,
Reduction610.Instance, Reduction611.Instance, Reduction612.Instance, Reduction613.Instance, Reduction614.Instance, Reduction615.Instance, Reduction616.Instance, Reduction617.Instance, Reduction618.Instance, Reduction619.Instance,
Reduction620.Instance, Reduction621.Instance, Reduction622.Instance, Reduction623.Instance, Reduction624.Instance, Reduction625.Instance, Reduction626.Instance, Reduction627.Instance, Reduction628.Instance, Reduction629.Instance,
Reduction630.Instance, Reduction631.Instance, Reduction632.Instance, Reduction633.Instance, Reduction634.Instance, Reduction635.Instance, Reduction636.Instance, Reduction637.Instance, Reduction638.Instance, Reduction639.Instance,
Reduction640.Instance, Reduction641.Instance, Reduction642.Instance, Reduction643.Instance, Reduction644.Instance, Reduction645.Instance, Reduction646.Instance, Reduction647.Instance, Reduction648.Instance, Reduction649.Instance,
Reduction650.Instance, Reduction651.Instance, Reduction652.Instance, Reduction653.Instance, Reduction654.Instance, Reduction655.Instance, Reduction656.Instance, Reduction657.Instance, Reduction658.Instance, Reduction659.Instance,
Reduction660.Instance, Reduction661.Instance, Reduction662.Instance, Reduction663.Instance, Reduction664.Instance, Reduction665.Instance, Reduction666.Instance, Reduction667.Instance, Reduction668.Instance, Reduction669.Instance,
Reduction670.Instance, Reduction671.Instance, Reduction672.Instance, Reduction673.Instance, Reduction674.Instance, Reduction675.Instance, Reduction676.Instance, Reduction677.Instance, Reduction678.Instance, Reduction679.Instance,
Reduction680.Instance, Reduction681.Instance, Reduction682.Instance, Reduction683.Instance, Reduction684.Instance, Reduction685.Instance, Reduction686.Instance, Reduction687.Instance, Reduction688.Instance, Reduction689.Instance,
Reduction690.Instance, Reduction691.Instance, Reduction692.Instance, Reduction693.Instance, Reduction694.Instance, Reduction695.Instance, Reduction696.Instance, Reduction697.Instance, Reduction698.Instance, Reduction699.Instance,
Reduction700.Instance, Reduction701.Instance, Reduction702.Instance, Reduction703.Instance, Reduction704.Instance, Reduction705.Instance, Reduction706.Instance, Reduction707.Instance, Reduction708.Instance, Reduction709.Instance,
Reduction710.Instance, Reduction711.Instance, Reduction712.Instance, Reduction713.Instance, Reduction714.Instance, Reduction715.Instance, Reduction716.Instance, Reduction717.Instance, Reduction718.Instance, Reduction719.Instance,
Reduction720.Instance, Reduction721.Instance, Reduction722.Instance, Reduction723.Instance, Reduction724.Instance, Reduction725.Instance, Reduction726.Instance, Reduction727.Instance, Reduction728.Instance, Reduction729.Instance,
Reduction730.Instance, Reduction731.Instance, Reduction732.Instance, Reduction733.Instance, Reduction734.Instance, Reduction735.Instance, Reduction736.Instance, Reduction737.Instance, Reduction738.Instance, Reduction739.Instance,
Reduction740.Instance, Reduction741.Instance, Reduction742.Instance, Reduction743.Instance, Reduction744.Instance, Reduction745.Instance, Reduction746.Instance, Reduction747.Instance, Reduction748.Instance, Reduction749.Instance,
Reduction750.Instance};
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
return new global::FSharp.Text.Parsing.Tables<token>(_fsyacc_reductions(), 290, TagOfToken.Instance, DataOfToken.Instance, _fsyacc_actionTableElements, _fsyacc_actionTableRowOffsets, _fsyacc_reductionSymbolCounts, _fsyacc_immediateActions, _fsyacc_gotos, _fsyacc_sparseGotoTableRowOffsets, _fsyacc_stateToProdIdxsTableElements, _fsyacc_stateToProdIdxsTableRowOffsets, _fsyacc_productionToNonTerminalTable, ParseError.Instance, 291, 288);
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
ParsStartup.Init = 0;
// The read keeps the field access from being treated as unused, so the type initialisation side
// effect is kept.
_ = ParsStartup.Init;
}
public partial class token : global::System.IEquatable<global::Pelvazo.Mdx.Parser.Pars.token>, global::System.IComparable<global::Pelvazo.Mdx.Parser.Pars.token>, global::System.IComparable, global::System.Collections.IStructuralEquatable, global::System.Collections.IStructuralComparable{
[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
internal readonly int _tag;
}
}
}
