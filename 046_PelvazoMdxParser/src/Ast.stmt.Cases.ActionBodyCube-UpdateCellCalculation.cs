/*
 * Defines thirteen case classes of the stmt syntax-tree union and the object-level equality and
 * hashing they all share. Each case is an immutable node whose child statements, list, flag or
 * string sit in readonly fields set once by an internal constructor. Each constructor passes its
 * own number, 0 through 12 in the order declared here, to the stmt constructor. The
 * CompilationMapping attributes repeat that number with each field's position so F# reflection can
 * find the case and its fields. Equality and hashing go through stmt's typed and comparer-taking
 * overloads, so the cases have no overrides of their own.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;


namespace Pelvazo.Mdx.Parser
{
  public static partial class Ast
  {
    public abstract partial class stmt : IEquatable<stmt>, IComparable<stmt>, IComparable, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable
    {
      /// <summary>
      /// Sealed so no case class can replace it. It only chooses the comparer, F#'s generic
      /// equality comparer, and hands it to the overload that takes an IEqualityComparer, so any
      /// change to how nodes hash belongs in that overload.
      /// </summary>
      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }
      
      /// <summary>
      /// Sealed so every case uses this one object-level equality and a subclass cannot alter it.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        // The as-cast yields null both for a null argument and for any object that is not a stmt,
        // and any case class counts as a stmt. Both of those cases fall to the false branch
        // instead of throwing.
        var obj2 = (obj as stmt);
        if (obj2 != null)
        {
          // A matching object goes to the strongly typed Equals(stmt) overload, so the
          // case-by-case comparison lives there and not here.
          return this.Equals(obj2);
        }
        else
        {
          return false;
        }
      }
      
      /// <summary>
      /// Case 0, holding two child statements. The debugger shows it through the named proxy type
      /// and through the text __DebugDisplay() returns, printed without quotes because of the nq
      /// specifier.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.ActionBodyCubeDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class ActionBodyCube : stmt
      {
        /// <summary>
        /// Internal, so nodes of this case can only be built inside this assembly. It passes 0 to
        /// the stmt constructor, matching case number 0 in the attributes below, and stores the
        /// children as given, null included, since nothing is checked.
        /// </summary>
        [DebuggerNonUserCode()]
        internal ActionBodyCube(stmt item1, stmt item2) : base(0)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        /// <summary>
        /// Hidden from debugger windows so the value shows once, through the property or proxy.
        /// Being readonly, it never changes after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        /// <summary>
        /// Marks this as field 0 of case 0. F# reflection uses these indexes to order a case's
        /// values, so they must follow the constructor's parameter order.
        /// </summary>
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 1, the only case here with a bool, stored between its first child statement and its
      /// last two.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.ActionBodyMembersDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class ActionBodyMembers : stmt
      {
        /// <summary>
        /// Passes 1 to the base. Parameter order here is the field order 0 to 3 that the property
        /// attributes record.
        /// </summary>
        [DebuggerNonUserCode()]
        internal ActionBodyMembers(stmt item1, bool item2, stmt item3, stmt item4) : base(1)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        /// <summary>
        /// A plain bool, so unlike the stmt fields it can never be null and carries a true or false
        /// value rather than a subtree.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool item2;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        public bool Item2 => this.item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 1, 2)]
        public stmt Item3 => this.item3;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 1, 3)]
        public stmt Item4 => this.item4;
      }
      
      /// <summary>
      /// Case 2, with the same two-child shape as case 0. Nodes of the two cases stay distinct
      /// because each passes a different number to the base.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.ActionBodyCellsDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class ActionBodyCells : stmt
      {
        [DebuggerNonUserCode()]
        internal ActionBodyCells(stmt item1, stmt item2) : base(2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 3, another two-child node. Its field indexes are 0 and 1 under case number 3.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.ActionBodySetDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class ActionBodySet : stmt
      {
        [DebuggerNonUserCode()]
        internal ActionBodySet(stmt item1, stmt item2) : base(3)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 4, two child statements. Like every case, its fields are readonly, so rebuilding the
      /// node is the only way to change a child.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.AlterCubeDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class AlterCube : stmt
      {
        [DebuggerNonUserCode()]
        internal AlterCube(stmt item1, stmt item2) : base(4)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 5, pairing two child statements in constructor order.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.AsDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class As : stmt
      {
        [DebuggerNonUserCode()]
        internal As(stmt item1, stmt item2) : base(5)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 6, wrapping a single child statement.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.AsStringDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class AsString : stmt
      {
        [DebuggerNonUserCode()]
        internal AsString(stmt item) : base(6)
        {
          this.item = item;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item;
        
        /// <summary>
        /// With one field the property is named Item rather than Item1, and its mapping is field 0
        /// of case 6.
        /// </summary>
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public stmt Item => this.item;
      }
      
      /// <summary>
      /// Case 7, holding an F# list of statements. An empty list is stored like any other. Because
      /// F# lists are immutable, the node's contents stay fixed after construction.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.AttributeListDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class AttributeList : stmt
      {
        /// <summary>
        /// Passes 7 to the base and stores the list reference itself, without copying it or
        /// checking for null.
        /// </summary>
        [DebuggerNonUserCode()]
        internal AttributeList(FSharpList<stmt> item) : base(7)
        {
          this.item = item;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<stmt> item;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public FSharpList<stmt> Item => this.item;
      }
      
      /// <summary>
      /// Case 8, the only case here that holds a string instead of child nodes. A null or empty
      /// string is stored as given.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.BracketedStringDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class BracketedString : stmt
      {
        [DebuggerNonUserCode()]
        internal BracketedString(string item) : base(8)
        {
          this.item = item;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public string Item => this.item;
      }
      
      /// <summary>
      /// Case 9, three child statements in constructor order.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.CallStatementDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class CallStatement : stmt
      {
        /// <summary>
        /// Passes 9 to the base. The three arguments become fields 0, 1 and 2 of case 9, as the
        /// property attributes record.
        /// </summary>
        [DebuggerNonUserCode()]
        internal CallStatement(stmt item1, stmt item2, stmt item3) : base(9)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 9, 1)]
        public stmt Item2 => this.item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 9, 2)]
        public stmt Item3 => this.item3;
      }
      
      /// <summary>
      /// Case 10, three child statements. It has the same shape as case 9 but is told apart by its
      /// case number.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.CaseSimpleStmtDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class CaseSimpleStmt : stmt
      {
        [DebuggerNonUserCode()]
        internal CaseSimpleStmt(stmt item1, stmt item2, stmt item3) : base(10)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 10, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 10, 1)]
        public stmt Item2 => this.item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 10, 2)]
        public stmt Item3 => this.item3;
      }
      
      /// <summary>
      /// Case 11, two child statements.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.CaseSearchStmtDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class CaseSearchStmt : stmt
      {
        [DebuggerNonUserCode()]
        internal CaseSearchStmt(stmt item1, stmt item2) : base(11)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 11, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 11, 1)]
        public stmt Item2 => this.item2;
      }
      
      /// <summary>
      /// Case 12, the highest number here, holding four child statements.
      /// </summary>
      [DebuggerTypeProxyAttribute(typeof(stmt.UpdateCellCalculationDebugTypeProxy))]
      [DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [Serializable()]
      [SpecialName()]
      public class UpdateCellCalculation : stmt
      {
        /// <summary>
        /// Passes 12 to the base and stores the four children in order, without null checks.
        /// </summary>
        [DebuggerNonUserCode()]
        internal UpdateCellCalculation(stmt item1, stmt item2, stmt item3, stmt item4) : base(12)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        
        /// <summary>
        /// Field positions 0 to 3 of case 12 follow the constructor's order. Reordering the
        /// parameters without updating these indexes would give reflection the values in the wrong
        /// order.
        /// </summary>
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 12, 0)]
        public stmt Item1 => this.item1;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 12, 1)]
        public stmt Item2 => this.item2;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 12, 2)]
        public stmt Item3 => this.item3;
        
        [DebuggerNonUserCode()]
        [CompilationMapping(SourceConstructFlags.Field, 12, 3)]
        public stmt Item4 => this.item4;
      }
    }
  }
}
