/*
 * Defines the statement node type for a parsed MDX syntax tree as an F# discriminated union, and
 * supplies case-by-case ordering routines for several of its cases. Every node carries an integer
 * tag. Factory methods build case instances, and matching Is properties test the tag against each
 * case's union index. The static Compare helpers cast two nodes of the same case and order them
 * lexicographically, field by field. They stop at the first field that differs, and child nodes
 * are compared recursively through CompareTo with the F# generic comparer. Boolean fields are
 * ordered with false before true.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Pelvazo.Mdx.Parser {
  public static partial class Ast {
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
    [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public abstract partial class stmt : global::System.IEquatable<global::Pelvazo.Mdx.Parser.Ast.stmt>, global::System.Collections.IStructuralEquatable, global::System.IComparable<global::Pelvazo.Mdx.Parser.Ast.stmt>, global::System.IComparable, global::System.Collections.IStructuralComparable {
      /// <summary>
      /// Case discriminator shared by every node. It is set once in the constructor and never
      /// changes, so a node's case is fixed for its lifetime. The attribute hides it from debugger
      /// variable views, which show the public Tag instead.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int _tag;
      /// <summary>
      /// Read-only view of the case index. Each Is property below compares it with one constant, so
      /// code that branches on Tag must use the same numbers the factory methods carry in their
      /// UnionCase attributes.
      /// </summary>
      public int Tag {
        get { return this._tag; }
      }
      /// <summary>
      /// Only code inside this assembly can call the internal constructor, so outside callers must
      /// go through the New factory methods to get a node. The DebuggerNonUserCode attribute lets
      /// the debugger step over it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal stmt(int _tag) {
        this._tag = _tag;
      }

      /// <summary>
      /// Union case 0. Builds a node from two child statements, kept in order as item1 and item2.
      /// The arguments are stored as given, and no null check is made here.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewActionBodyCube(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyCube(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 0, matching the index on NewActionBodyCube. It is hidden from
      /// debugger browsing, like every other Is property here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsActionBodyCube {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 0;}
      }

      /// <summary>
      /// Union case 1, and the only factory shown that takes a bool among its children. The flag
      /// sits second, and CompareActionBodyMembers compares it second as well: after item1 and
      /// before item3.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewActionBodyMembers(global::Pelvazo.Mdx.Parser.Ast.stmt item1, bool item2, global::Pelvazo.Mdx.Parser.Ast.stmt item3, global::Pelvazo.Mdx.Parser.Ast.stmt item4) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyMembers(item1, item2, item3, item4);
      }
      /// <summary>
      /// True only when Tag is 1.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsActionBodyMembers {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 1;}
      }

      /// <summary>
      /// Union case 2. Takes two child statements, stored in order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewActionBodyCells(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyCells(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 2.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsActionBodyCells {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 2;}
      }

      /// <summary>
      /// Union case 3. Takes two child statements, stored in order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewActionBodySet(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodySet(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 3.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsActionBodySet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 3;}
      }

      /// <summary>
      /// Union case 4. Takes two child statements, stored in order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewAlterCube(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.AlterCube(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 4.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAlterCube {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 4;}
      }

      /// <summary>
      /// Union case 5. Takes two child statements, stored in order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewAs(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.As(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 5.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAs {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 5;}
      }

      /// <summary>
      /// Union case 6. Wraps a single child statement.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewAsString(global::Pelvazo.Mdx.Parser.Ast.stmt item) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.AsString(item);
      }
      /// <summary>
      /// True only when Tag is 6.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAsString {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 6;}
      }

      /// <summary>
      /// Union case 7. Holds an immutable F# list of statements. An empty list is a valid argument,
      /// and the factory passes the list through without copying it into another collection.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 7)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewAttributeList(global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> item) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.AttributeList(item);
      }
      /// <summary>
      /// True only when Tag is 7.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAttributeList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 7;}
      }

      /// <summary>
      /// Union case 8. Holds raw text rather than a child node, so this case is a leaf of the tree.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 8)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewBracketedString(string item) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.BracketedString(item);
      }
      /// <summary>
      /// True only when Tag is 8.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsBracketedString {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 8;}
      }

      /// <summary>
      /// Union case 9. Takes three child statements, stored in order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 9)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewCallStatement(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2, global::Pelvazo.Mdx.Parser.Ast.stmt item3) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.CallStatement(item1, item2, item3);
      }
      /// <summary>
      /// True only when Tag is 9.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsCallStatement {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 9;}
      }

      /// <summary>
      /// Union case 10. Takes three child statements; compare with case 11, which takes only two.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 10)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewCaseSimpleStmt(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2, global::Pelvazo.Mdx.Parser.Ast.stmt item3) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.CaseSimpleStmt(item1, item2, item3);
      }
      /// <summary>
      /// True only when Tag is 10.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsCaseSimpleStmt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 10;}
      }

      /// <summary>
      /// Union case 11. Takes two child statements.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 11)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewCaseSearchStmt(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.CaseSearchStmt(item1, item2);
      }
      /// <summary>
      /// True only when Tag is 11.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsCaseSearchStmt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 11;}
      }

      /// <summary>
      /// Union case 12. Takes four child statements, and CompareUpdateCellCalculation orders this
      /// case by them in that same order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 12)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewUpdateCellCalculation(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2, global::Pelvazo.Mdx.Parser.Ast.stmt item3, global::Pelvazo.Mdx.Parser.Ast.stmt item4) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCellCalculation(item1, item2, item3, item4);
      }
      /// <summary>
      /// True only when Tag is 12.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsUpdateCellCalculation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 12;}
      }

      /// <summary>
      /// Union case 13. Takes four child statements, and CompareCellCalculationBodyClause orders
      /// this case by them in that same order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 13)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewCellCalculationBodyClause(global::Pelvazo.Mdx.Parser.Ast.stmt item1, global::Pelvazo.Mdx.Parser.Ast.stmt item2, global::Pelvazo.Mdx.Parser.Ast.stmt item3, global::Pelvazo.Mdx.Parser.Ast.stmt item4) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.CellCalculationBodyClause(item1, item2, item3, item4);
      }
      /// <summary>
      /// True only when Tag is 13.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsCellCalculationBodyClause {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this.Tag == 13;}
      }

      /// <summary>
      /// Union case 14. Holds an F# list of statements, like case 7.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 14)]
      public static global::Pelvazo.Mdx.Parser.Ast.stmt NewCellPropertyList(global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> item) {
        return new global::Pelvazo.Mdx.Parser.Ast.stmt.CellPropertyList(item);
      }
    }
    /// <summary>
    /// Orders two ActionBodyMembers nodes by their fields in declaration order: item1, then the
    /// bool item2, then item3, then item4. The first field that differs decides the result. Both
    /// arguments must really be this case, or the casts throw InvalidCastException. So the caller
    /// has to check that the tags already match before it gets here.
    /// </summary>
    internal static int CompareActionBodyMembers(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      // Both casts are needed to reach the case-specific fields item1 to item4, which the base
      // stmt type does not expose.
      global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyMembers thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyMembers)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyMembers objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.ActionBodyMembers)obj;
      int result1 = 0;
      // F# generic comparer, handed down so that child nodes are compared structurally, descending
      // through their own fields, rather than by reference.
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // Recursive comparison of the first child subtree. For nested nodes, this can walk a deep
      // part of the tree before any later field is looked at.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      // Any negative or positive result is returned as it is, without being reduced to -1 or 1.
      // Callers should test only the sign.
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Reached only when item1 is equal on both sides. The comparer is fetched again before
          // each field, and it is the same generic comparer every time.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          bool leftFlag = thisCast.item2;
          bool rightFlag = objCast.item2;
          int num;
          // The flags are mapped to 0 and 1, so false sorts before true. For example, left false
          // and right true gives 0 < 1, so the result is -1. Left true and right false fails that
          // test, and 1 > 0 gives 1. Equal flags give 0.
          if ((leftFlag ? 1 : 0) < (rightFlag ? 1 : 0)) {
            num = -1;
          }
          else {
            num = (leftFlag ? 1 : 0) > (rightFlag ? 1 : 0) ? 1 : 0;
          }
          // The flag result is always -1, 0 or 1. Unlike the subtree results, it has no other
          // magnitude.
          result2 = num;
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Only reached when item1 and the flag both tie. The third field, item3, breaks the
              // tie.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  // Last tiebreaker. Its result is returned directly, so two nodes whose fields
                  // all compare equal yield 0.
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Lexicographic ordering of two UpdateCellCalculation nodes over their four child statements,
    /// item1 through item4. Both arguments must be this case, or the casts throw.
    /// </summary>
    internal static int CompareUpdateCellCalculation(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCellCalculation thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCellCalculation)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCellCalculation objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCellCalculation)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // First key. A nonzero result here returns at once, and item2 to item4 are never examined.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // item2 breaks a tie on item1.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // item3 breaks a tie on item1 and item2.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // The item4 result is the final answer, whatever its sign.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Same field-by-field ordering for CellCalculationBodyClause: item1, item2, item3, then item4.
    /// The first nonzero result wins. Both arguments must be this case.
    /// </summary>
    internal static int CompareCellCalculationBodyClause(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.CellCalculationBodyClause thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.CellCalculationBodyClause)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.CellCalculationBodyClause objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.CellCalculationBodyClause)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // For example, if the item1 subtrees compare as -1, the method returns -1 without looking at
      // item2, item3 or item4.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Tie on item1, so the next key is item2.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Tie on item1 and item2, so the next key is item3.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // All earlier keys tie, so item4 decides.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders ContentDefinition nodes by item1, item2, item3 and item4 in turn. The casts require
    /// both arguments to be ContentDefinition instances.
    /// </summary>
    internal static int CompareContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.ContentDefinition thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.ContentDefinition)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.ContentDefinition objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.ContentDefinition)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // The sign of the first child subtree comparison settles the order unless it is 0.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Reached only on an item1 tie.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Reached only when item1 and item2 both tie.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // Final key. Returning its result directly means fully equal nodes compare as 0.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders CreateMember nodes lexicographically over item1 to item4. Both arguments must be
    /// CreateMember, or the casts throw InvalidCastException.
    /// </summary>
    internal static int CompareCreateMember(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.CreateMember thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.CreateMember)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.CreateMember objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.CreateMember)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // The first key is compared recursively through IStructuralComparable with the generic
      // comparer.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Tie on item1, so item2 is compared next.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Tie on item1 and item2, so item3 is compared next.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // The last key, item4, settles any remaining tie.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Takes already-typed Dimension arguments, so it does no casting itself, and the caller
    /// supplies nodes of the right case. The ordering uses item3, item4, item5 and item6 in that
    /// order. item1 and item2 take no part in this comparison, so two Dimension nodes that differ
    /// only there compare as 0.
    /// </summary>
    internal static int CompareDimension(global::Pelvazo.Mdx.Parser.Ast.stmt.Dimension thisCast, global::Pelvazo.Mdx.Parser.Ast.stmt.Dimension objCast, global::Microsoft.FSharp.Core.Unit unitVar) {
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item3;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item3;
      // First key is item3. A nonzero result returns at once.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // item4 breaks a tie on item3.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item4;
          fieldRight = objCast.item4;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // item5 breaks a tie on item3 and item4.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item5;
              fieldRight = objCast.item5;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // item6 is the last key. Its result is returned unchanged through result4.
                  gCompare = LanguagePrimitives.GenericComparer;
                  int result4 = 0;
                  fieldLeft = thisCast.item6;
                  fieldRight = objCast.item6;
                  result4 = fieldLeft.CompareTo(fieldRight, gCompare);
                  return result4;
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders GlobalCube nodes over item1 to item4. The first differing child decides the result.
    /// Both arguments must be GlobalCube, or the casts throw.
    /// </summary>
    internal static int CompareGlobalCube(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.GlobalCube thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.GlobalCube)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.GlobalCube objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.GlobalCube)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // A negative or positive result on item1 ends the comparison.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Tie on item1, so item2 is the next key.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Tie on item1 and item2, so item3 is the next key.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // Everything before ties, so item4 decides, and 0 here means the nodes are
                  // equal.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders LevelDefinition nodes by item1, item2, item3 and then item4. The casts require both
    /// arguments to be this case.
    /// </summary>
    internal static int CompareLevelDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.LevelDefinition thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.LevelDefinition)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.LevelDefinition objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.LevelDefinition)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // The first key's sign is final unless it is 0.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Reached only on an item1 tie.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Reached only on ties for item1 and item2.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // The final key's result is returned directly.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders MoveDimension nodes by three child statements and then a trailing bool flag, item4.
    /// The flag matters only when item1, item2 and item3 all compare equal. Both arguments must be
    /// MoveDimension, or the casts throw.
    /// </summary>
    internal static int CompareMoveDimension(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.MoveDimension thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.MoveDimension)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.MoveDimension objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.MoveDimension)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // A nonzero result on item1 returns immediately, so the flag is never read in that case.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // item2 breaks a tie on item1.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // item3 breaks a tie on item1 and item2.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // Only the boolean item4 remains. The comparer fetched on this line plays no
                  // part, because the flags are compared as 0 and 1 directly.
                  gCompare = LanguagePrimitives.GenericComparer;
                  int result4 = 0;
                  bool leftFlag = thisCast.item4;
                  bool rightFlag = objCast.item4;
                  int num;
                  // false sorts before true. For example, left false and right true yields -1,
                  // left true and right false yields 1, and matching flags yield 0, which makes
                  // the whole comparison 0.
                  if ((leftFlag ? 1 : 0) < (rightFlag ? 1 : 0)) {
                    num = -1;
                  }
                  else {
                    num = (leftFlag ? 1 : 0) > (rightFlag ? 1 : 0) ? 1 : 0;
                  }
                  result4 = num;
                  return result4;
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders UpdateClause nodes over four child statements, item1 to item4, stopping at the first
    /// nonzero result. Both arguments must be UpdateClause, or the casts throw
    /// InvalidCastException.
    /// </summary>
    internal static int CompareUpdateClause(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateClause thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateClause)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateClause objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateClause)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // The sign of the first key decides the order unless it is 0.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Tie on item1, so item2 is the next key.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Tie on item1 and item2, so item3 is the next key.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // item4 gives the final result, and 0 means all four children matched.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders UpdateCubeClause nodes by three child statements and then a bool item4. This has the
    /// same layout and ordering rule as MoveDimension. The casts require both arguments to be
    /// UpdateCubeClause.
    /// </summary>
    internal static int CompareUpdateCubeClause(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCubeClause thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCubeClause)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCubeClause objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.UpdateCubeClause)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // A nonzero result on item1 returns immediately.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // item2 breaks a tie on item1.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // item3 breaks a tie on item1 and item2.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // Tie on all three children, so the flag decides. The comparer obtained here
                  // goes unused for this key.
                  gCompare = LanguagePrimitives.GenericComparer;
                  int result4 = 0;
                  bool leftFlag = thisCast.item4;
                  bool rightFlag = objCast.item4;
                  int num;
                  // The flags are mapped to 0 and 1. For example, true against false gives 1 > 0,
                  // so the result is 1. The reverse gives -1, and equal flags give 0.
                  if ((leftFlag ? 1 : 0) < (rightFlag ? 1 : 0)) {
                    num = -1;
                  }
                  else {
                    num = (leftFlag ? 1 : 0) > (rightFlag ? 1 : 0) ? 1 : 0;
                  }
                  result4 = num;
                  return result4;
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Orders WithCellCalculation nodes lexicographically by item1, item2, item3 and item4. Both
    /// arguments must be this case, or the casts throw.
    /// </summary>
    internal static int CompareWithCellCalculation(global::Pelvazo.Mdx.Parser.Ast.stmt @this, global::Pelvazo.Mdx.Parser.Ast.stmt obj, global::Microsoft.FSharp.Core.Unit unitVar) {
      global::Pelvazo.Mdx.Parser.Ast.stmt.WithCellCalculation thisCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.WithCellCalculation)@this;
      global::Pelvazo.Mdx.Parser.Ast.stmt.WithCellCalculation objCast = (global::Pelvazo.Mdx.Parser.Ast.stmt.WithCellCalculation)obj;
      int result1 = 0;
      global::System.Collections.IComparer gCompare = LanguagePrimitives.GenericComparer;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldLeft = thisCast.item1;
      global::Pelvazo.Mdx.Parser.Ast.stmt fieldRight = objCast.item1;
      // The first child comparison settles the order unless it ties.
      result1 = fieldLeft.CompareTo(fieldRight, gCompare);
      if (result1 < 0) {
        return result1;
      }
      else {
        if (result1 > 0) {
          return result1;
        }
        else {
          // Reached only on an item1 tie.
          gCompare = LanguagePrimitives.GenericComparer;
          int result2 = 0;
          fieldLeft = thisCast.item2;
          fieldRight = objCast.item2;
          result2 = fieldLeft.CompareTo(fieldRight, gCompare);
          if (result2 < 0) {
            return result2;
          }
          else {
            if (result2 > 0) {
              return result2;
            }
            else {
              // Reached only when item1 and item2 both tie.
              gCompare = LanguagePrimitives.GenericComparer;
              int result3 = 0;
              fieldLeft = thisCast.item3;
              fieldRight = objCast.item3;
              result3 = fieldLeft.CompareTo(fieldRight, gCompare);
              if (result3 < 0) {
                return result3;
              }
              else {
                if (result3 > 0) {
                  return result3;
                }
                else {
                  // The last key. Returning it directly makes two nodes whose fields all match
                  // compare as 0.
                  gCompare = LanguagePrimitives.GenericComparer;
                  fieldLeft = thisCast.item4;
                  fieldRight = objCast.item4;
                  return fieldLeft.CompareTo(fieldRight, gCompare);
                }
              }
            }
          }
        }
      }
    }
  }

}
