/*
 * Builds and identifies syntax-tree nodes of the abstract stmt type for a run of cases, from
 * LevelDefinition through UpdateCubeClause. Each New method is a static factory that wraps its
 * arguments (child nodes, FSharpList sequences of nodes, strings or a bool) in a new nested case
 * object and returns it typed as the base stmt. Each Is property answers whether a node is that
 * case by comparing Tag with a fixed number, and the numbers here run from 53 to 90. Callers build
 * trees through the factories, then branch on the Is properties or Tag. No state is shared: every
 * factory call makes a fresh node, and the properties only read Tag.
 */
namespace Pelvazo.Mdx.Parser
{


    public static partial class Ast
    {
        public abstract partial class stmt : System.IEquatable<stmt>, System.Collections.IStructuralEquatable, System.IComparable<stmt>, System.IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Takes four child nodes in fixed positions, so the order in which a caller passes
            /// them decides which field each one fills in the LevelDefinition case.
            /// </summary>
            public static stmt NewLevelDefinition(stmt item1,stmt item2,stmt item3,stmt item4) { return new stmt.LevelDefinition(item1, item2, item3, item4); }
            
            /// <summary>
            /// DebuggerNonUserCode makes the debugger step over this getter, and DebuggerBrowsable
            /// Never hides the property from variable windows, so inspecting a node shows its data
            /// rather than dozens of flags; the same pair recurs on every Is property below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsLevelDefinition{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 53); } }

            /// <summary>
            /// The whole sequence of nodes is held as one FSharpList value, so an empty list is
            /// passed as FSharpList.Empty and still yields a List node.
            /// </summary>
            public static stmt NewList(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.List(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsList{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 54); } }

            /// <summary>
            /// Wraps exactly one child node; the nested case itself is created here, so a caller
            /// never calls its constructor directly.
            /// </summary>
            public static stmt NewMeasure(stmt item) { return new stmt.Measure(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMeasure{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 55); } }

            /// <summary>
            /// Has the same single-node shape as NewMeasure plus a second node, which keeps the two
            /// cases apart as distinct Tag values (55 and 56) rather than through an optional
            /// field.
            /// </summary>
            public static stmt NewMeasureAsString(stmt item1,stmt item2) { return new stmt.MeasureAsString(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMeasureAsString{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 56); } }

            /// <summary>
            /// Each Is property checks a single number, so a node whose Tag is 57 answers true to
            /// IsMeasureHidden and false to every other Is property in this file.
            /// </summary>
            public static stmt NewMeasureHidden(stmt item) { return new stmt.MeasureHidden(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMeasureHidden{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 57); } }

            public static stmt NewMeasureHiddenAsString(stmt item1,stmt item2) { return new stmt.MeasureHiddenAsString(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMeasureHiddenAsString{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 58); } }

            /// <summary>
            /// The returned object is typed as stmt, so code that needs the wrapped node must first
            /// check IsMemberDefinition (Tag 59) before treating it as this case.
            /// </summary>
            public static stmt NewMemberDefinition(stmt item) { return new stmt.MemberDefinition(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberDefinition{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 59); } }

            /// <summary>
            /// Holds its parts as an FSharpList of nodes rather than as separate fields, so a
            /// member path of any length becomes one node.
            /// </summary>
            public static stmt NewMemberExpression(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.MemberExpression(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberExpression{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 60); } }

            /// <summary>
            /// Two ordered child nodes; swapping the arguments gives a different, unequal node.
            /// </summary>
            public static stmt NewMemberFunction(stmt item1,stmt item2) { return new stmt.MemberFunction(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberFunction{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 61); } }

            /// <summary>
            /// Shares its name stem with MemberFunction but takes one node and answers to Tag 62,
            /// not 61, so the two must not be merged without changing both numbers.
            /// </summary>
            public static stmt NewMemberFunction2(stmt item) { return new stmt.MemberFunction2(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberFunction2{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 62); } }

            /// <summary>
            /// Mixes two single nodes with a trailing FSharpList of nodes, so the list may be empty
            /// while the first two fields are still set.
            /// </summary>
            public static stmt NewMemberFunctionBrackets(stmt item1,stmt item2,Microsoft.FSharp.Collections.FSharpList<stmt> item3) { return new stmt.MemberFunctionBrackets(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberFunctionBrackets{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 63); } }

            /// <summary>
            /// Same shape as NewMemberFunctionBrackets without the first node: one node followed by
            /// a list, answering to Tag 64.
            /// </summary>
            public static stmt NewMemberFunctionBrackets2(stmt item1,Microsoft.FSharp.Collections.FSharpList<stmt> item2) { return new stmt.MemberFunctionBrackets2(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberFunctionBrackets2{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 64); } }

            /// <summary>
            /// Wraps a list of nodes under Tag 65; it differs from List (54) and SetList (85) only
            /// in its case, so code must test the right Is property to tell them apart.
            /// </summary>
            public static stmt NewMemberList(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.MemberList(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMemberList{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 65); } }

            /// <summary>
            /// The fourth argument is a plain bool rather than a node, so that flag cannot be
            /// checked with any Is property and is set only at construction.
            /// </summary>
            public static stmt NewMoveDimension(stmt item1,stmt item2,stmt item3,bool item4) { return new stmt.MoveDimension(item1, item2, item3, item4); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsMoveDimension{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 66); } }

            /// <summary>
            /// One child node; IsNonEmptyClause is true only when Tag is 68 minus one, that is 67.
            /// </summary>
            public static stmt NewNonEmptyClause(stmt item) { return new stmt.NonEmptyClause(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNonEmptyClause{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 67); } }

            /// <summary>
            /// Takes FSharp Unit, so the case carries no real payload and callers pass the unit
            /// value just to build the node.
            /// </summary>
            public static stmt NewNull(Microsoft.FSharp.Core.Unit item) { return new stmt.Null(item); }

            /// <summary>
            /// Written over several lines, but it works like every other Is property: a single
            /// comparison of Tag with one constant.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNull
            {
                // Returns true only for Tag 68; a node built by NewNull is expected to report that
                // number.
                [System.Diagnostics.DebuggerNonUserCodeAttribute()]
                get { return (Tag == 68); }
            }

            /// <summary>
            /// Keeps the number as its source text in a string; no parsing or range checking takes
            /// place here, so overflowing or malformed digits pass through unchanged.
            /// </summary>
            public static stmt NewNumber(string item) { return new stmt.Number(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNumber{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 69); } }

            /// <summary>
            /// The string comes first and the node second, which is the reverse of NewProperty's
            /// order even though both take one of each.
            /// </summary>
            public static stmt NewOn(string item1, stmt item2) { return new stmt.On(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsOn{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 70); } }

            /// <summary>
            /// A string followed by two nodes; OnProperties answers to Tag 71, one above On, so the
            /// two must keep their own numbers.
            /// </summary>
            public static stmt NewOnProperties(string item1, stmt item2, stmt item3) { return new stmt.OnProperties(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsOnProperties{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 71); } }

            /// <summary>
            /// Takes a string and two operand nodes in fixed order, so left and right operands are
            /// told apart only by position.
            /// </summary>
            public static stmt NewOperation(string item1, stmt item2, stmt item3) { return new stmt.Operation(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsOperation{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 72); } }

            /// <summary>
            /// Wraps a single node, giving grouping its own case (Tag 73) distinct from the node
            /// inside it.
            /// </summary>
            public static stmt NewParenthesis(stmt item) { return new stmt.Parenthesis(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsParenthesis{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 73); } }

            /// <summary>
            /// One string and one node, in that order, tested by Tag 74.
            /// </summary>
            public static stmt NewProperty(string item1, stmt item2) { return new stmt.Property(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsProperty{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 74); } }

            /// <summary>
            /// Like the other list cases it keeps the whole FSharpList as a single field under its
            /// own Tag, here 75.
            /// </summary>
            public static stmt NewPropertyList(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.PropertyList(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsPropertyList{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 75); } }

            /// <summary>
            /// Wraps a list of nodes as one QueryStmtList node; because the list is a single field,
            /// the factory does nothing with its length, so an empty list also builds a node.
            /// </summary>
            public static stmt NewQueryStmtList(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.QueryStmtList(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsQueryStmtList{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 76); } }

            /// <summary>
            /// Pairs a string with a node in that order, and answers to Tag 77.
            /// </summary>
            public static stmt NewQuotedExpr(string item1, stmt item2) { return new stmt.QuotedExpr(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsQuotedExpr{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 77); } }

            /// <summary>
            /// Single child node; the case is identified by Tag 78.
            /// </summary>
            public static stmt NewRefreshCube(stmt item) { return new stmt.RefreshCube(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsRefreshCube{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 78); } }

            /// <summary>
            /// Two ordered child nodes under Tag 79; their positions decide which field each fills.
            /// </summary>
            public static stmt NewScope(stmt item1,stmt item2) { return new stmt.Scope(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsScope{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 79); } }

            /// <summary>
            /// Single child node, tested by comparing Tag with 80.
            /// </summary>
            public static stmt NewSelectCellCalculation(stmt item) { return new stmt.SelectCellCalculation(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSelectCellCalculation{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 80); } }

            /// <summary>
            /// The first argument is a list of nodes and the second a single node, so several items
            /// can come before one trailing part.
            /// </summary>
            public static stmt NewSelectStatement(Microsoft.FSharp.Collections.FSharpList<stmt> item1, stmt item2) { return new stmt.SelectStatement(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSelectStatement{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 81); } }

            /// <summary>
            /// Extends the SelectStatement shape with an extra leading list, giving two lists and
            /// one node in that order under Tag 82.
            /// </summary>
            public static stmt NewSelectStatementWith(Microsoft.FSharp.Collections.FSharpList<stmt> item1,Microsoft.FSharp.Collections.FSharpList<stmt> item2,stmt item3) { return new stmt.SelectStatementWith(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSelectStatementWith{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 82); } }

            /// <summary>
            /// Three ordered child nodes tested by Tag 83; arguments of the same type cannot be
            /// told apart at compile time, so passing them in the wrong order still compiles.
            /// </summary>
            public static stmt NewSessionCube(stmt item1,stmt item2,stmt item3) { return new stmt.SessionCube(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSessionCube{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 83); } }

            /// <summary>
            /// One node plus a bool flag; the flag is fixed at construction and has no Is property
            /// of its own.
            /// </summary>
            public static stmt NewSessionCubeDimFromClause(stmt item1, bool item2) { return new stmt.SessionCubeDimFromClause(item1, item2); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSessionCubeDimFromClause{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 84); } }

            /// <summary>
            /// A list of nodes kept under Tag 85; as with the other list cases, it differs from
            /// List and MemberList only in its Tag.
            /// </summary>
            public static stmt NewSetList(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.SetList(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsSetList{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 85); } }

            /// <summary>
            /// Stores the string as given; String (86) and StringConstant (87) both take one string
            /// and differ only in their case and Tag.
            /// </summary>
            public static stmt NewString(string item) { return new stmt.String(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsString{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 86); } }

            /// <summary>
            /// Same single-string shape as NewString, answering to Tag 87 instead of 86.
            /// </summary>
            public static stmt NewStringConstant(string item) { return new stmt.StringConstant(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsStringConstant{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 87); } }

            /// <summary>
            /// Takes a list of nodes rather than a string, so a string expression is built from
            /// parts that each are a node; tested by Tag 88.
            /// </summary>
            public static stmt NewStringExpression(Microsoft.FSharp.Collections.FSharpList<stmt> item) { return new stmt.StringExpression(item); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsStringExpression{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 88); } }

            /// <summary>
            /// Four ordered child nodes, all of type stmt, so the argument order is the only thing
            /// that tells them apart; tested by Tag 89.
            /// </summary>
            public static stmt NewUpdateClause(stmt item1,stmt item2,stmt item3,stmt item4) { return new stmt.UpdateClause(item1, item2, item3, item4); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsUpdateClause{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 89); } }

            /// <summary>
            /// Two nodes and a bool, in that order; IsUpdateCube is true only when Tag equals 90.
            /// </summary>
            public static stmt NewUpdateCube(stmt item1, stmt item2, bool item3) { return new stmt.UpdateCube(item1, item2, item3); }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsUpdateCube{ [System.Diagnostics.DebuggerNonUserCodeAttribute()] get { return (Tag == 90); } }

            /// <summary>
            /// Three nodes followed by a bool; like the other factories it returns a new
            /// UpdateCubeClause object typed as stmt.
            /// </summary>
            public static stmt NewUpdateCubeClause(stmt item1,stmt item2,stmt item3,bool item4) { return new stmt.UpdateCubeClause(item1, item2, item3, item4); }
        }
    }

}
