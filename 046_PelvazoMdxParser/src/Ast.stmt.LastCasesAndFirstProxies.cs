/*
 * Adds five more cases of the F# union stmt, plus the debugger proxies for the first twelve tags.
 * Each case class passes a fixed integer tag to the stmt base constructor and keeps its payload in
 * readonly fields, which it exposes through Item properties. The CompilationMapping attributes
 * pair that tag with each field's position, so F# reflection can match properties to case and
 * slot. Each proxy wraps one case object and re-exposes that object's internal fields as named
 * properties, which the debugger shows in place of the hidden raw fields. A case's
 * DebuggerTypeProxy attribute, its proxy's constructor parameter type and the mapping tag all have
 * to agree.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
namespace Pelvazo.Mdx.Parser
{
  public static partial class Ast
  {
    public abstract partial class stmt : IEquatable<stmt>, IComparable<stmt>, IComparable, IStructuralEquatable, IStructuralComparable
    {
      /// <summary>
      /// Serializable lets this case be serialized along with the rest of the tree. The display
      /// string comes from __DebugDisplay, and the expanded view comes from FunctionYtdProxy rather
      /// than from the raw fields.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof (stmt.FunctionYtdProxy))]
      [SpecialName]
      public class FunctionYtd : stmt
      {
        /// <summary>
        /// Hidden from the debugger so that the watch view shows the Item property instead of this
        /// field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 249 passed to the base must equal the tag in the Item mapping below; otherwise
        /// reflection would report the field under a different case. Cases with one field use the
        /// names item and Item without a number, as this one does.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionYtd(Unit item)
          : base(249)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 0 of case 249. A Unit payload has only one value, so this case carries no data and
        /// is told apart from other cases by its tag alone.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 249, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Case with tag 250, holding three strings and a list of child statements.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof (stmt.VbaFunctionProxy))]
      [SpecialName]
      public class VbaFunction : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<stmt> item4;

        /// <summary>
        /// Stores all four arguments as given, with no null or empty check, so a null string or
        /// list reaches the getters unchanged.
        /// </summary>
        [DebuggerNonUserCode]
        internal VbaFunction(string item1, string item2, string item3, FSharpList<stmt> item4)
          : base(250)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }

        /// <summary>
        /// Field indexes 0 to 3 follow the constructor's parameter order. Reordering the parameters
        /// without renumbering these attributes would misalign field positions for reflection.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 250, 0)]
        [DebuggerNonUserCode]
        public string Item1
        {
          [DebuggerNonUserCode] get
          {
            return this.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 250, 1)]
        [DebuggerNonUserCode]
        public string Item2
        {
          [DebuggerNonUserCode] get
          {
            return this.item2;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 250, 2)]
        [DebuggerNonUserCode]
        public string Item3
        {
          [DebuggerNonUserCode] get
          {
            return this.item3;
          }
        }

        /// <summary>
        /// FSharpList is immutable, so two nodes can share one child list without either being able
        /// to change the other's children.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 250, 3)]
        [DebuggerNonUserCode]
        public FSharpList<stmt> Item4
        {
          [DebuggerNonUserCode] get
          {
            return this.item4;
          }
        }
      }

      /// <summary>
      /// Case with tag 251. It has the same string-plus-list shape as CustomMemberFunctionBrackets
      /// with tag 252, so code that must tell the two apart has to test the case type or tag, not
      /// the shape of the payload.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof (stmt.CustomFunctionProxy))]
      [SpecialName]
      public class CustomFunction : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<stmt> item2;

        /// <summary>
        /// Tag 251 here matches both mapping attributes below, at field positions 0 and 1.
        /// </summary>
        [DebuggerNonUserCode]
        internal CustomFunction(string item1, FSharpList<stmt> item2)
          : base(251)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 251, 0)]
        [DebuggerNonUserCode]
        public string Item1
        {
          [DebuggerNonUserCode] get
          {
            return this.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 251, 1)]
        [DebuggerNonUserCode]
        public FSharpList<stmt> Item2
        {
          [DebuggerNonUserCode] get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Tag 248 is lower than the 249 used by FunctionYtd, although this class comes later. Tags
      /// are fixed numbers and do not follow declaration order, so a new case needs an unused
      /// number rather than the next position.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof (stmt.FunctionWtdProxy))]
      [SpecialName]
      public class FunctionWtd : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Like FunctionYtd, this case stores only a Unit and differs from it only by tag: 248
        /// here, 249 there.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionWtd(Unit item)
          : base(248)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 248, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Case with tag 252, holding a string and a list of child statements.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof (stmt.CustomMemberFunctionBracketsProxy))]
      [SpecialName]
      public class CustomMemberFunctionBrackets : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<stmt> item2;

        /// <summary>
        /// The internal constructor keeps creation of this case inside the assembly. Both fields
        /// are kept as passed.
        /// </summary>
        [DebuggerNonUserCode]
        internal CustomMemberFunctionBrackets(string item1, FSharpList<stmt> item2)
          : base(252)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 252, 0)]
        [DebuggerNonUserCode]
        public string Item1
        {
          [DebuggerNonUserCode] get
          {
            return this.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 252, 1)]
        [DebuggerNonUserCode]
        public FSharpList<stmt> Item2
        {
          [DebuggerNonUserCode] get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// The debugger creates this proxy with the ActionBodyCube being inspected. Each property
      /// reads the object's internal field on access, so the view always shows the object's current
      /// fields instead of a snapshot.
      /// </summary>
      [SpecialName]
      internal class ActionBodyCubeProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.ActionBodyCube _obj;

        [DebuggerNonUserCode]
        public ActionBodyCubeProxy(stmt.ActionBodyCube obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// Tag 0, field 0. Repeating the case's tag and field position keeps the proxy's properties
        /// aligned with those of the case.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 0's neighbour, tag 1: four fields in order, the second a bool rather than a
      /// stmt.
      /// </summary>
      [SpecialName]
      internal class ActionBodyMembersProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.ActionBodyMembers _obj;

        [DebuggerNonUserCode]
        public ActionBodyMembersProxy(stmt.ActionBodyMembers obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// The index in each mapping attribute is the field's position, 0 to 3. It must stay in
        /// step with the item1 to item4 fields read here.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        [DebuggerNonUserCode]
        public bool Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 2)]
        [DebuggerNonUserCode]
        public stmt Item3
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item3;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 3)]
        [DebuggerNonUserCode]
        public stmt Item4
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item4;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 2, exposing its two stmt fields in order.
      /// </summary>
      [SpecialName]
      internal class ActionBodyCellsProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.ActionBodyCells _obj;

        [DebuggerNonUserCode]
        public ActionBodyCellsProxy(stmt.ActionBodyCells obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 3, exposing its two stmt fields in order.
      /// </summary>
      [SpecialName]
      internal class ActionBodySetProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.ActionBodySet _obj;

        [DebuggerNonUserCode]
        public ActionBodySetProxy(stmt.ActionBodySet obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 4, exposing its two stmt fields in order.
      /// </summary>
      [SpecialName]
      internal class AlterCubeProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.AlterCube _obj;

        [DebuggerNonUserCode]
        public AlterCubeProxy(stmt.AlterCube obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 5, exposing its two stmt fields in order.
      /// </summary>
      [SpecialName]
      internal class AsProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.As _obj;

        [DebuggerNonUserCode]
        public AsProxy(stmt.As obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 6. The case has a single field, so the field is named item and the property
      /// Item, with no number.
      /// </summary>
      [SpecialName]
      internal class AsStringProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.AsString _obj;

        [DebuggerNonUserCode]
        public AsStringProxy(stmt.AsString obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// Returns a stmt, not a string, even though the case is named AsString.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        [DebuggerNonUserCode]
        public stmt Item
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 7, whose single field is a list of statements.
      /// </summary>
      [SpecialName]
      internal class AttributeListProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.AttributeList _obj;

        [DebuggerNonUserCode]
        public AttributeListProxy(stmt.AttributeList obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// The list is returned as is, so the debugger can expand its elements, each one shown
        /// through its own case's proxy.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        [DebuggerNonUserCode]
        public FSharpList<stmt> Item
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 8, whose single field is a string.
      /// </summary>
      [SpecialName]
      internal class BracketedStringProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.BracketedString _obj;

        [DebuggerNonUserCode]
        public BracketedStringProxy(stmt.BracketedString obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 9, exposing three stmt fields at positions 0 to 2.
      /// </summary>
      [SpecialName]
      internal class CallStatementProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.CallStatement _obj;

        [DebuggerNonUserCode]
        public CallStatementProxy(stmt.CallStatement obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 9, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 9, 2)]
        [DebuggerNonUserCode]
        public stmt Item3
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item3;
          }
        }
      }

      /// <summary>
      /// Proxy for tag 10, exposing three stmt fields at positions 0 to 2.
      /// </summary>
      [SpecialName]
      internal class CaseSimpleStmtProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.CaseSimpleStmt _obj;

        [DebuggerNonUserCode]
        public CaseSimpleStmtProxy(stmt.CaseSimpleStmt obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 10, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 10, 1)]
        [DebuggerNonUserCode]
        public stmt Item2
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item2;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 10, 2)]
        [DebuggerNonUserCode]
        public stmt Item3
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item3;
          }
        }
      }

      [SpecialName]
      internal partial class CaseSearchStmtProxy
      {
        /// <summary>
        /// Holds a reference to the inspected CaseSearchStmt, so the proxy adds no copy of the
        /// node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal stmt.CaseSearchStmt _obj;

        [DebuggerNonUserCode]
        public CaseSearchStmtProxy(stmt.CaseSearchStmt obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// Field 0 of tag 11. The class is declared partial, so further properties for this case
        /// can sit in other declarations of the same class.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 11, 0)]
        [DebuggerNonUserCode]
        public stmt Item1
        {
          [DebuggerNonUserCode] get
          {
            return this._obj.item1;
          }
        }
      }
    }
  }
}
