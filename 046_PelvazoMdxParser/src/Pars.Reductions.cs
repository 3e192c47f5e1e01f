// Reductions 515 to 560 of the grammar (tablegen/grammar.txt), which no decompiled file holds: the rest of the
// operators, the scalar and WHEN alternatives, the name nonterminals and the first non-reserved words. Written
// from their productions, in the shapes the neighbouring reductions build (lists newest first, reversed by the
// rule that closes them).
using System;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>Production 515: Operation -> ExpressionNoAs POW ExpressionNoAs</summary>
        [Serializable]
        internal sealed class Reduction515 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds the syntax-tree values for a block of grammar productions. Each nested class
            /// is a stateless function that the table-driven parser calls when it reduces by that
            /// production. It reads the values already built for the right-hand symbols from the
            /// IParseState and returns the left-hand value boxed as object. Operators become
            /// Operation nodes and WHEN pairs become WhenStmt nodes. Name and scalar rules pass
            /// their child through, location tokens become String nodes, and non-reserved keywords
            /// become AttributeElement nodes. Every class keeps a single shared Instance, which is
            /// enough because Invoke reads only its argument.
            /// </summary>
            internal static readonly Reduction515 Instance = new Reduction515();

            /// <summary>
            /// GetInput counts the right-hand symbols from 1. Inputs 1 and 3 are the two operand
            /// trees. Input 2, the POW token, is dropped, and the operator is recorded only as the
            /// literal "^".
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // For 2 ^ 3 the result is Operation("^", tree of 2, tree of 3), left operand
                // first. UnboxGeneric throws if either slot holds something other than an
                // Ast.stmt, so both ExpressionNoAs reductions must return stmt values.
                return Ast.stmt.NewOperation("^", LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3)));
            }
        }

        /// <summary>Production 516: Operation -> ADD ExpressionNoAs %prec NOT</summary>
        [Serializable]
        internal sealed class Reduction516 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction516 Instance = new Reduction516();

            public override object Invoke(IParseState parseState)
            {
                // Unary plus builds no node. The ADD token at input 1 is discarded and the operand
                // at input 2 is returned as it is, so +x and x give the same tree. Its binding
                // strength comes from the NOT precedence named in the production, not from
                // anything in this method.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
            }
        }

        /// <summary>Production 517: ScalarExpression -> Number</summary>
        [Serializable]
        internal sealed class Reduction517 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction517 Instance = new Reduction517();

            public override object Invoke(IParseState parseState)
            {
                // Pure pass-through: the tree built for Number becomes the ScalarExpression value
                // with no wrapper. Later code therefore cannot tell a scalar from a bare number by
                // node type.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 518: ScalarExpression -> String</summary>
        [Serializable]
        internal sealed class Reduction518 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction518 Instance = new Reduction518();

            public override object Invoke(IParseState parseState)
            {
                // The same pass-through applies to String. The String reduction must therefore
                // produce an Ast.stmt, or the unbox fails when this rule reduces.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 519: WhenBoolStmt -> WHEN Expression THEN Expression</summary>
        [Serializable]
        internal sealed class Reduction519 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction519 Instance = new Reduction519();

            public override object Invoke(IParseState parseState)
            {
                // Input 2 is the condition and input 4 the result. The WHEN and THEN tokens at
                // inputs 1 and 3 add nothing to the node. The condition is stored before the
                // result.
                return Ast.stmt.NewWhenStmt(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4)));
            }
        }

        /// <summary>Production 520: WhenExprStmt -> WHEN Expression THEN Expression</summary>
        [Serializable]
        internal sealed class Reduction520 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction520 Instance = new Reduction520();

            public override object Invoke(IParseState parseState)
            {
                // The body is identical to the boolean form, so both WHEN variants build the same
                // WhenStmt shape. They differ only in which list nonterminal accepts them.
                return Ast.stmt.NewWhenStmt(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4)));
            }
        }

        /// <summary>Production 521: WhenBoolList -> WhenBoolStmt</summary>
        [Serializable]
        internal sealed class Reduction521 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction521 Instance = new Reduction521();

            public override object Invoke(IParseState parseState)
            {
                // The first WHEN clause starts a one-element list. This is the only base case, so
                // a WhenBoolList always holds at least one clause.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1)), FSharpList<Ast.stmt>.Empty);
            }
        }

        /// <summary>Production 522: WhenBoolList -> WhenBoolList WhenBoolStmt</summary>
        [Serializable]
        internal sealed class Reduction522 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction522 Instance = new Reduction522();

            public override object Invoke(IParseState parseState)
            {
                // The new clause at input 2 is consed onto the front of the list at input 1, so
                // clauses collect newest first. For three clauses a, b, c the value after this
                // rule is [c; b; a]. Nothing here reverses the list, so it leaves these rules in
                // reverse source order.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1)));
            }
        }

        /// <summary>Production 523: WhenExprList -> WhenExprStmt</summary>
        [Serializable]
        internal sealed class Reduction523 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction523 Instance = new Reduction523();

            public override object Invoke(IParseState parseState)
            {
                // The expression form starts its list the same way, with a single clause, so a
                // WhenExprList also always holds at least one clause.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1)), FSharpList<Ast.stmt>.Empty);
            }
        }

        /// <summary>Production 524: WhenExprList -> WhenExprList WhenExprStmt</summary>
        [Serializable]
        internal sealed class Reduction524 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction524 Instance = new Reduction524();

            public override object Invoke(IParseState parseState)
            {
                // This uses the same front-cons step as the boolean list. Each reduction adds only
                // a head in constant time, so the list grows backwards instead of being appended
                // to.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1)));
            }
        }

        /// <summary>Production 525: CubeExpression -> CubeName</summary>
        [Serializable]
        internal sealed class Reduction525 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction525 Instance = new Reduction525();

            public override object Invoke(IParseState parseState)
            {
                // A CubeExpression here is only the bare CubeName, returned unchanged with no
                // wrapping node.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 526: CubeName -> BaseString</summary>
        [Serializable]
        internal sealed class Reduction526 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction526 Instance = new Reduction526();

            public override object Invoke(IParseState parseState)
            {
                // The BaseString child is passed through as the cube name. The CubeName
                // nonterminal leaves no node of its own in the tree.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 527: ActionName -> BaseString</summary>
        [Serializable]
        internal sealed class Reduction527 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction527 Instance = new Reduction527();

            public override object Invoke(IParseState parseState)
            {
                // ActionName works the same way: the BaseString tree is returned as it is.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 528: CalculationName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction528 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction528 Instance = new Reduction528();

            public override object Invoke(IParseState parseState)
            {
                // The name is whatever tree StringExpression built, returned without a wrapper.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 529: ParentName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction529 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction529 Instance = new Reduction529();

            public override object Invoke(IParseState parseState)
            {
                // ParentName is also a pass-through over StringExpression, so a parent name and a
                // calculation name produce identical trees.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 530: CubeLocation -> LocationSeries</summary>
        [Serializable]
        internal sealed class Reduction530 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction530 Instance = new Reduction530();

            public override object Invoke(IParseState parseState)
            {
                // This closes a LocationSeries. It reverses the newest-first list back into source
                // order and wraps it in one List node. For a/b/c the series rules produce [a],
                // then [b; a], then [c; b; a], and this returns List [a; b; c].
                return Ast.stmt.NewList(ListModule.Reverse(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1))));
            }
        }

        /// <summary>Production 531: LocationPrimitive -> STRING</summary>
        [Serializable]
        internal sealed class Reduction531 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction531 Instance = new Reduction531();

            public override object Invoke(IParseState parseState)
            {
                // The token's value is cast straight to string, so the lexer must attach a string
                // to STRING. A value of any other type raises InvalidCastException here.
                return Ast.stmt.NewString((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 532: LocationPrimitive -> BRACKETEDSTRING</summary>
        [Serializable]
        internal sealed class Reduction532 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction532 Instance = new Reduction532();

            public override object Invoke(IParseState parseState)
            {
                // BRACKETEDSTRING becomes the same kind of String node as a plain STRING. Later
                // code sees only the token's text, not which of the two token kinds it came from.
                return Ast.stmt.NewString((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 533: LocationPrimitive -> NUMBER</summary>
        [Serializable]
        internal sealed class Reduction533 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction533 Instance = new Reduction533();

            public override object Invoke(IParseState parseState)
            {
                // NUMBER is kept as text in a String node and is not converted to a number. A
                // numeric path segment therefore keeps exactly the text the lexer attached.
                return Ast.stmt.NewString((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 534: LocationPrimitive -> STRINGCONSTANT</summary>
        [Serializable]
        internal sealed class Reduction534 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction534 Instance = new Reduction534();

            public override object Invoke(IParseState parseState)
            {
                // STRINGCONSTANT follows the same rule: its token text, cast to string, becomes a
                // String segment.
                return Ast.stmt.NewString((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 535: LocationSeries -> LocationPrimitive</summary>
        [Serializable]
        internal sealed class Reduction535 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction535 Instance = new Reduction535();

            public override object Invoke(IParseState parseState)
            {
                // The first segment starts a one-element list. This is the only base case, so
                // every location has at least one segment.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1)), FSharpList<Ast.stmt>.Empty);
            }
        }

        /// <summary>Production 536: LocationSeries -> LocationSeries DIV LocationPrimitive</summary>
        [Serializable]
        internal sealed class Reduction536 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction536 Instance = new Reduction536();

            public override object Invoke(IParseState parseState)
            {
                // Input 3 is the new segment and input 1 the list so far. The DIV separator at
                // input 2 is dropped, so slashes leave no node. The segment goes on the front,
                // keeping the newest-first order that CubeLocation undoes.
                return FSharpList<Ast.stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1)));
            }
        }

        /// <summary>Production 537: SourceCubeName -> BaseString</summary>
        [Serializable]
        internal sealed class Reduction537 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction537 Instance = new Reduction537();

            public override object Invoke(IParseState parseState)
            {
                // SourceCubeName passes its BaseString child through, so it builds the same tree
                // as CubeName.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 538: MeasureName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction538 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction538 Instance = new Reduction538();

            public override object Invoke(IParseState parseState)
            {
                // MeasureName passes its StringExpression child through with no node of its own.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 539: ColumnName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction539 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction539 Instance = new Reduction539();

            public override object Invoke(IParseState parseState)
            {
                // ColumnName is another pass-through, indistinguishable in the tree from the other
                // StringExpression names.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 540: MemberName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction540 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction540 Instance = new Reduction540();

            public override object Invoke(IParseState parseState)
            {
                // MemberName returns the StringExpression tree unchanged.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 541: LevelName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction541 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction541 Instance = new Reduction541();

            public override object Invoke(IParseState parseState)
            {
                // LevelName returns the StringExpression tree unchanged.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 542: GroupLevelName -> BaseString</summary>
        [Serializable]
        internal sealed class Reduction542 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction542 Instance = new Reduction542();

            public override object Invoke(IParseState parseState)
            {
                // GroupLevelName takes a BaseString rather than a StringExpression. It still only
                // passes the child through.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 543: DimensionName -> StringExpression</summary>
        [Serializable]
        internal sealed class Reduction543 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction543 Instance = new Reduction543();

            public override object Invoke(IParseState parseState)
            {
                // DimensionName returns the StringExpression tree unchanged, like the other name
                // rules.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }
        }

        /// <summary>Production 544: NonReservedStrings -> ACTION</summary>
        [Serializable]
        internal sealed class Reduction544 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction544 Instance = new Reduction544();

            public override object Invoke(IParseState parseState)
            {
                // The keyword token's own text, cast to string, becomes an AttributeElement, so
                // ACTION is kept as a word and not as a keyword node. As with the location tokens,
                // a non-string token value makes the cast throw.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 545: NonReservedStrings -> ALTER</summary>
        [Serializable]
        internal sealed class Reduction545 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction545 Instance = new Reduction545();

            public override object Invoke(IParseState parseState)
            {
                // ALTER follows the same pattern: its token text becomes an AttributeElement.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 546: NonReservedStrings -> APPLICATION</summary>
        [Serializable]
        internal sealed class Reduction546 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction546 Instance = new Reduction546();

            public override object Invoke(IParseState parseState)
            {
                // APPLICATION is wrapped the same way. The node holds the text the lexer attached,
                // so any difference in letter case reaches the tree as it is.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 547: NonReservedStrings -> AVG</summary>
        [Serializable]
        internal sealed class Reduction547 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction547 Instance = new Reduction547();

            public override object Invoke(IParseState parseState)
            {
                // AVG is kept as text in an AttributeElement and is not turned into an aggregate
                // node by this rule.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 548: NonReservedStrings -> BATCH</summary>
        [Serializable]
        internal sealed class Reduction548 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction548 Instance = new Reduction548();

            public override object Invoke(IParseState parseState)
            {
                // BATCH gets the same AttributeElement wrapping of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 549: NonReservedStrings -> CALCULATED</summary>
        [Serializable]
        internal sealed class Reduction549 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction549 Instance = new Reduction549();

            public override object Invoke(IParseState parseState)
            {
                // CALCULATED is wrapped as an AttributeElement holding its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 550: NonReservedStrings -> CASE</summary>
        [Serializable]
        internal sealed class Reduction550 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction550 Instance = new Reduction550();

            public override object Invoke(IParseState parseState)
            {
                // CASE is taken as a plain word here. The result is an AttributeElement of its
                // text, not a CASE construct.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 551: NonReservedStrings -> CELLS</summary>
        [Serializable]
        internal sealed class Reduction551 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction551 Instance = new Reduction551();

            public override object Invoke(IParseState parseState)
            {
                // CELLS becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 552: NonReservedStrings -> COMMANDLINE</summary>
        [Serializable]
        internal sealed class Reduction552 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction552 Instance = new Reduction552();

            public override object Invoke(IParseState parseState)
            {
                // COMMANDLINE becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 553: NonReservedStrings -> COMMON_GRAIN_MEMBERS</summary>
        [Serializable]
        internal sealed class Reduction553 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction553 Instance = new Reduction553();

            public override object Invoke(IParseState parseState)
            {
                // COMMON_GRAIN_MEMBERS keeps its underscores, because the text is passed through
                // unchanged.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 554: NonReservedStrings -> CONSTRAINED</summary>
        [Serializable]
        internal sealed class Reduction554 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction554 Instance = new Reduction554();

            public override object Invoke(IParseState parseState)
            {
                // CONSTRAINED becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 555: NonReservedStrings -> CURRENTORDINAL</summary>
        [Serializable]
        internal sealed class Reduction555 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction555 Instance = new Reduction555();

            public override object Invoke(IParseState parseState)
            {
                // CURRENTORDINAL becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 556: NonReservedStrings -> CUSTOM</summary>
        [Serializable]
        internal sealed class Reduction556 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction556 Instance = new Reduction556();

            public override object Invoke(IParseState parseState)
            {
                // CUSTOM becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 557: NonReservedStrings -> DATAMEMBER</summary>
        [Serializable]
        internal sealed class Reduction557 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction557 Instance = new Reduction557();

            public override object Invoke(IParseState parseState)
            {
                // DATAMEMBER becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 558: NonReservedStrings -> DATASET</summary>
        [Serializable]
        internal sealed class Reduction558 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction558 Instance = new Reduction558();

            public override object Invoke(IParseState parseState)
            {
                // DATASET becomes an AttributeElement of its token text.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 559: NonReservedStrings -> DIMENSIONS_COUNT</summary>
        [Serializable]
        internal sealed class Reduction559 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction559 Instance = new Reduction559();

            public override object Invoke(IParseState parseState)
            {
                // DIMENSIONS_COUNT is wrapped with its text unchanged.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

        /// <summary>Production 560: NonReservedStrings -> DRILLTHROUGH</summary>
        [Serializable]
        internal sealed class Reduction560 : FSharpFunc<IParseState, object>
        {
            internal static readonly Reduction560 Instance = new Reduction560();

            public override object Invoke(IParseState parseState)
            {
                // DRILLTHROUGH is the last keyword here and is handled identically to the rest: a
                // string cast of input 1 wrapped in AttributeElement.
                return Ast.stmt.NewAttributeElement((string)parseState.GetInput(1));
            }
        }

    }
}
