/*
 * Continues the nonTerminalId union with case-test and case-instance properties for tags 171 to
 * 177, plus ordering, equality and hashing that all depend only on the integer tag. Next come
 * single-instance FSharpFunc<IParseState, object> reduction actions. Each one reads the semantic
 * values of a rule's right-hand side by 1-based position through GetInput, unboxes them, and
 * returns the rule's value as object. Most pass one Ast.stmt through unchanged. Others wrap values
 * in Ast.stmt cases or build lists. SingleItemListReduction starts a list and
 * AppendToListReduction prepends to it, so the list is newest-first until ListReduction or
 * MemberListReduction reverses it once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public sealed partial class nonTerminalId : IEquatable<nonTerminalId>, IComparable<nonTerminalId>, IComparable, IStructuralEquatable, IStructuralComparable
    {
      /// <summary>
      /// True only when the stored tag is 171. Each case test compares against a fixed number, and
      /// that number must match the CompilationMapping number on the matching case property.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_GroupLevelName => Tag == 171;

      /// <summary>
      /// Returns a cached shared instance rather than a new object. These cases carry no data, and
      /// equality looks only at the tag, so one instance per case is enough.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 172)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_DimensionName => _unique_NONTERM_DimensionName;

      /// <summary>
      /// Same tag test for case 172. The rest of the cases down to 177 follow this pattern, each
      /// pairing a cached instance with a tag check.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_DimensionName => Tag == 172;

      [CompilationMapping(SourceConstructFlags.UnionCase, 173)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_NonReservedStrings => _unique_NONTERM_NonReservedStrings;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_NonReservedStrings => Tag == 173;

      [CompilationMapping(SourceConstructFlags.UnionCase, 174)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_FunctionParamaters => _unique_NONTERM_FunctionParamaters;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_FunctionParamaters => Tag == 174;

      [CompilationMapping(SourceConstructFlags.UnionCase, 175)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_Function => _unique_NONTERM_Function;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_Function => Tag == 175;

      [CompilationMapping(SourceConstructFlags.UnionCase, 176)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_AxisFunctionList => _unique_NONTERM_AxisFunctionList;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_AxisFunctionList => Tag == 176;

      [CompilationMapping(SourceConstructFlags.UnionCase, 177)]
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static nonTerminalId NONTERM_ActionFunctionStmt => _unique_NONTERM_ActionFunctionStmt;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public bool IsNONTERM_ActionFunctionStmt => Tag == 177;

      /// <summary>
      /// The tag is the only state the ordering, equality and hash members read, so two values with
      /// the same tag behave as identical everywhere below.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      public int Tag => _tag;

      [SpecialName]
      [DebuggerNonUserCode]
      internal object __DebugDisplay()
      {
        // Formats the value with F# structured printing ("%+0.8A") for the debugger view, so the
        // shown text comes from the F# printer, not from ToString.
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<nonTerminalId, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
      }

      public override string ToString()
      {
        // Uses the same structured printer with "%+A". The printed form is the case name, so
        // changing case names changes this output.
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<nonTerminalId, string>, Unit, string, string, nonTerminalId>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Orders by tag difference. For example, this at tag 175 against obj at tag 172 returns 175
      /// - 172 = 3, so this sorts after obj. A null argument sorts before any instance.
      /// </summary>
      public int CompareTo(nonTerminalId obj)
      {
        if ((object)this != null) {
          if ((object)obj != null) {
            int tag = _tag;
            int tag2 = obj._tag;
            if (tag == tag2) {
              return 0;
            }
            // Only the sign of the result matters to callers. With tags as small as 171 to 177 the
            // subtraction cannot overflow.
            return tag - tag2;
          }
          return 1;
        }
        // This branch gives two nulls a result of 0 and puts null before a non-null value, so null
        // behaves consistently on both sides.
        if ((object)obj != null) {
          return -1;
        }
        return 0;
      }

      public int CompareTo(object obj)
      {
        // The cast throws InvalidCastException when obj is some other type, while a null obj
        // passes through and compares as less than this.
        return CompareTo((nonTerminalId)obj);
      }

      /// <summary>
      /// The structural comparer argument is not consulted, so the result is the same tag
      /// difference as the typed overload, whatever comparer the caller supplies.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        // The cast happens before any check, so a non-nonTerminalId argument throws here instead
        // of returning an ordering.
        nonTerminalId nonTerminalId = (nonTerminalId)obj;
        if ((object)this != null) {
          if ((nonTerminalId)obj != null) {
            int tag = _tag;
            int tag2 = nonTerminalId._tag;
            if (tag == tag2) {
              return 0;
            }
            return tag - tag2;
          }
          return 1;
        }
        if ((nonTerminalId)obj != null) {
          return -1;
        }
        return 0;
      }

      /// <summary>
      /// The hash is the tag itself, so values that Equals treats as equal always hash alike.
      /// Distinct cases also never collide.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if ((object)this != null) {
          return _tag;
        }
        return 0;
      }

      public sealed override int GetHashCode()
      {
        // Delegates to the structural overload. That overload ignores the comparer, so the result
        // is just the tag.
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Uses "as" rather than a cast, so an argument of another type yields false instead of
      /// throwing as CompareTo(object) does.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if ((object)this != null) {
          nonTerminalId nonTerminalId = obj as nonTerminalId;
          if (nonTerminalId != null) {
            int tag = _tag;
            int tag2 = nonTerminalId._tag;
            return tag == tag2;
          }
          return false;
        }
        return (object)obj == null;
      }

      /// <summary>
      /// Typed equality reduces to comparing tags. Null equals only null, which keeps it consistent
      /// with CompareTo returning 0 for two nulls.
      /// </summary>
      public bool Equals(nonTerminalId obj)
      {
        if ((object)this != null) {
          if ((object)obj != null) {
            int tag = _tag;
            int tag2 = obj._tag;
            return tag == tag2;
          }
          return false;
        }
        return (object)obj == null;
      }

      public sealed override bool Equals(object obj)
      {
        // A null or foreign-typed argument fails the "as" test and returns false before the typed
        // overload runs.
        nonTerminalId nonTerminalId = obj as nonTerminalId;
        if (nonTerminalId != null) {
          return Equals(nonTerminalId);
        }
        return false;
      }
    }

    /// <summary>
    /// Reduction for the start rule. Instead of returning a value, it ends parsing by raising the
    /// library's Accept exception carrying the finished statement.
    /// </summary>
    [Serializable]
    internal sealed class AcceptStatementReduction : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// One shared instance serves every reduction of this rule because the action keeps no
      /// fields. The other actions expose their Instance fields in the same way.
      /// </summary>
      internal static readonly AcceptStatementReduction Instance = new AcceptStatementReduction();

      [DebuggerNonUserCode]
      internal AcceptStatementReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // Position 1 is the statement symbol of the start rule. If the stored value is not an
        // Ast.stmt, UnboxGeneric throws here and Accept is never raised.
        Ast.stmt stmt = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        // Control leaves through the exception, so the statement reaches the caller only through
        // Accept's payload.
        throw new Accept(stmt);
      }
    }

    /// <summary>
    /// Pass-through action: the rule's value is the Ast.stmt at position 1, unchanged.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction1 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction1 Instance = new StatementReduction1();

      [DebuggerNonUserCode]
      internal StatementReduction1()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // Unboxing checks the type, so a symbol value that is not an Ast.stmt fails here rather
        // than further up the tree.
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Same single-child pass-through as StatementReduction1, for another alternative of a
    /// statement rule.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction2 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction2 Instance = new StatementReduction2();

      [DebuggerNonUserCode]
      internal StatementReduction2()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Another pass-through of position 1, so this rule adds no node of its own.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction3 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction3 Instance = new StatementReduction3();

      [DebuggerNonUserCode]
      internal StatementReduction3()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Pass-through. Wrapping here would add a tree level that consumers matching on Ast.stmt would
    /// then have to handle.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction4 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction4 Instance = new StatementReduction4();

      [DebuggerNonUserCode]
      internal StatementReduction4()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Pass-through of the single child statement.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction5 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction5 Instance = new StatementReduction5();

      [DebuggerNonUserCode]
      internal StatementReduction5()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Pass-through of the single child statement.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction6 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction6 Instance = new StatementReduction6();

      [DebuggerNonUserCode]
      internal StatementReduction6()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    [Serializable]
    internal sealed class MemberListReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly MemberListReduction Instance = new MemberListReduction();

      [DebuggerNonUserCode]
      internal MemberListReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // Position 1 holds the list built by SingleItemListReduction and AppendToListReduction,
        // newest item first.
        FSharpList<Ast.stmt> foldBackState = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        // Reverses once to restore source order. For example, members a, b, c accumulate as [c; b;
        // a] and become [a; b; c] inside MemberList.
        return Ast.stmt.NewMemberList(ListModule.Reverse(foldBackState));
      }
    }

    /// <summary>
    /// Pass-through of the statement at position 1.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction7 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction7 Instance = new StatementReduction7();

      [DebuggerNonUserCode]
      internal StatementReduction7()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Pass-through of the statement at position 1.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction8 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction8 Instance = new StatementReduction8();

      [DebuggerNonUserCode]
      internal StatementReduction8()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    [Serializable]
    internal sealed class FreezeReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly FreezeReduction Instance = new FreezeReduction();

      [DebuggerNonUserCode]
      internal FreezeReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        string ident = (string)parseState.GetInput(1);
        // The statement to freeze sits at position 2.
        Ast.stmt parTree = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        // Only that statement goes into the Freeze node.
        return Ast.stmt.NewFreeze(parTree);
      }
    }

    [Serializable]
    internal sealed class ScopeReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly ScopeReduction Instance = new ScopeReduction();

      [DebuggerNonUserCode]
      internal ScopeReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // The scoped statement sits at position 3 of the rule.
        Ast.stmt stmt = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        string ident = (string)parseState.GetInput(5);
        // The second Scope slot gets a Null node built with a null argument.
        // ScopeWithTwoStatementsReduction fills the same slot with a real statement, so consumers
        // must handle both forms.
        return Ast.stmt.NewScope(stmt, Ast.stmt.NewNull(null));
      }
    }

    [Serializable]
    internal sealed class ScopeWithTwoStatementsReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly ScopeWithTwoStatementsReduction Instance = new ScopeWithTwoStatementsReduction();

      [DebuggerNonUserCode]
      internal ScopeWithTwoStatementsReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // The two statements come from positions 3 and 6, and the other positions are not read.
        // Changing the rule's layout means changing these indexes.
        Ast.stmt stmt = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        Ast.stmt stmt2 = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        string s = (string)parseState.GetInput(8);
        // Builds the same Scope case as the one-statement form, but with both slots taken from the
        // input.
        return Ast.stmt.NewScope(stmt, stmt2);
      }
    }

    [Serializable]
    internal sealed class ListReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly ListReduction Instance = new ListReduction();

      [DebuggerNonUserCode]
      internal ListReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // Reverses the newest-first accumulator so the List node holds items in source order, just
        // as MemberListReduction does.
        FSharpList<Ast.stmt> foldBackState = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        return Ast.stmt.NewList(ListModule.Reverse(foldBackState));
      }
    }

    /// <summary>
    /// Starts the accumulator for a list rule. Every list passes through here first, so it is never
    /// empty.
    /// </summary>
    [Serializable]
    internal sealed class SingleItemListReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly SingleItemListReduction Instance = new SingleItemListReduction();

      [DebuggerNonUserCode]
      internal SingleItemListReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        // Produces a one-element F# list, such as [a], which AppendToListReduction then extends.
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }
    }

    [Serializable]
    internal sealed class AppendToListReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly AppendToListReduction Instance = new AppendToListReduction();

      [DebuggerNonUserCode]
      internal AppendToListReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // The list so far is at position 1 and the new item at position 3. Position 2 is not read.
        FSharpList<Ast.stmt> foldBackState = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // Cons prepends in constant time, so [a] followed by b becomes [b; a]. This is why the
        // final list must be reversed exactly once.
        return FSharpList<Ast.stmt>.Cons(item, foldBackState);
      }
    }

    /// <summary>
    /// Pass-through of the statement at position 1.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction9 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction9 Instance = new StatementReduction9();

      [DebuggerNonUserCode]
      internal StatementReduction9()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    /// <summary>
    /// Pass-through of the statement at position 1.
    /// </summary>
    [Serializable]
    internal sealed class StatementReduction10 : FSharpFunc<IParseState, object>
    {
      internal static readonly StatementReduction10 Instance = new StatementReduction10();

      [DebuggerNonUserCode]
      internal StatementReduction10()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }
    }

    [Serializable]
    internal sealed class StringReduction : FSharpFunc<IParseState, object>
    {
      internal static readonly StringReduction Instance = new StringReduction();

      [DebuggerNonUserCode]
      internal StringReduction()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        // The token value at position 1 must be a string, or the cast throws InvalidCastException.
        string x = (string)parseState.GetInput(1);
        // Wraps the raw text in a String node without trimming or checking it.
        return Ast.stmt.NewString(x);
      }
    }

    /// <summary>
    /// Wraps the statement at position 1 in a DataDefinitionStatement node, marking it as one of
    /// the data-definition forms.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction1 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction1 Instance = new DataDefinitionReduction1();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction1()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same wrapping as DataDefinitionReduction1, for another alternative.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction2 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction2 Instance = new DataDefinitionReduction2();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction2()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same DataDefinitionStatement wrapping of position 1.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction3 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction3 Instance = new DataDefinitionReduction3();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction3()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same DataDefinitionStatement wrapping of position 1.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction4 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction4 Instance = new DataDefinitionReduction4();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction4()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same DataDefinitionStatement wrapping of position 1.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction5 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction5 Instance = new DataDefinitionReduction5();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction5()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same DataDefinitionStatement wrapping of position 1.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction6 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction6 Instance = new DataDefinitionReduction6();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction6()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    /// <summary>
    /// Same DataDefinitionStatement wrapping of position 1. All seven produce the same node shape,
    /// so consumers cannot tell which alternative matched.
    /// </summary>
    [Serializable]
    internal sealed class DataDefinitionReduction7 : FSharpFunc<IParseState, object>
    {
      internal static readonly DataDefinitionReduction7 Instance = new DataDefinitionReduction7();

      [DebuggerNonUserCode]
      internal DataDefinitionReduction7()
      {
      }

      public override object Invoke(IParseState parseState)
      {
        Ast.stmt x = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return Ast.stmt.NewDataDefinitionStatement(x);
      }
    }

    [Serializable]
    internal sealed partial class DataDefinitionStatementReduction8 : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// Takes no arguments and stores nothing, like the stateless single-instance actions above.
      /// </summary>
      [DebuggerNonUserCode]
      internal DataDefinitionStatementReduction8()
      {
      }
    }
  }
}
