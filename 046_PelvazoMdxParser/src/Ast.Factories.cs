// Factories (NewX) of syntax-tree cases the decompiled files declare without one, made like the others: each
// builds its case from the same fields, in the order of the case's constructor.
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt
        {
            /// <summary>
            /// Both strings come before the two child statements, and each argument goes to the
            /// constructor parameter in the same place. Swapping the two strings, or the two
            /// statements, still compiles but builds a different node.
            /// </summary>
            public static stmt NewUpdateMemberStatement(string item1, string item2, Ast.stmt item3, Ast.stmt item4) => new UpdateMemberStatement(item1, item2, item3, item4);
            public static stmt NewWhenStmt(Ast.stmt item1, Ast.stmt item2) => new WhenStmt(item1, item2);
            /// <summary>
            /// The list is passed on as one value. The factory does not check or change it, so an
            /// empty FSharpList gives a node with no entries.
            /// </summary>
            public static stmt NewWhenStmtList(FSharpList<Ast.stmt> item) => new WhenStmtList(item);
            /// <summary>
            /// The three statements go to the constructor in the order given, and the result is
            /// typed as the base stmt, as with every factory here.
            /// </summary>
            public static stmt NewWithCalculatedMember(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3) => new WithCalculatedMember(item1, item2, item3);
            public static stmt NewWithCellCalculation(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4) => new WithCellCalculation(item1, item2, item3, item4);
            /// <summary>
            /// The WithMember constructor is internal, so outside this assembly this factory is the
            /// way to build one. NewWithMember(a, b, c) gives a node whose Item1 is a, Item2 is b
            /// and Item3 is c. Nothing checks the arguments, so a null child is stored as it is.
            /// </summary>
            public static stmt NewWithMember(stmt item1, stmt item2, stmt item3) => new WithMember(item1, item2, item3);
            /// <summary>
            /// This builds a WithSet with tag 98. NewWithSet(x, y) gives Item1 x and Item2 y, and
            /// nulls pass through unchecked.
            /// </summary>
            public static stmt NewWithSet(stmt item1, stmt item2) => new WithSet(item1, item2);
            /// <summary>
            /// Each Function factory takes FSharp.Core's Unit, which carries no data. Every call
            /// runs new, so two calls give two separate objects. The case's constructor alone picks
            /// the tag, which is 99 for this one.
            /// </summary>
            public static stmt NewFunctionAddCalculatedMembers(global::Microsoft.FSharp.Core.Unit item) => new FunctionAddCalculatedMembers(item);
            /// <summary>
            /// The Unit factories that follow are built the same way. Each hands its argument to
            /// its own case, whose constructor fixes the tag: 100 here, then one more for each case
            /// down to FunctionCorrelation.
            /// </summary>
            public static stmt NewFunctionAggregate(global::Microsoft.FSharp.Core.Unit item) => new FunctionAggregate(item);
            public static stmt NewFunctionAllMembers(global::Microsoft.FSharp.Core.Unit item) => new FunctionAllMembers(item);
            public static stmt NewFunctionAncestor(global::Microsoft.FSharp.Core.Unit item) => new FunctionAncestor(item);
            public static stmt NewFunctionAncestors(global::Microsoft.FSharp.Core.Unit item) => new FunctionAncestors(item);
            public static stmt NewFunctionAscendants(global::Microsoft.FSharp.Core.Unit item) => new FunctionAscendants(item);
            public static stmt NewFunctionAvg(global::Microsoft.FSharp.Core.Unit item) => new FunctionAvg(item);
            public static stmt NewFunctionAxis(global::Microsoft.FSharp.Core.Unit item) => new FunctionAxis(item);
            public static stmt NewFunctionBottomCount(global::Microsoft.FSharp.Core.Unit item) => new FunctionBottomCount(item);
            public static stmt NewFunctionBottomPercent(global::Microsoft.FSharp.Core.Unit item) => new FunctionBottomPercent(item);
            public static stmt NewFunctionBottomSum(global::Microsoft.FSharp.Core.Unit item) => new FunctionBottomSum(item);
            public static stmt NewFunctionCalculationCurrentPass(global::Microsoft.FSharp.Core.Unit item) => new FunctionCalculationCurrentPass(item);
            public static stmt NewFunctionCalculationPassValue(global::Microsoft.FSharp.Core.Unit item) => new FunctionCalculationPassValue(item);
            public static stmt NewFunctionCaption(global::Microsoft.FSharp.Core.Unit item) => new FunctionCaption(item);
            public static stmt NewFunctionChildren(global::Microsoft.FSharp.Core.Unit item) => new FunctionChildren(item);
            public static stmt NewFunctionClosingPeriod(global::Microsoft.FSharp.Core.Unit item) => new FunctionClosingPeriod(item);
            public static stmt NewFunctionCoalesceEmpty(global::Microsoft.FSharp.Core.Unit item) => new FunctionCoalesceEmpty(item);
            /// <summary>
            /// FunctionCorrelation's constructor passes 116, the highest tag among the cases that
            /// take a Unit payload in their constructor.
            /// </summary>
            public static stmt NewFunctionCorrelation(global::Microsoft.FSharp.Core.Unit item) => new FunctionCorrelation(item);
            /// <summary>
            /// The argument plays no part in telling cases apart. Only the class that new creates
            /// decides which kind of node comes back.
            /// </summary>
            public static stmt NewFunctionCount(global::Microsoft.FSharp.Core.Unit item) => new FunctionCount(item);
            public static stmt NewFunctionCousin(global::Microsoft.FSharp.Core.Unit item) => new FunctionCousin(item);
            public static stmt NewFunctionCovariance(global::Microsoft.FSharp.Core.Unit item) => new FunctionCovariance(item);
            public static stmt NewFunctionCovarianceN(global::Microsoft.FSharp.Core.Unit item) => new FunctionCovarianceN(item);
            public static stmt NewFunctionCrossjoin(global::Microsoft.FSharp.Core.Unit item) => new FunctionCrossjoin(item);
            public static stmt NewFunctionCurrent(global::Microsoft.FSharp.Core.Unit item) => new FunctionCurrent(item);
            public static stmt NewFunctionCurrentMember(global::Microsoft.FSharp.Core.Unit item) => new FunctionCurrentMember(item);
            public static stmt NewFunctionCurrentOrdinal(global::Microsoft.FSharp.Core.Unit item) => new FunctionCurrentOrdinal(item);
            public static stmt NewFunctionCustomData(global::Microsoft.FSharp.Core.Unit item) => new FunctionCustomData(item);
            public static stmt NewFunctionCustomRollup(global::Microsoft.FSharp.Core.Unit item) => new FunctionCustomRollup(item);
            public static stmt NewFunctionCustomRollupProperties(global::Microsoft.FSharp.Core.Unit item) => new FunctionCustomRollupProperties(item);
            public static stmt NewFunctionDataMember(global::Microsoft.FSharp.Core.Unit item) => new FunctionDataMember(item);
            /// <summary>
            /// Like every factory above, this one returns a fresh node typed as stmt. Callers must
            /// test for the concrete case, or its tag, to find out what they got.
            /// </summary>
            public static stmt NewFunctionDefaultMember(global::Microsoft.FSharp.Core.Unit item) => new FunctionDefaultMember(item);
        }
    }
}
