/*
 * Holds the reduction actions of an MDX parser built on FSharp.Text.Parsing. Each nested class
 * reads the semantic values of one grammar rule's right-hand side from IParseState by 1-based
 * position, builds an Ast.stmt node, a string or an F# list from them, and returns it boxed as
 * object. Rules that collect items cons each new item onto the head of an FSharpList, so the list
 * comes out newest-first. The rules that close a list (WITH MEMBER properties, cell calculations,
 * property lists) reverse it once to restore source order. Axis-name rules turn names into ordinal
 * strings that the ON rules store, and each class keeps only a shared static Instance.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class WithMemberPropertiesRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Reads positions 1, 2, 4 and 6 and leaves 3 and 5 unread. The property list at 6
            /// arrives newest-first from the append rules, so it is reversed before being wrapped
            /// in a List node. For example, properties written p1, p2 arrive as [p2; p1] and are
            /// stored as [p1; p2].
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var name = (Ast.stmt)parseState.GetInput(2);
                var expression = (Ast.stmt)parseState.GetInput(4);
                var properties = (FSharpList<Ast.stmt>)parseState.GetInput(6);
                // The third slot of WithMember is a List node here. The calculated-member rule
                // without properties fills the same slot with a Null node, so consumers can rely
                // on a three-part shape.
                return Ast.stmt.NewWithMember(name, expression, Ast.stmt.NewList(ListModule.Reverse(properties)));
            }

            /// <summary>
            /// The rule keeps no per-call state and reads only the parse state passed in, so this
            /// one object can serve every reduction of the rule.
            /// </summary>
            internal static readonly WithMemberPropertiesRule Instance = new WithMemberPropertiesRule();
        }

        /// <summary>
        /// Action for a calculated member with no property list. Name and expression come from
        /// positions 3 and 4, after two keyword tokens.
        /// </summary>
        [global::System.Serializable]
        internal sealed class WithCalculatedMemberRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The constructor is internal and empty, so code outside the assembly cannot create
            /// instances, and the static Instance is the object meant to be used.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal WithCalculatedMemberRule()
            {
            }
            /// <summary>
            /// Builds the node from the name at 3 and the expression at 4.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var memberKeyword = (string)parseState.GetInput(2);
                var name = (Ast.stmt)parseState.GetInput(3);
                var expression = (Ast.stmt)parseState.GetInput(4);
                // Null(null) stands in for the absent property list, keeping the node's shape the
                // same as the properties variant below.
                return Ast.stmt.NewWithCalculatedMember(name, expression, Ast.stmt.NewNull(null));
            }

            internal static readonly WithCalculatedMemberRule Instance = new WithCalculatedMemberRule();
        }

        /// <summary>
        /// Same as the calculated-member rule above, plus a property list at position 6.
        /// </summary>
        [global::System.Serializable]
        internal sealed class WithCalculatedMemberPropertiesRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal WithCalculatedMemberPropertiesRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var memberKeyword = (string)parseState.GetInput(2);
                var name = (Ast.stmt)parseState.GetInput(3);
                var expression = (Ast.stmt)parseState.GetInput(4);
                var properties = (FSharpList<Ast.stmt>)parseState.GetInput(6);
                // Reversal restores the order written in the query. Without it, properties would
                // appear last-first in the tree.
                return Ast.stmt.NewWithCalculatedMember(name, expression, Ast.stmt.NewList(ListModule.Reverse(properties)));
            }

            internal static readonly WithCalculatedMemberPropertiesRule Instance = new WithCalculatedMemberPropertiesRule();
        }

        /// <summary>
        /// Action for a named set. It takes the name at 2 and the expression directly at 3, and its
        /// node has no properties slot at all.
        /// </summary>
        [global::System.Serializable]
        internal sealed class WithSetRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal WithSetRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var name = (Ast.stmt)parseState.GetInput(2);
                var expression = (Ast.stmt)parseState.GetInput(3);
                // WithSet takes only name and expression, unlike the member nodes, which always
                // carry a third properties argument.
                return Ast.stmt.NewWithSet(name, expression);
            }

            internal static readonly WithSetRule Instance = new WithSetRule();
        }

        /// <summary>
        /// Action for a cell calculation with no property list. It reads the name at 1, the quoted
        /// subcube at 3 to 5 and the expression at 7; positions 2 and 6 are not read.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CellCalculationRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CellCalculationRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (Ast.stmt)parseState.GetInput(1);
                var openQuote = (string)parseState.GetInput(3);
                var subcube = (Ast.stmt)parseState.GetInput(4);
                var closeQuote = (string)parseState.GetInput(5);
                var expression = (Ast.stmt)parseState.GetInput(7);
                // The subcube is wrapped in a QuotedExpr whose quote text is the fixed
                // single-quote literal, not the token strings read at 3 and 5. The properties slot
                // gets a Null node, as in the calculated-member rule.
                return Ast.stmt.NewCellCalculationBodyClause(name, Ast.stmt.NewQuotedExpr("\'", subcube), expression, Ast.stmt.NewNull(null));
            }

            internal static readonly CellCalculationRule Instance = new CellCalculationRule();
        }

        /// <summary>
        /// Same layout as the cell calculation rule above, extended with a property list at
        /// position 9.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CellCalculationPropertiesRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CellCalculationPropertiesRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (Ast.stmt)parseState.GetInput(1);
                var openQuote = (string)parseState.GetInput(3);
                var subcube = (Ast.stmt)parseState.GetInput(4);
                var closeQuote = (string)parseState.GetInput(5);
                var expression = (Ast.stmt)parseState.GetInput(7);
                var properties = (FSharpList<Ast.stmt>)parseState.GetInput(9);
                // Only the properties argument differs from the plain variant: here it is a List
                // node with the list at 9 reversed into source order.
                return Ast.stmt.NewCellCalculationBodyClause(name, Ast.stmt.NewQuotedExpr("\'", subcube), expression, Ast.stmt.NewList(ListModule.Reverse(properties)));
            }

            internal static readonly CellCalculationPropertiesRule Instance = new CellCalculationPropertiesRule();
        }

        /// <summary>
        /// Pass-through rule that returns the value at position 2 unchanged and discards the
        /// symbols around it.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SecondItemRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SecondItemRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // The cast to Ast.stmt throws InvalidCastException if the value at position 2 is
                // not an Ast.stmt, for instance a raw token string.
                return (Ast.stmt)parseState.GetInput(2);
            }

            internal static readonly SecondItemRule Instance = new SecondItemRule();
        }

        /// <summary>
        /// Starts a statement list. The first item becomes a one-element list, which the append
        /// rule below then extends.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SingleStatementListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SingleStatementListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var item = (Ast.stmt)parseState.GetInput(1);
                // Cons onto Empty gives [item]. This is the seed that every later append puts new
                // items in front of.
                return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly SingleStatementListRule Instance = new SingleStatementListRule();
        }

        /// <summary>
        /// Extends a statement list. The existing list is at 1, the new item is at 3, and position
        /// 2 is not read.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AppendStatementListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AppendStatementListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var list = (FSharpList<Ast.stmt>)parseState.GetInput(1);
                var item = (Ast.stmt)parseState.GetInput(3);
                // New items go on the head, so the list ends up newest-first. Input a, b, c goes
                // through [a], then [b; a], then [c; b; a]. The consuming rule must reverse it to
                // get a, b, c back.
                return FSharpList<Ast.stmt>.Cons(item, list);
            }

            internal static readonly AppendStatementListRule Instance = new AppendStatementListRule();
        }

        /// <summary>
        /// Wraps the expression found at position 3 in a NonEmptyClause node. The first two symbols
        /// are not read.
        /// </summary>
        [global::System.Serializable]
        internal sealed class NonEmptyClauseRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal NonEmptyClauseRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(3);
                return Ast.stmt.NewNonEmptyClause(expression);
            }

            internal static readonly NonEmptyClauseRule Instance = new NonEmptyClauseRule();
        }

        /// <summary>
        /// Action for an axis given by name. The expression at 1 is placed on the axis string at 3,
        /// which the axis-name rules below supply as "0" to "4".
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnAxisRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                var axis = (string)parseState.GetInput(3);
                // NewOn takes the axis first and the expression second, the reverse of the order
                // the values are read in.
                return Ast.stmt.NewOn(axis, expression);
            }

            internal static readonly OnAxisRule Instance = new OnAxisRule();
        }

        /// <summary>
        /// Action for the axis-function form. The axis value sits at position 5, after a keyword at
        /// 3.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnAxisFunctionRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnAxisFunctionRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                var axisKeyword = (string)parseState.GetInput(3);
                var axis = (string)parseState.GetInput(5);
                // This produces the same On node as the named form, so the tree does not record
                // which syntax the query used.
                return Ast.stmt.NewOn(axis, expression);
            }

            internal static readonly OnAxisFunctionRule Instance = new OnAxisFunctionRule();
        }

        /// <summary>
        /// Action for a numbered axis. The axis text at 3 is stored as a string and is not parsed
        /// into a number.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnAxisNumberRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnAxisNumberRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                var axis = (string)parseState.GetInput(3);
                // A numbered axis and a named axis both end up as the same string in On. Axis 1
                // written as a number and as ROWS give equal nodes.
                return Ast.stmt.NewOn(axis, expression);
            }

            internal static readonly OnAxisNumberRule Instance = new OnAxisNumberRule();
        }

        /// <summary>
        /// Action for an axis with a dimension-properties clause between the expression and the
        /// axis. Positions are expression 1, properties 2, axis 4.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnPropertiesRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnPropertiesRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                // The properties value is already a finished node from the property-list rules,
                // which reversed it there. It is passed on without further change.
                var properties = (Ast.stmt)parseState.GetInput(2);
                var axis = (string)parseState.GetInput(4);
                // OnProperties takes axis, expression, properties in that order.
                return Ast.stmt.NewOnProperties(axis, expression, properties);
            }

            internal static readonly OnPropertiesRule Instance = new OnPropertiesRule();
        }

        /// <summary>
        /// Axis-function form with properties, which shifts the axis value to position 6.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnPropertiesAxisFunctionRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnPropertiesAxisFunctionRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                var properties = (Ast.stmt)parseState.GetInput(2);
                var axisKeyword = (string)parseState.GetInput(4);
                var axis = (string)parseState.GetInput(6);
                // It builds the same OnProperties node as the named-axis variant.
                return Ast.stmt.NewOnProperties(axis, expression, properties);
            }

            internal static readonly OnPropertiesAxisFunctionRule Instance = new OnPropertiesAxisFunctionRule();
        }

        /// <summary>
        /// Numbered-axis form with properties. Its body is the same as the named form: axis text at
        /// 4, stored unchanged.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OnPropertiesAxisNumberRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OnPropertiesAxisNumberRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var expression = (Ast.stmt)parseState.GetInput(1);
                var properties = (Ast.stmt)parseState.GetInput(2);
                var axis = (string)parseState.GetInput(4);
                return Ast.stmt.NewOnProperties(axis, expression, properties);
            }

            internal static readonly OnPropertiesAxisNumberRule Instance = new OnPropertiesAxisNumberRule();
        }

        /// <summary>
        /// Axis-name rules turn an axis keyword into its ordinal as a string: COLUMNS 0, ROWS 1,
        /// PAGES 2, SECTIONS 3, CHAPTERS 4, following MDX axis numbering. This lets ON store one
        /// value whether the query named the axis or gave its number.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ColumnsAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColumnsAxisRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                // COLUMNS is axis 0, returned as a string so it matches the string type that
                // OnAxisNumberRule receives.
                return "0";
            }

            internal static readonly ColumnsAxisRule Instance = new ColumnsAxisRule();
        }

        [global::System.Serializable]
        internal sealed class RowsAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal RowsAxisRule()
            {
            }
            /// <summary>
            /// ROWS maps to "1".
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                return "1";
            }

            internal static readonly RowsAxisRule Instance = new RowsAxisRule();
        }

        [global::System.Serializable]
        internal sealed class PagesAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal PagesAxisRule()
            {
            }
            /// <summary>
            /// PAGES maps to "2".
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                return "2";
            }

            internal static readonly PagesAxisRule Instance = new PagesAxisRule();
        }

        [global::System.Serializable]
        internal sealed class SectionsAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SectionsAxisRule()
            {
            }
            /// <summary>
            /// SECTIONS maps to "3".
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                return "3";
            }

            internal static readonly SectionsAxisRule Instance = new SectionsAxisRule();
        }

        [global::System.Serializable]
        internal sealed class ChaptersAxisRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ChaptersAxisRule()
            {
            }
            /// <summary>
            /// CHAPTERS maps to "4", the highest ordinal these rules produce.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                return "4";
            }

            internal static readonly ChaptersAxisRule Instance = new ChaptersAxisRule();
        }

        /// <summary>
        /// Pass-through rule that returns the value at position 1 as the result of the reduction.
        /// </summary>
        [global::System.Serializable]
        internal sealed class FirstItemRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal FirstItemRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                return (Ast.stmt)parseState.GetInput(1);
            }

            internal static readonly FirstItemRule Instance = new FirstItemRule();
        }

        /// <summary>
        /// Action for a SELECT whose source is a subcube. It reads the axis list at 1, the cube at
        /// 3 and the filter at 4.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SelectFromSubcubeRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SelectFromSubcubeRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var axes = (FSharpList<Ast.stmt>)parseState.GetInput(1);
                var cube = (Ast.stmt)parseState.GetInput(3);
                var where = (Ast.stmt)parseState.GetInput(4);
                // The axis list goes into SelectStatement exactly as GetInput returns it. The
                // third FromSubcube argument is a Null node.
                return Ast.stmt.NewSelectStatement(axes, Ast.stmt.NewFromSubcube(cube, where, Ast.stmt.NewNull(null)));
            }

            internal static readonly SelectFromSubcubeRule Instance = new SelectFromSubcubeRule();
        }

        /// <summary>
        /// Same behaviour as SecondItemRule, returning the value at position 2, but kept as a
        /// separate object for a different grammar rule.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SecondItemAltRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SecondItemAltRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                return (Ast.stmt)parseState.GetInput(2);
            }

            internal static readonly SecondItemAltRule Instance = new SecondItemAltRule();
        }

        /// <summary>
        /// Closes a property list that starts with a keyword at 1. The accumulated items at 2 are
        /// reversed into source order.
        /// </summary>
        [global::System.Serializable]
        internal sealed class PropertyListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal PropertyListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var items = (FSharpList<Ast.stmt>)parseState.GetInput(2);
                // This is a bare PropertyList over the reversed F# list, with no List node around
                // it, unlike DimensionPropertyList below.
                return Ast.stmt.NewPropertyList(ListModule.Reverse(items));
            }

            internal static readonly PropertyListRule Instance = new PropertyListRule();
        }

        /// <summary>
        /// Closes a cell property list. It reads the keyword at 2 and the items at 3, and leaves
        /// position 1 unread.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CellPropertyListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CellPropertyListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(2);
                var items = (FSharpList<Ast.stmt>)parseState.GetInput(3);
                // Reversal turns the newest-first accumulation back into the order written. Items
                // a, b arrive as [b; a] and are stored as [a; b].
                return Ast.stmt.NewCellPropertyList(ListModule.Reverse(items));
            }

            internal static readonly CellPropertyListRule Instance = new CellPropertyListRule();
        }

        /// <summary>
        /// Same body as PropertyListRule: keyword at 1, items at 2 reversed into PropertyList.
        /// </summary>
        [global::System.Serializable]
        internal sealed class PropertyListAltRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal PropertyListAltRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var keyword = (string)parseState.GetInput(1);
                var items = (FSharpList<Ast.stmt>)parseState.GetInput(2);
                return Ast.stmt.NewPropertyList(ListModule.Reverse(items));
            }

            internal static readonly PropertyListAltRule Instance = new PropertyListAltRule();
        }

        /// <summary>
        /// Closes a dimension property list. Two keyword tokens sit at 1 and 2, and the items are
        /// at 3.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DimensionPropertyListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DimensionPropertyListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var dimensionKeyword = (string)parseState.GetInput(1);
                var propertiesKeyword = (string)parseState.GetInput(2);
                var items = (FSharpList<Ast.stmt>)parseState.GetInput(3);
                // Unlike PropertyList, the reversed items are first wrapped in a List node, and
                // DimensionPropertyList holds that node.
                return Ast.stmt.NewDimensionPropertyList(Ast.stmt.NewList(ListModule.Reverse(items)));
            }

            internal static readonly DimensionPropertyListRule Instance = new DimensionPropertyListRule();
        }

        /// <summary>
        /// Seeds a property list with its first item. The append rule below then conses later items
        /// onto the head.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SinglePropertyListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SinglePropertyListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var item = (Ast.stmt)parseState.GetInput(1);
                return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly SinglePropertyListRule Instance = new SinglePropertyListRule();
        }

        /// <summary>
        /// Adds the item at 3 to the list at 1, skipping the separator at 2. The result is
        /// newest-first until one of the closing rules reverses it.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AppendPropertyListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AppendPropertyListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var list = (FSharpList<Ast.stmt>)parseState.GetInput(1);
                var item = (Ast.stmt)parseState.GetInput(3);
                return FSharpList<Ast.stmt>.Cons(item, list);
            }

            internal static readonly AppendPropertyListRule Instance = new AppendPropertyListRule();
        }

        /// <summary>
        /// Turns the token text at position 1 into a CellPropertyListItem. The text is stored as
        /// is.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CellPropertyItemRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CellPropertyItemRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (string)parseState.GetInput(1);
                return Ast.stmt.NewCellPropertyListItem(name);
            }

            internal static readonly CellPropertyItemRule Instance = new CellPropertyItemRule();
        }

        /// <summary>
        /// Same action as CellPropertyItemRule, a separate object for another grammar alternative
        /// that yields the same node.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CellPropertyItemAltRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CellPropertyItemAltRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (string)parseState.GetInput(1);
                return Ast.stmt.NewCellPropertyListItem(name);
            }

            internal static readonly CellPropertyItemAltRule Instance = new CellPropertyItemAltRule();
        }

        /// <summary>
        /// Seeds an attribute list with one element. It has the same shape as the statement and
        /// property list seeds.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SingleAttributeListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SingleAttributeListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var item = (Ast.stmt)parseState.GetInput(1);
                return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly SingleAttributeListRule Instance = new SingleAttributeListRule();
        }

        /// <summary>
        /// Appends the attribute at 3 onto the head of the list at 1, so attributes accumulate
        /// newest-first.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AppendAttributeListRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AppendAttributeListRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var list = (FSharpList<Ast.stmt>)parseState.GetInput(1);
                var item = (Ast.stmt)parseState.GetInput(3);
                return FSharpList<Ast.stmt>.Cons(item, list);
            }

            internal static readonly AppendAttributeListRule Instance = new AppendAttributeListRule();
        }

        /// <summary>
        /// Wraps the token string at position 1 in an AttributeElement node.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AttributeElementRule : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AttributeElementRule()
            {
            }
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(name);
            }

            internal static readonly AttributeElementRule Instance = new AttributeElementRule();
        }

        [global::System.Serializable]
        internal sealed partial class DimensionPropertyListItemReduction2 : FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The constructor is empty and internal, so instances can only be created inside this
            /// assembly.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DimensionPropertyListItemReduction2()
            {
            }
        }
    }
}
