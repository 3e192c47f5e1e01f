/*
 * Builds and tests the statement nodes of this parser's syntax tree, which is one F# union type,
 * stmt, covering union cases 14 to 52 here. Each static New… method passes its arguments, in
 * order, to the constructor of a nested case class and returns the object typed as the abstract
 * stmt. Callers therefore hold one node type for every shape and tell the shapes apart through the
 * Is… properties, each of which compares the instance's Tag with one fixed number. A factory's
 * CompilationMapping number and the constant in its matching Is… property are the same value, and
 * the two must change together.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Ast
  {
    public abstract partial class stmt : System.IEquatable<Ast.stmt>, System.Collections.IStructuralEquatable, System.IComparable<Ast.stmt>, System.IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// True only when Tag is 14. The two debugger attributes keep this flag out of variable
        /// windows and have the debugger step over it, so inspecting a node shows its contents
        /// rather than a long column of Is… flags.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCellPropertyList
        {
          // The getter does no work beyond one integer compare on the current instance, so it
          // cannot fail and allocates nothing.
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Example: a node whose Tag is 14 gives true here. A node whose Tag is 15 gives false
            // here and makes IsCellPropertyListItem true instead.
            return this.Tag == 14;
          }
        }

        /// <summary>
        /// The number 15 names the union case this factory builds. Any tool reading
        /// CompilationMapping relies on it matching the constant that IsCellPropertyListItem
        /// compares Tag against.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 15)]
        public static Ast.stmt NewCellPropertyListItem(string item)
        {
          // The string goes straight to the case constructor with no null or empty check in this
          // method. Any checking has to happen in the caller or in the constructor.
          return new Ast.stmt.CellPropertyListItem(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCellPropertyListItem
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 15. Each Is… constant in this file is distinct, so for any Tag value at most
            // one of these properties is true.
            return this.Tag == 15;
          }
        }

        /// <summary>
        /// ClearCalculations wraps a single child stmt, which is how the tree nests: a case may
        /// hold any other case, including another ClearCalculations.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 16)]
        public static Ast.stmt NewClearCalculations(Ast.stmt item)
        {
          // The result is typed as stmt rather than as ClearCalculations. A caller who needs the
          // child must first check IsClearCalculations or Tag and then cast.
          return new Ast.stmt.ClearCalculations(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsClearCalculations
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Example: a node with Tag 16 gives true here, and the neighbouring
            // IsCellPropertyListItem (15) and IsContentDefinition (17) give false.
            return this.Tag == 16;
          }
        }

        /// <summary>
        /// ContentDefinition takes four stmt children of the same static type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 17)]
        public static Ast.stmt NewContentDefinition(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4)
        {
          // item1 to item4 are forwarded in the order received. Swapping two arguments at a call
          // site still compiles but builds a different tree, so call sites must keep this
          // positional order.
          return new Ast.stmt.ContentDefinition(item1, item2, item3, item4);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsContentDefinition
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            return this.Tag == 17;
          }
        }

        /// <summary>
        /// CreateAction mixes two string leaves with one stmt subtree, so part of this node is
        /// plain text and part is further tree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 18)]
        public static Ast.stmt NewCreateAction(string item1, string item2, Ast.stmt item3)
        {
          return new Ast.stmt.CreateAction(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateAction
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 18.
            return this.Tag == 18;
          }
        }

        /// <summary>
        /// Case 19 pairs two stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 19)]
        public static Ast.stmt NewCreateCellCalculation(Ast.stmt item1, Ast.stmt item2)
        {
          // No check is made here that the children are of any particular case; a node of any Tag
          // is accepted for either argument.
          return new Ast.stmt.CreateCellCalculation(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateCellCalculation
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 19.
            return this.Tag == 19;
          }
        }

        /// <summary>
        /// Case 20, two stmt children, built the same way as case 19 but under a different Tag, so
        /// the two are told apart only by Tag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 20)]
        public static Ast.stmt NewCreateDimension(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.CreateDimension(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateDimension
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            return this.Tag == 20;
          }
        }

        /// <summary>
        /// CreateKPI takes its two strings first and its two stmt children last; the constructor
        /// receives them in that same order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 21)]
        public static Ast.stmt NewCreateKPI(string item1, string item2, Ast.stmt item3, Ast.stmt item4)
        {
          return new Ast.stmt.CreateKPI(item1, item2, item3, item4);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateKPI
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 21.
            return this.Tag == 21;
          }
        }

        /// <summary>
        /// CreateMember, like ContentDefinition, takes four stmt children, and their order at the
        /// call site is the only thing that fixes each child's role.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 22)]
        public static Ast.stmt NewCreateMember(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4)
        {
          return new Ast.stmt.CreateMember(item1, item2, item3, item4);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateMember
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 22.
            return this.Tag == 22;
          }
        }

        /// <summary>
        /// Case 23, three stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 23)]
        public static Ast.stmt NewCreateSet(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3)
        {
          return new Ast.stmt.CreateSet(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateSet
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 23.
            return this.Tag == 23;
          }
        }

        /// <summary>
        /// Case 24, two stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 24)]
        public static Ast.stmt NewCreateSubcube(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.CreateSubcube(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCreateSubcube
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 24.
            return this.Tag == 24;
          }
        }

        /// <summary>
        /// CubeMember holds only two strings and no subtree, so a node of this case is a leaf of
        /// the tree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 25)]
        public static Ast.stmt NewCubeMember(string item1, string item2)
        {
          return new Ast.stmt.CubeMember(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCubeMember
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 25.
            return this.Tag == 25;
          }
        }

        /// <summary>
        /// DataDefinitionStatement wraps one stmt, adding one level above whatever node it is
        /// given.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 26)]
        public static Ast.stmt NewDataDefinitionStatement(Ast.stmt item)
        {
          return new Ast.stmt.DataDefinitionStatement(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDataDefinitionStatement
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 26.
            return this.Tag == 26;
          }
        }

        /// <summary>
        /// Case 27 wraps one stmt in the same way as case 26, and is distinguished from it only by
        /// Tag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 27)]
        public static Ast.stmt NewDataManipulationStatement(Ast.stmt item)
        {
          return new Ast.stmt.DataManipulationStatement(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDataManipulationStatement
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 27.
            return this.Tag == 27;
          }
        }

        /// <summary>
        /// Dimension takes six stmt children, the most of any factory in this file. All six share
        /// one type, so a misordered call is not caught at compile time.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 28)]
        public static Ast.stmt NewDimension(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4, Ast.stmt item5, Ast.stmt item6)
        {
          // Forwarded unchanged and in order as item1 to item6.
          return new Ast.stmt.Dimension(item1, item2, item3, item4, item5, item6);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDimension
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 28.
            return this.Tag == 28;
          }
        }

        /// <summary>
        /// Case 29, one stmt child.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 29)]
        public static Ast.stmt NewDimensionPropertyList(Ast.stmt item)
        {
          return new Ast.stmt.DimensionPropertyList(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDimensionPropertyList
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 29.
            return this.Tag == 29;
          }
        }

        /// <summary>
        /// Case 30, one stmt child.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 30)]
        public static Ast.stmt NewDrillthroughStatement(Ast.stmt item)
        {
          return new Ast.stmt.DrillthroughStatement(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDrillthroughStatement
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 30.
            return this.Tag == 30;
          }
        }

        /// <summary>
        /// Cases 31, 32 and 33 all build drillthrough-named nodes from stmt children: two, two and
        /// three of them. The shapes differ only in Tag and arity.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 31)]
        public static Ast.stmt NewDrillthroughStatementAttributes(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.DrillthroughStatementAttributes(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDrillthroughStatementAttributes
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 31.
            return this.Tag == 31;
          }
        }

        /// <summary>
        /// Case 32 has the same arity and argument types as case 31, so picking the wrong factory
        /// is invisible to the compiler; only the resulting Tag differs.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 32)]
        public static Ast.stmt NewDrillthroughStatementMaxRows(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.DrillthroughStatementMaxRows(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDrillthroughStatementMaxRows
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 32.
            return this.Tag == 32;
          }
        }

        /// <summary>
        /// Case 33, three stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 33)]
        public static Ast.stmt NewDrillthroughStatementMaxRowsAttributes(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3)
        {
          return new Ast.stmt.DrillthroughStatementMaxRowsAttributes(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDrillthroughStatementMaxRowsAttributes
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 33.
            return this.Tag == 33;
          }
        }

        /// <summary>
        /// Case 34, two strings and no subtree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 34)]
        public static Ast.stmt NewDropAction(string item1, string item2)
        {
          return new Ast.stmt.DropAction(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropAction
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 34.
            return this.Tag == 34;
          }
        }

        /// <summary>
        /// The third argument is a plain bool forwarded as is. This node holds two strings and a
        /// flag, with no child stmt.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 35)]
        public static Ast.stmt NewDropCellCalculation(string item1, string item2, bool item3)
        {
          return new Ast.stmt.DropCellCalculation(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropCellCalculation
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 35.
            return this.Tag == 35;
          }
        }

        /// <summary>
        /// Case 36 takes two stmt children followed by a bool, in the same flag-last position as
        /// case 35.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 36)]
        public static Ast.stmt NewDropDimension(Ast.stmt item1, Ast.stmt item2, bool item3)
        {
          return new Ast.stmt.DropDimension(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropDimension
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 36.
            return this.Tag == 36;
          }
        }

        /// <summary>
        /// Case 37, two strings, a leaf like case 34 but with its own Tag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 37)]
        public static Ast.stmt NewDropKpi(string item1, string item2)
        {
          return new Ast.stmt.DropKpi(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropKpi
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 37.
            return this.Tag == 37;
          }
        }

        /// <summary>
        /// Cases 38, 39 and 40 each wrap a single stmt and differ only in the Tag they carry.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 38)]
        public static Ast.stmt NewDropMember(Ast.stmt item)
        {
          return new Ast.stmt.DropMember(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropMember
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 38.
            return this.Tag == 38;
          }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 39)]
        public static Ast.stmt NewDropSet(Ast.stmt item)
        {
          return new Ast.stmt.DropSet(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropSet
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 39.
            return this.Tag == 39;
          }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 40)]
        public static Ast.stmt NewDropSubcube(Ast.stmt item)
        {
          return new Ast.stmt.DropSubcube(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDropSubcube
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 40.
            return this.Tag == 40;
          }
        }

        /// <summary>
        /// Case 41 wraps one stmt.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 41)]
        public static Ast.stmt NewElseStmt(Ast.stmt item)
        {
          return new Ast.stmt.ElseStmt(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsElseStmt
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 41.
            return this.Tag == 41;
          }
        }

        /// <summary>
        /// Case 42 pairs one string with one stmt subtree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 42)]
        public static Ast.stmt NewExternalFunctionIdentifier(string item1, Ast.stmt item2)
        {
          return new Ast.stmt.ExternalFunctionIdentifier(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsExternalFunctionIdentifier
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 42.
            return this.Tag == 42;
          }
        }

        /// <summary>
        /// Case 43 wraps one stmt.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 43)]
        public static Ast.stmt NewFreeze(Ast.stmt item)
        {
          return new Ast.stmt.Freeze(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsFreeze
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 43.
            return this.Tag == 43;
          }
        }

        /// <summary>
        /// Case 44, three stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 44)]
        public static Ast.stmt NewFromSubcube(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3)
        {
          return new Ast.stmt.FromSubcube(item1, item2, item3);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsFromSubcube
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 44.
            return this.Tag == 44;
          }
        }

        /// <summary>
        /// Function takes one stmt and an FSharpList of stmt, so the second part can hold any
        /// number of nodes. An F# list is immutable, so the node cannot see later changes through
        /// the list it was given. An empty list is allowed by the type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 45)]
        public static Ast.stmt NewFunction(Ast.stmt item1, FSharpList<Ast.stmt> item2)
        {
          // The list is forwarded without any length check, so a Function node with an empty list
          // can be built here.
          return new Ast.stmt.Function(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsFunction
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 45.
            return this.Tag == 45;
          }
        }

        /// <summary>
        /// Case 46 holds a single string and no subtree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 46)]
        public static Ast.stmt NewAttributeElement(string item)
        {
          return new Ast.stmt.AttributeElement(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsAttributeElement
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 46.
            return this.Tag == 46;
          }
        }

        /// <summary>
        /// Case 47 wraps one stmt and, unlike case 45, takes no list.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 47)]
        public static Ast.stmt NewFunctionNoParamaters(Ast.stmt item)
        {
          return new Ast.stmt.FunctionNoParamaters(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsFunctionNoParamaters
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 47.
            return this.Tag == 47;
          }
        }

        /// <summary>
        /// Case 48, four stmt children, forwarded in order like the other four-child cases.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 48)]
        public static Ast.stmt NewGlobalCube(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4)
        {
          return new Ast.stmt.GlobalCube(item1, item2, item3, item4);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsGlobalCube
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 48.
            return this.Tag == 48;
          }
        }

        /// <summary>
        /// Case 49, two stmt children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 49)]
        public static Ast.stmt NewGroupingEntity(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.GroupingEntity(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsGroupingEntity
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 49.
            return this.Tag == 49;
          }
        }

        /// <summary>
        /// If takes two stmt children, and their order at the call site fixes which child plays
        /// which role.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 50)]
        public static Ast.stmt NewIf(Ast.stmt item1, Ast.stmt item2)
        {
          return new Ast.stmt.If(item1, item2);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsIf
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 50.
            return this.Tag == 50;
          }
        }

        /// <summary>
        /// Key wraps one stmt. KeyList, built by the next factory, instead holds an FSharpList of
        /// stmt.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 51)]
        public static Ast.stmt NewKey(Ast.stmt item)
        {
          return new Ast.stmt.Key(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsKey
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Example: a node with Tag 51 gives true here, while IsKeyList, which tests 52, gives
            // false for it.
            return this.Tag == 51;
          }
        }

        /// <summary>
        /// The last case here, 52, takes an FSharpList of stmt directly, so its length can be zero
        /// or more.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 52)]
        public static Ast.stmt NewKeyList(FSharpList<Ast.stmt> item)
        {
          // The list goes to the constructor as received, with no check on its length or on the
          // cases of its elements.
          return new Ast.stmt.KeyList(item);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsKeyList
        {
          [System.Diagnostics.DebuggerNonUserCodeAttribute]
          get
          {
            // Case 52, the highest constant tested in this file. A Tag above 52 or below 14 makes
            // every property here false.
            return this.Tag == 52;
          }
        }
    }
  }
}
