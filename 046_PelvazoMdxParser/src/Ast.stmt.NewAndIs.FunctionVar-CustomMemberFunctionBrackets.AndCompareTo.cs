/*
 * Builds and identifies ten cases of the stmt union, tags 243 to 252, and gives every stmt its
 * text form and ordering. Each New method wraps its arguments in the matching nested case class.
 * Each Is property tests the shared Tag against that case's fixed number. ToString and
 * __DebugDisplay render a value through FSharp.Core's structured %A printing. CompareTo orders
 * values first by case tag, then hands same-case pairs to Ast.CompareSameCase.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Tag 243 marks the FunctionVar case. The number in each Is property must equal the
            /// UnionCase index on the matching factory, or a value built by one factory would
            /// answer true to another case's test.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionVar
            {
                [DebuggerNonUserCode]
                get { return Tag == 243; }
            }

            /// <summary>
            /// The case carries only Unit, so its tag is its whole identity, yet each call still
            /// constructs a new FunctionVariance instance.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 244)]
            public static stmt NewFunctionVariance(Unit item)
            {
                return new FunctionVariance(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionVariance
            {
                [DebuggerNonUserCode]
                get { return Tag == 244; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 245)]
            public static stmt NewFunctionVarianceP(Unit item)
            {
                return new FunctionVarianceP(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionVarianceP
            {
                [DebuggerNonUserCode]
                get { return Tag == 245; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 246)]
            public static stmt NewFunctionVarP(Unit item)
            {
                return new FunctionVarP(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionVarP
            {
                [DebuggerNonUserCode]
                get { return Tag == 246; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 247)]
            public static stmt NewFunctionVisualTotals(Unit item)
            {
                return new FunctionVisualTotals(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionVisualTotals
            {
                [DebuggerNonUserCode]
                get { return Tag == 247; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 248)]
            public static stmt NewFunctionWtd(Unit item)
            {
                return new FunctionWtd(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionWtd
            {
                [DebuggerNonUserCode]
                get { return Tag == 248; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 249)]
            public static stmt NewFunctionYtd(Unit item)
            {
                return new FunctionYtd(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFunctionYtd
            {
                [DebuggerNonUserCode]
                get { return Tag == 249; }
            }

            /// <summary>
            /// VbaFunction holds three strings and a list of child stmt values, so statements can
            /// nest to any depth inside one call.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 250)]
            public static stmt NewVbaFunction(string item1, string item2, string item3, FSharpList<stmt> item4)
            {
                return new VbaFunction(item1, item2, item3, item4);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsVbaFunction
            {
                [DebuggerNonUserCode]
                get { return Tag == 250; }
            }

            /// <summary>
            /// CustomFunction and CustomMemberFunctionBrackets take the same
            /// name-plus-argument-list shape, so only their tags, 251 and 252, tell them apart.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 251)]
            public static stmt NewCustomFunction(string item1, FSharpList<stmt> item2)
            {
                return new CustomFunction(item1, item2);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsCustomFunction
            {
                [DebuggerNonUserCode]
                get { return Tag == 251; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 252)]
            public static stmt NewCustomMemberFunctionBrackets(string item1, FSharpList<stmt> item2)
            {
                return new CustomMemberFunctionBrackets(item1, item2);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsCustomMemberFunctionBrackets
            {
                [DebuggerNonUserCode]
                get { return Tag == 252; }
            }


            /// <summary>
            /// Uses the same structured %A formatting as ToString, with extra flag and width
            /// settings in the format string.
            /// </summary>
            [SpecialName]
            [DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString(
                    new PrintfFormat<FSharpFunc<stmt, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>
            /// %+A walks the whole value, child statement lists included, so the output and its
            /// cost grow with the size of the tree.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString(
                    new PrintfFormat<FSharpFunc<stmt, string>, Unit, string, string, stmt>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Tags decide the order between different cases. Equal tags fall through to
            /// Ast.CompareSameCase, which receives null as its third argument.
            /// </summary>
            public int CompareTo(stmt obj)
            {
                if (obj != null)
                {
                    // Reads _tag directly on both sides instead of going through the Tag property.
                    int thisTag = _tag;
                    int otherTag = obj._tag;
                    if (thisTag == otherTag)
                    {
                        return Ast.CompareSameCase(this, obj, null);
                    }
                    // For example, a FunctionVarianceP (245) against a VbaFunction (250) gives -5,
                    // so lower-numbered cases sort first. Only the sign is meaningful, not the
                    // size.
                    return thisTag - otherTag;
                }
                // A non-null stmt always compares greater than null.
                return 1;
            }

            public int CompareTo(object obj)
            {
                // Casting a non-stmt object throws InvalidCastException. A null object casts to
                // null and so yields 1 through the typed overload.
                return CompareTo((stmt)obj);
            }
        }
    }
}
