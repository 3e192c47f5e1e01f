/*
 * Builds function-call nodes for the abstract syntax tree as parser reduction actions. Each nested
 * class is an F# function value that, when invoked with the current IParseState, reads
 * right-hand-side values by 1-based position. It returns, boxed as object, an Ast.stmt.NewFunction
 * node that pairs a function-kind node with an argument list. The argument list is read from
 * position 3 and reversed before use. Variants that take trailing strings first prepend
 * AttributeElement nodes to it, which puts them after the arguments once the list is reversed. No
 * class has instance fields, so each exposes one shared static Instance.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using FSharp.Text.Parsing;
using Pelvazo.Mdx.Parser;
using Pelvazo.Mdx;
using System.Numerics;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>
        /// Reduction for an average call. Only positions 1 and 3 of the rule are read, so symbols
        /// at positions 2 and 4 have no effect on the node.
        /// </summary>
        [Serializable]
        internal sealed class FunctionAvgReduction : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// DebuggerNonUserCode lets debuggers with Just My Code step over this empty
            /// constructor. The Instance field below creates the one object the rest of the code
            /// uses.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionAvgReduction()
            {
            }
            /// <summary>
            /// Expects a string at position 1 and an FSharpList&lt;Ast.stmt&gt; at position 3. A
            /// value of any other type makes a cast throw InvalidCastException, and no node is
            /// returned.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // The text at position 1 is cast and held in s but never put into the node. The
                // function kind comes from the class, not from this string.
                string s = (string)parseState.GetInput(1);
                // c1 is the argument list as the parser left it. If it was built by prepending
                // each new argument, arguments x, y, z arrive as [z; y; x].
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                // ListModule.Reverse returns the opposite order, so [z; y; x] becomes [x; y; z].
                // An empty c1 yields a Function node with no arguments. The kind node gets null as
                // its only constructor argument.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAvg(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            /// <summary>
            /// One shared object per class is enough because Invoke depends only on the parse state
            /// it is given.
            /// </summary>
            internal static readonly FunctionAvgReduction Instance = new FunctionAvgReduction();
        }
        
        /// <summary>
        /// Unlike the other reductions, this one reads nothing beyond position 1 and never looks at
        /// an argument list.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationCurrentPassReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationCurrentPassReduction()
            {
            }
            /// <summary>
            /// The node depends only on the class itself. The parse state is consulted just for the
            /// position-1 cast.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // The cast still throws if position 1 holds a non-string value, even though s is
                // unused.
                string s = (string)parseState.GetInput(1);
                
                // FSharpList.Empty is supplied directly because no list is read, so the resulting
                // Function node always has zero arguments.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationCurrentPass(null), FSharpList<Ast.stmt>.Empty);
            }
            internal static readonly FunctionCalculationCurrentPassReduction Instance = new FunctionCalculationCurrentPassReduction();
        }
        
        /// <summary>
        /// Plain form of the pass-value call: the arguments only, with no attribute strings.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationPassValueReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationPassValueReduction()
            {
            }
            /// <summary>
            /// Uses the same argument handling as the average reduction; only the kind node
            /// differs.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                // Any list length is accepted here, and no argument count is checked in this
                // method.
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                // Uses the same kind constructor as the attribute variants below, so later code
                // tells the forms apart only by AttributeElement entries in the list.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationPassValue(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCalculationPassValueReduction Instance = new FunctionCalculationPassValueReduction();
        }
        
        /// <summary>
        /// Pass-value call with one trailing string, read from position 5, that becomes an
        /// attribute element.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationPassValueWithAttributeReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationPassValueWithAttributeReduction()
            {
            }
            /// <summary>
            /// Reads three positions: 1 as a string, 3 as the argument list, and 5 as the attribute
            /// text.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                // s1 is wrapped unchanged in AttributeElement. A null string at this position is
                // passed on as null.
                string s1 = (string)parseState.GetInput(5);
                
                // Trace with c1 = [b; a] and s1 = "k": Cons gives [Attr "k"; b; a], and Reverse
                // gives [a; b; Attr "k"]. Consing before reversing is what puts the attribute
                // after the arguments; consing afterwards would put it first.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationPassValue(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1)));
            }
            internal static readonly FunctionCalculationPassValueWithAttributeReduction Instance = new FunctionCalculationPassValueWithAttributeReduction();
        }
        
        /// <summary>
        /// Its body is the same as FunctionCalculationPassValueWithAttributeReduction, so both
        /// build identical nodes from the same positions 1, 3 and 5.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationPassValueWithAttributeAltReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationPassValueWithAttributeAltReduction()
            {
            }
            /// <summary>
            /// Gives the same node shape as the non-Alt class, so a change to one should be
            /// mirrored in the other to keep them consistent.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                // The attribute text is again taken from position 5.
                string s1 = (string)parseState.GetInput(5);
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationPassValue(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1)));
            }
            internal static readonly FunctionCalculationPassValueWithAttributeAltReduction Instance = new FunctionCalculationPassValueWithAttributeAltReduction();
        }
        
        /// <summary>
        /// Pass-value call with two trailing strings, read from positions 5 and 7.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationPassValueWithTwoAttributesReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationPassValueWithTwoAttributesReduction()
            {
            }
            /// <summary>
            /// Reads positions 1, 3, 5 and 7. Even positions are skipped.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                string s1 = (string)parseState.GetInput(5);
                // s2 is the later of the two strings in rule order.
                string s2 = (string)parseState.GetInput(7);
                
                // Trace with c1 = [b; a], s1 = "p", s2 = "q": the inner Cons gives [Attr p; b; a],
                // the outer gives [Attr q; Attr p; b; a], and Reverse gives [a; b; Attr p; Attr
                // q]. Because s2 is consed outermost, the attributes keep rule order after the
                // arguments.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationPassValue(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s2), FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1))));
            }
            internal static readonly FunctionCalculationPassValueWithTwoAttributesReduction Instance = new FunctionCalculationPassValueWithTwoAttributesReduction();
        }
        
        /// <summary>
        /// Same body as FunctionCalculationPassValueWithTwoAttributesReduction; both produce the
        /// arguments followed by two attributes.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCalculationPassValueWithTwoAttributesAltReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCalculationPassValueWithTwoAttributesAltReduction()
            {
            }
            /// <summary>
            /// Swapping the two Cons calls here would reverse the attribute order relative to the
            /// non-Alt class.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                string s1 = (string)parseState.GetInput(5);
                string s2 = (string)parseState.GetInput(7);
                
                // Produces the arguments in list order, then attribute s1, then attribute s2.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCalculationPassValue(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s2), FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1))));
            }
            internal static readonly FunctionCalculationPassValueWithTwoAttributesAltReduction Instance = new FunctionCalculationPassValueWithTwoAttributesAltReduction();
        }
        
        /// <summary>
        /// Coalesce-empty call. The operands pass through in the reversed order of c1, with no
        /// check on how many there are.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCoalesceEmptyReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCoalesceEmptyReduction()
            {
            }
            /// <summary>
            /// Follows the common pattern: cast position 1, read the list at position 3, reverse
            /// it, and wrap it with the kind node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCoalesceEmpty(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCoalesceEmptyReduction Instance = new FunctionCoalesceEmptyReduction();
        }
        
        /// <summary>
        /// Correlation call. Argument order matters to whatever later reads this node, and Reverse
        /// is what restores it.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCorrelationReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCorrelationReduction()
            {
            }
            /// <summary>
            /// The node is returned as object, so the caller must cast it back to Ast.stmt.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCorrelation(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCorrelationReduction Instance = new FunctionCorrelationReduction();
        }
        
        /// <summary>
        /// Count call without an attribute. It shares NewFunctionCount with the two attribute
        /// variants below.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCountReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCountReduction()
            {
            }
            /// <summary>
            /// With no attribute read, the list contains only what position 3 supplied.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCount(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCountReduction Instance = new FunctionCountReduction();
        }
        
        /// <summary>
        /// Count call with one attribute string at position 5, appended after the arguments by the
        /// Cons-then-Reverse order.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCountWithAttributeReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCountWithAttributeReduction()
            {
            }
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                string s1 = (string)parseState.GetInput(5);
                
                // With c1 = [a], this yields [a; Attr s1]. With an empty c1, the node holds the
                // single attribute element.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCount(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1)));
            }
            internal static readonly FunctionCountWithAttributeReduction Instance = new FunctionCountWithAttributeReduction();
        }
        
        /// <summary>
        /// Identical body to FunctionCountWithAttributeReduction.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCountWithAttributeAltReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCountWithAttributeAltReduction()
            {
            }
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                string s1 = (string)parseState.GetInput(5);
                
                // Same list shape as the non-Alt count reduction.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCount(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(s1), c1)));
            }
            internal static readonly FunctionCountWithAttributeAltReduction Instance = new FunctionCountWithAttributeAltReduction();
        }
        
        /// <summary>
        /// Covariance call. FunctionCovarianceNReduction below differs only in which kind
        /// constructor it calls.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCovarianceReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCovarianceReduction()
            {
            }
            /// <summary>
            /// The argument list is reversed but otherwise passed on unchanged.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCovariance(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCovarianceReduction Instance = new FunctionCovarianceReduction();
        }
        
        /// <summary>
        /// Uses NewFunctionCovarianceN instead of NewFunctionCovariance, with identical argument
        /// handling.
        /// </summary>
        [Serializable]
        internal sealed class FunctionCovarianceNReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionCovarianceNReduction()
            {
            }
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCovarianceN(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionCovarianceNReduction Instance = new FunctionCovarianceNReduction();
        }
        
        /// <summary>
        /// Distinct-count call with the standard list handling.
        /// </summary>
        [Serializable]
        internal sealed class FunctionDistinctCountReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionDistinctCountReduction()
            {
            }
            /// <summary>
            /// No attribute positions are read, so only the list at position 3 reaches the node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDistinctCount(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionDistinctCountReduction Instance = new FunctionDistinctCountReduction();
        }
        
        /// <summary>
        /// Conditional-expression call. All branches arrive as plain entries in one argument list,
        /// and nothing here checks their number.
        /// </summary>
        [Serializable]
        internal sealed class FunctionIIfReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionIIfReduction()
            {
            }
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                // With c1 = [e; t; c], Reverse gives [c; t; e], which restores the order in which
                // the parser presumably read them.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionIIf(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionIIfReduction Instance = new FunctionIIfReduction();
        }
        
        /// <summary>
        /// First of five linear-regression reductions that differ only in their kind constructor.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLinRegInterceptReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLinRegInterceptReduction()
            {
            }
            /// <summary>
            /// Same reads as the others in this group: positions 1 and 3 only.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLinRegIntercept(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLinRegInterceptReduction Instance = new FunctionLinRegInterceptReduction();
        }
        
        /// <summary>
        /// Linear-regression point call.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLinRegPointReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLinRegPointReduction()
            {
            }
            /// <summary>
            /// Builds the node the same way as the intercept reduction.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLinRegPoint(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLinRegPointReduction Instance = new FunctionLinRegPointReduction();
        }
        
        /// <summary>
        /// Linear-regression R2 call.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLinRegR2Reduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLinRegR2Reduction()
            {
            }
            /// <summary>
            /// No argument count is checked, so any list length is accepted.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLinRegR2(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLinRegR2Reduction Instance = new FunctionLinRegR2Reduction();
        }
        
        /// <summary>
        /// Linear-regression slope call.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLinRegSlopeReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLinRegSlopeReduction()
            {
            }
            /// <summary>
            /// Returns a newly built node on each call; nothing is cached between parses.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLinRegSlope(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLinRegSlopeReduction Instance = new FunctionLinRegSlopeReduction();
        }
        
        /// <summary>
        /// Linear-regression variance call, the last of the group.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLinRegVarianceReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLinRegVarianceReduction()
            {
            }
            /// <summary>
            /// Same list handling as the other linear-regression reductions.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLinRegVariance(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLinRegVarianceReduction Instance = new FunctionLinRegVarianceReduction();
        }
        
        /// <summary>
        /// Lookup-cube call. Its operands are kept as statements in the list, and nothing here
        /// reads them.
        /// </summary>
        [Serializable]
        internal sealed class FunctionLookupCubeReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionLookupCubeReduction()
            {
            }
            /// <summary>
            /// The arguments keep whatever node types the parser produced for them.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLookupCube(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionLookupCubeReduction Instance = new FunctionLookupCubeReduction();
        }
        
        /// <summary>
        /// Max call. FunctionMinReduction follows the same shape with NewFunctionMin.
        /// </summary>
        [Serializable]
        internal sealed class FunctionMaxReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionMaxReduction()
            {
            }
            /// <summary>
            /// Reads the argument list from position 3 and reverses it.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMax(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionMaxReduction Instance = new FunctionMaxReduction();
        }
        
        /// <summary>
        /// Median call using the common argument pattern.
        /// </summary>
        [Serializable]
        internal sealed class FunctionMedianReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionMedianReduction()
            {
            }
            /// <summary>
            /// An empty list at position 3 yields a median node with no arguments.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMedian(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionMedianReduction Instance = new FunctionMedianReduction();
        }
        
        /// <summary>
        /// Min call, the counterpart of the max reduction.
        /// </summary>
        [Serializable]
        internal sealed class FunctionMinReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionMinReduction()
            {
            }
            /// <summary>
            /// Only the kind constructor separates this from the max reduction.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMin(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionMinReduction Instance = new FunctionMinReduction();
        }
        
        /// <summary>
        /// Predict call. Its arguments are passed through without inspection.
        /// </summary>
        [Serializable]
        internal sealed class FunctionPredictReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionPredictReduction()
            {
            }
            /// <summary>
            /// The string at position 1 is discarded after its cast.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionPredict(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionPredictReduction Instance = new FunctionPredictReduction();
        }
        
        /// <summary>
        /// Rank call using the common argument pattern.
        /// </summary>
        [Serializable]
        internal sealed class FunctionRankReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionRankReduction()
            {
            }
            /// <summary>
            /// Reverses the list so the first argument comes first.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionRank(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionRankReduction Instance = new FunctionRankReduction();
        }
        
        /// <summary>
        /// Rollup-children call using the common argument pattern.
        /// </summary>
        [Serializable]
        internal sealed class FunctionRollupChildrenReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionRollupChildrenReduction()
            {
            }
            /// <summary>
            /// Reads nothing beyond positions 1 and 3.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionRollupChildren(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionRollupChildrenReduction Instance = new FunctionRollupChildrenReduction();
        }
        
        /// <summary>
        /// Standard-deviation call. FunctionStddevPReduction below differs only in calling
        /// NewFunctionStddevP.
        /// </summary>
        [Serializable]
        internal sealed class FunctionStddevReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionStddevReduction()
            {
            }
            /// <summary>
            /// Builds the same list shape as the other single-list reductions.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStddev(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            internal static readonly FunctionStddevReduction Instance = new FunctionStddevReduction();
        }
        
        /// <summary>
        /// Reduction using NewFunctionStddevP, the last kind constructor in this group.
        /// </summary>
        [Serializable]
        internal sealed class FunctionStddevPReduction : FSharpFunc<IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal FunctionStddevPReduction()
            {
            }
            /// <summary>
            /// Same reads as FunctionStddevReduction: a string at position 1 and the list at
            /// position 3.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                var c1 = (FSharpList<Ast.stmt>)((FSharpList<Ast.stmt>)parseState.GetInput(3));
                
                // For c1 = [m; s], the resulting arguments are [s; m].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStddevP(null), ListModule.Reverse<Ast.stmt>(c1));
            }
            /// <summary>
            /// The static field is set once, when the class is initialized.
            /// </summary>
            internal static readonly FunctionStddevPReduction Instance = new FunctionStddevPReduction();
        }
    }
}
