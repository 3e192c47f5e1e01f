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
return ParsStartup.ActionRows;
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
AcceptStatementReduction.Instance, StatementReduction1.Instance, StatementReduction2.Instance, StatementReduction3.Instance, StatementReduction4.Instance, StatementReduction5.Instance, StatementReduction6.Instance, MemberListReduction.Instance, StatementReduction7.Instance, StatementReduction8.Instance,
FreezeReduction.Instance, ScopeReduction.Instance, ScopeWithTwoStatementsReduction.Instance, ListReduction.Instance, SingleItemListReduction.Instance, AppendToListReduction.Instance, StatementReduction9.Instance, StatementReduction10.Instance, StringReduction.Instance, DataDefinitionReduction1.Instance,
DataDefinitionReduction2.Instance, DataDefinitionReduction3.Instance, DataDefinitionReduction4.Instance, DataDefinitionReduction5.Instance, DataDefinitionReduction6.Instance, DataDefinitionReduction7.Instance, jw.daz, jx.dba, jy.dbb, jz.dbc,
ka.dbd, kb.dbe, kc.dbf, kd.dbg, ke.dbh, kf.dbi, kg.dbj, kh.dbk, ki.dbl, kj.dbm,
kk.dbn, kl.dbo, km.dbp, kn.dbq, ko.dbr, kp.dbs, kq.dbt, kr.dbu, ks.dbv, kt.dbw,
ku.dbx, kv.dby, kw.dbz, kx.dca, ky.dcb, kz.dcc, la.dcd, lb.dce, lc.dcf, ld.dcg,
le.dch, MoveDimensionWhereAction.Instance, MoveDimensionEqualsAction.Instance, MoveDimensionEqualsWhereAction.Instance, CustomRollupUpdateAction.Instance, DimensionUpdateAction.Instance, DimensionMemberUpdateAction.Instance, DimensionMemberUpdateWithPropertiesAction.Instance, UpdatePropertyListStartAction.Instance, UpdatePropertyListAppendAction.Instance,
UpdatePropertyAction.Instance, CellCalculationUpdateAction.Instance, CellCalculationUpdateWithPropertiesAction.Instance, CellCalculationPropertyListStartAction.Instance, CellCalculationPropertyListAppendAction.Instance, CellCalculationPropertyAction.Instance, ActionPropertyAction.Instance, ActionBodyPropertyAction.Instance, CreateDefaultAction.Instance, CreateNamedAction.Instance,
ActionBodyCubeAction.Instance, ActionBodyCubeWithPropertiesAction.Instance, ActionBodyMembersAction.Instance, ActionBodyMembersWithPropertiesAction.Instance, ActionBodyMemberSetAction.Instance, ActionBodyMemberSetWithPropertiesAction.Instance, ActionBodyCellsAction.Instance, ActionBodyCellsWithPropertiesAction.Instance, ActionBodySetAction.Instance, ActionBodySetWithPropertiesAction.Instance,
mi.ddl, mj.ddm, mk.ddn, ml.ddo, mm.ddp, mn.ddq, mo.ddr, mp.dds, mq.ddt, mr.ddu,
ms.ddv, mt.ddw, mu.ddx, mv.ddy, mw.ddz, mx.dea, my.deb, mz.dec, na.ded, nb.dee,
nc.def, nd.deg, ne.deh, nf.dei, ng.dej, nh.dek, ni.del, nj.dem, nk.den, nl.deo,
nm.dep, new nn(), new no(), new np(), new nq(), new nr(), new ns(), new nt(), new nu(), new nv(),
new nw(), new nx(), new ny(), new nz(), new oa(), new ob(), new oc(), new od(), new oe(), new of(),
new og(), new oh(), new oi(), new oj(), new ok(), new ol(), new om(), oo.dfq, op.dfr, oq.dfs,
os.dft, ot.dfu, ou.dfv, ov.dfw, ow.dfx, ox.dfy, oy.dfz, oz.dga, pa.dgb, pb.dgc,
pc.dgd, pd.dge, pe.dgf, pf.dgg, pg.dgh, ph.dgi, pi.dgj, pj.dgk, pk.dgl, pl.dgm,
pm.dgn, pn.dgo, po.dgp, pp.dgq, pq.dgr, pr.dgs, ps.dgt, pt.dgu, pu.dgv, pv.dgw,
pw.dgx, px.dgy, py.dgz, pz.dha, qa.dhb, qb.dhc, qc.dhd, qd.dhe, qe.dhf, qf.dhg,
qg.dhh, qh.dhi, qi.dhj, qj.dhk, qk.dhl, ql.dhm, qm.dhn, qn.dho, qo.dhp, qp.dhq,
qq.dhr, qr.dhs, qs.dht, qt.dhu, qu.dhv, qv.dhw, qw.dhx, qx.dhy, qy.dhz, qz.dia,
ra.dib, rb.dic, rc.did, rd.die, re.dif, rf.dig, rg.dih, rh.dii, ri.dij, rj.dik,
rk.dil, rl.dim, rm.din, rn.dio, ro.dip, rp.diq, rq.dir, rr.dis, rs.dit, rt.diu,
ru.div, rv.diw, rw.dix, rx.diy, ry.diz, rz.dja, sa.djb, sb.djc, sc.djd, sd.dje,
se.djf, sf.djg, sg.djh, sh.dji, si.djj, sj.djk, sk.djl, sl.djm, sm.djn, sn.djo,
so.djp, sp.djq, sq.djr, sr.djs, ss.djt, st.dju, su.djv, sv.djw, sw.djx, sx.djy,
sy.djz, sz.dka, ta.dkb, tb.dkc, tc.dkd, td.dke, te.dkf, tf.dkg, tg.dkh, th.dki,
ti.dkj, tj.dkk, tk.dkl, tl.dkm, tm.dkn, tn.dko, to.dkp, tp.dkq, tq.dkr, tr.dks,
ts.dkt, tt.dku, tu.dkv, tv.dkw, tw.dkx, tx.dky, ty.dkz, tz.dla, ua.dlb, ub.dlc,
CreateSetReduction.Instance, StatementListReduction.Instance, BracketsListReduction.Instance, OptionalUriReduction.Instance, KeywordsListReduction.Instance, CreateSubcubeReduction.Instance, DropActionReduction.Instance, DropActionReduction1.Instance, DropCellCalculationReduction.Instance, DropCellCalculationReduction1.Instance,
DropScopedCellCalculationReduction.Instance, DropScopedCellCalculationReduction1.Instance, DropKpiReduction.Instance, DropKpiReduction1.Instance, DropMemberReduction.Instance, SingleStatementListReduction.Instance, AppendStatementReduction.Instance, CubeMemberReduction.Instance, CubeMemberReduction1.Instance, DropSetReduction.Instance,
DropSubcubeReduction.Instance, RefreshCubeReduction.Instance, UpdateMemberReduction.Instance, UpdateMemberWithStatementsReduction.Instance, DataManipulationReduction.Instance, DataManipulationReduction1.Instance, DataManipulationReduction2.Instance, DataManipulationReduction3.Instance, DataManipulationReduction4.Instance, CallReduction.Instance,
CallWithArgumentsReduction.Instance, CallWithResultReduction.Instance, CallWithArgumentsAndResultReduction.Instance, ClearCalculationsReduction.Instance, ClearCalculationsFilteredReduction.Instance, DrillthroughReduction.Instance, DrillthroughMaxRowsReduction.Instance, new vn(), new vo(), new vp(),
new vq(), new vr(), new vs(), new vt(), new vu(), new vv(), new vw(), new vx(), new vy(), new vz(),
new wa(), new wb(), new wc(), new wd(), new we(), new wf(), new wg(), new wh(), new wi(), new wj(),
new wk(), new wl(), new wm(), new wn(), new wo(), new wp(), new wq(), new wr(), new ws(), new wt(),
new wu(), WithMemberPropertiesRule.Instance, WithCalculatedMemberRule.Instance, WithCalculatedMemberPropertiesRule.Instance, WithSetRule.Instance, CellCalculationRule.Instance, CellCalculationPropertiesRule.Instance, SecondItemRule.Instance, SingleStatementListRule.Instance, AppendStatementListRule.Instance,
NonEmptyClauseRule.Instance, OnAxisRule.Instance, OnAxisFunctionRule.Instance, OnAxisNumberRule.Instance, OnPropertiesRule.Instance, OnPropertiesAxisFunctionRule.Instance, OnPropertiesAxisNumberRule.Instance, ColumnsAxisRule.Instance, RowsAxisRule.Instance, PagesAxisRule.Instance,
SectionsAxisRule.Instance, ChaptersAxisRule.Instance, FirstItemRule.Instance, SelectFromSubcubeRule.Instance, SecondItemAltRule.Instance, PropertyListRule.Instance, CellPropertyListRule.Instance, PropertyListAltRule.Instance, DimensionPropertyListRule.Instance, SinglePropertyListRule.Instance,
AppendPropertyListRule.Instance, CellPropertyItemRule.Instance, CellPropertyItemAltRule.Instance, SingleAttributeListRule.Instance, AppendAttributeListRule.Instance, AttributeElementRule.Instance, ye.dpf, yf.dpg, yg.dph, yh.dpi,
yi.dpj, yj.dpk, yk.dpl, yl.dpm, ym.dpn, yn.dpo, yo.dpp, yp.dpq, yq.dpr, yr.dps,
ys.dpt, yt.dpu, yu.dpv, yv.dpw, yw.dpx, yx.dpy, yy.dpz, yz.dqa, za.dqb, zb.dqc,
zc.dqd, zd.dqe, ze.dqf, zf.dqg, zg.dqh, zh.dqi, zi.dqj, zj.dqk, zk.dql, zl.dqm,
zm.dqn, zn.dqo, zo.dqp, zp.dqq, zq.dqr, zr.dqs, zs.dqt, zt.dqu, zu.dqv, zv.dqw,
zw.dqx, zx.dqy, zy.dqz, zz.dra, aaa.drb, aab.drc, aac.drd, aad.dre, aae.drf, aaf.drg,
aag.drh, aah.dri, aai.drj, aaj.drk, aak.drl, aal.drm, aam.drn, aan.dro, aao.drp, aap.drq,
aaq.drr, aar.drs, aas.drt, aat.dru, aau.drv, aav.drw, aaw.drx, aax.dry, aay.drz, aaz.dsa,
aba.dsb, abb.dsc, abc.dsd, abd.dse, belravel.dsf, abf.dsg, abg.dsh, abh.dsi, abi.dsj, abj.dsk,
abk.dsl, ReduceMemberFunctionList.Instance, ReduceSingleList.Instance, ReduceSingleListAlt.Instance, ReduceAppendAfterSeparator.Instance, ReduceAppendAfterSeparatorAlt.Instance, ReducePassThrough.Instance, ReduceKeyList.Instance, ReduceSingleKey.Instance, ReduceAppendAdjacent.Instance,
ReduceKey.Instance, ReduceSingleWhen.Instance, ReduceAppendWhen.Instance, ReduceIf.Instance, ReduceCaseSearch.Instance, ReduceCaseSimple.Instance, ReduceEquals.Instance, ReduceNotEquals.Instance, ReduceGreaterOrEqual.Instance, ReduceIdentity.Instance,
ReduceLessOrEqual.Instance, ReduceGreater.Instance, ReduceLess.Instance, ReduceOr.Instance, ReduceXor.Instance, ReduceAnd.Instance, ReduceNot.Instance, ReduceIs.Instance, ReduceUnaryNot.Instance, ReduceRange.Instance,
ReducePlus.Instance, ReduceMinus.Instance, ReduceNegativeNumber.Instance, ReduceTimes.Instance, ReduceDivide.Instance, Reduction515.Instance, Reduction516.Instance, Reduction517.Instance, Reduction518.Instance, Reduction519.Instance,
Reduction520.Instance, Reduction521.Instance, Reduction522.Instance, Reduction523.Instance, Reduction524.Instance, Reduction525.Instance, Reduction526.Instance, Reduction527.Instance, Reduction528.Instance, Reduction529.Instance,
Reduction530.Instance, Reduction531.Instance, Reduction532.Instance, Reduction533.Instance, Reduction534.Instance, Reduction535.Instance, Reduction536.Instance, Reduction537.Instance, Reduction538.Instance, Reduction539.Instance,
Reduction540.Instance, Reduction541.Instance, Reduction542.Instance, Reduction543.Instance, Reduction544.Instance, Reduction545.Instance, Reduction546.Instance, Reduction547.Instance, Reduction548.Instance, Reduction549.Instance,
Reduction550.Instance, Reduction551.Instance, Reduction552.Instance, Reduction553.Instance, Reduction554.Instance, Reduction555.Instance, Reduction556.Instance, Reduction557.Instance, Reduction558.Instance, Reduction559.Instance,
Reduction560.Instance, aeo.dvo, aep.dvp, aeq.dvq, aer.dvr, aes.dvs, aet.dvt, aeu.dvu, aev.dvv, aew.dvw,
aex.dvx, aey.dvy, aez.dvz, afa.dwa, afb.dwb, afc.dwc, afd.dwd, afe.dwe, aff.dwf, afg.dwg,
afh.dwh, afi.dwi, afj.dwj, afk.dwk, afl.dwl, afm.dwm, afn.dwn, afo.dwo, afp.dwp, afq.dwq,
afr.dwr, afs.dws, aft.dwt, afu.dwu, afv.dwv, afw.dww, afx.dwx, afy.dwy, afz.dwz, aga.dxa,
agb.dxb, agc.dxc, agd.dxd, age.dxe, agf.dxf, agg.dxg, agh._instance, BottomSumReduction._instance, CrossjoinReduction._instance, DescendantsReduction._instance,
DescendantsWithAttributeReduction._instance, DistinctReduction._instance, DrilldownLevelReduction._instance, DrilldownLevelBottomReduction._instance, DrilldownLevelTopReduction._instance, DrilldownMemberReduction._instance, DrilldownMemberWithAttributeReduction._instance, DrilldownMemberBottomReduction._instance, DrilldownMemberBottomWithAttributeReduction._instance, DrilldownMemberTopReduction._instance,
DrilldownMemberTopWithAttributeReduction._instance, DrillupLevelReduction._instance, DrillupMemberReduction._instance, ExceptReduction._instance, ExceptWithAttributeReduction._instance, ExistsReduction._instance, ExtractReduction._instance, FilterReduction._instance, GenerateReduction._instance, HeadReduction._instance,
HierarchizeReduction._instance, HierarchizeWithAttributeReduction._instance, IntersectReduction._instance, IntersectWithAttributeReduction._instance, LastPeriodsReduction._instance, MtdEmptyReduction._instance, MtdReduction._instance, MeasureGroupMeasuresReduction.Instance, NameToSetReduction.Instance, NonEmptyCrossjoinReduction.Instance,
OrderReduction.Instance, OrderWithAttributeReduction1.Instance, OrderWithAttributeReduction2.Instance, OrderWithAttributeReduction3.Instance, OrderWithAttributeReduction4.Instance, PeriodsToDateEmptyReduction.Instance, PeriodsToDateReduction.Instance, QtdEmptyReduction.Instance, QtdReduction.Instance, StripCalculatedMembersReduction.Instance,
StrToSetReduction.Instance, StrToSetWithAttributeReduction.Instance, SubsetReduction.Instance, TailReduction.Instance, ToggleDrillStateReduction.Instance, ToggleDrillStateWithAttributeReduction.Instance, TopCountReduction.Instance, TopPercentReduction.Instance, TopSumReduction.Instance, UnionReduction.Instance,
UnionWithAttributeReduction.Instance, UnorderReduction.Instance, VisualTotalsReduction.Instance, WtdEmptyReduction.Instance, WtdReduction.Instance, YtdEmptyReduction.Instance, YtdReduction.Instance, AggregateReduction.Instance, FunctionAvgReduction.Instance, FunctionCalculationCurrentPassReduction.Instance,
FunctionCalculationPassValueReduction.Instance, FunctionCalculationPassValueWithAttributeReduction.Instance, FunctionCalculationPassValueWithAttributeAltReduction.Instance, FunctionCalculationPassValueWithTwoAttributesReduction.Instance, FunctionCalculationPassValueWithTwoAttributesAltReduction.Instance, FunctionCoalesceEmptyReduction.Instance, FunctionCorrelationReduction.Instance, FunctionCountReduction.Instance, FunctionCountWithAttributeReduction.Instance, FunctionCountWithAttributeAltReduction.Instance,
FunctionCovarianceReduction.Instance, FunctionCovarianceNReduction.Instance, FunctionDistinctCountReduction.Instance, FunctionIIfReduction.Instance, FunctionLinRegInterceptReduction.Instance, FunctionLinRegPointReduction.Instance, FunctionLinRegR2Reduction.Instance, FunctionLinRegSlopeReduction.Instance, FunctionLinRegVarianceReduction.Instance, FunctionLookupCubeReduction.Instance,
FunctionMaxReduction.Instance, FunctionMedianReduction.Instance, FunctionMinReduction.Instance, FunctionPredictReduction.Instance, FunctionRankReduction.Instance, FunctionRollupChildrenReduction.Instance, FunctionStddevReduction.Instance, FunctionStddevPReduction.Instance, ajv.eav, ajw.eaw,
ajx.eax, ajy.eay, ajz.eaz, aka.eba, akb.ebb, akc.ebc, akd.ebd, ake.ebe, akf.ebf, akg.ebg,
akh.ebh, aki.ebi, akj.ebj, akk.ebk, akl.ebl, akm.ebm, akn.ebn, ako.ebo, akp.ebp, akq.ebq,
akr.ebr, aks.ebs, akt.ebt, aku.ebu, akv.ebv, akw.ebw, akx.ebx, aky.eby, akz.ebz, ala.eca,
alb.Instance, alc.Instance, ald.Instance, ale.Instance, alf.Instance, alg.Instance, alh.Instance, ali.Instance, alj.Instance, alk.Instance,
all.Instance, alm.Instance, aln.Instance, alo.Instance, alp.Instance, alq.Instance, alr.Instance, als.Instance, alt.Instance, alu.Instance,
alv.Instance, CellPropertyItemAltRule.Instance, CellPropertyItemAltRule.Instance};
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
