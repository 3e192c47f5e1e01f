/*
 * Provides the reduction actions that an FSharp.Text.Parsing LALR parser runs when it reduces
 * rules for drillthrough, update-cube and select statements, their attribute and clause lists,
 * WITH definitions and FROM clauses. Each action is a stateless FSharpFunc. Its Invoke reads the
 * values of the rule's symbols through IParseState.GetInput, counting from 1, unboxes them, and
 * returns a new Ast stmt node or list as object. List rules prepend each new item to the list from
 * the previous reduction, so lists grow newest-first, and an enclosing action calls
 * ListModule.Reverse to restore source order. Optional parts that a rule omits become Null nodes.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;
using Pelvazo.Mdx;
using static Pelvazo.Mdx.Parser.Ast;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class DrillThroughStatementReduction3 : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// The statement node comes from input 2 and the list from input 4. Reverse assumes the list
      /// was built newest-first, as the list actions below build theirs. For example, items A, B, C
      /// arrive as [C; B; A] and are stored inside the List node as [A; B; C]. If the list were
      /// already in source order, this step would flip it.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewDrillthroughStatementAttributes(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(4)))));

      /// <summary>
      /// Stored as object rather than as the concrete type, so a caller has to cast it back to
      /// FSharpFunc&lt;IParseState, object&gt; before invoking it. The action keeps no state, so
      /// this one instance can serve every reduction of its rule.
      /// </summary>
      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.DrillThroughStatementReduction3();
    }

    /// <summary>
    /// Serializable permits binary serialization of the action. It has no instance fields, so
    /// nothing beyond its type is recorded.
    /// </summary>
    [Serializable]
    internal sealed class DrillThroughStatementReduction4 : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// DebuggerNonUserCode makes the debugger step over this empty constructor when only user
      /// code is being debugged.
      /// </summary>
      [DebuggerNonUserCode]
      internal DrillThroughStatementReduction4()
      {
      }

      /// <summary>
      /// The argument order does not follow the input order: the node's first argument is read from
      /// input 4 and its second from input 3. Swapping the two GetInput calls would silently put
      /// each node in the other field. Input 6 is the list, reversed into source order as in
      /// DrillThroughStatementReduction3.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewDrillthroughStatementMaxRowsAttributes(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(6)))));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.DrillThroughStatementReduction4();
    }

    /// <summary>
    /// With SetOfAttributesAndMeasuresListReduction2 this forms a left-recursive list. Its value at
    /// every step is an FSharpList&lt;stmt&gt;, never a bare stmt, so every consumer must unbox it
    /// as a list.
    /// </summary>
    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresListReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresListReduction1()
      {
      }

      /// <summary>
      /// Starts a reversed accumulator with a single item; the rule that extends it (SetOfAttributesAndMeasuresListReduction2) depends on
      /// this shape.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      /// <summary>
      /// One shared instance, like the other actions; calling it again returns a fresh single-item
      /// list each time.
      /// </summary>
      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresListReduction1();
    }

    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresListReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresListReduction2()
      {
      }

      /// <summary>
      /// Input 1 is the list built so far and input 3 is the new item. Input 2 is never read, so
      /// the symbol between them adds nothing to the value. Prepending costs constant time whatever
      /// the list's length, but the list grows newest-first: after items A, B, C the value is [C;
      /// B; A].
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresListReduction2();
    }

    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresReduction1()
      {
      }

      /// <summary>
      /// Passes the stmt at input 1 through unchanged. The single symbol's value becomes the value
      /// of the enclosing nonterminal with no wrapping node, so callers cannot tell afterwards that
      /// this rule was involved.
      /// </summary>
      public override object Invoke(IParseState parseState) => LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresReduction1();
    }

    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresReduction2()
      {
      }

      /// <summary>
      /// A one-argument call: the name token is at input 1 and the argument is at input 3, past the
      /// opening bracket. SetOfAttributesAndMeasuresReduction3 and SetOfAttributesAndMeasuresReduction4 use the same shape and differ only in how the name is tagged.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionName(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresReduction2();
    }

    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresReduction3 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresReduction3()
      {
      }

      /// <summary>
      /// Same shape as SetOfAttributesAndMeasuresReduction2, except that the name node is the
      /// FunctionUniqueName case. Only input 3 is read, so the node records which kind of name
      /// matched but no name text.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionUniqueName(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresReduction3();
    }

    [Serializable]
    internal sealed class SetOfAttributesAndMeasuresReduction4 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SetOfAttributesAndMeasuresReduction4()
      {
      }

      /// <summary>
      /// The FunctionUnaryOperator case. The argument again comes from input 3, so this rule must
      /// keep its argument at the same position as the other two forms, or the index has to change
      /// with it.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionUnaryOperator(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SetOfAttributesAndMeasuresReduction4();
    }

    /// <summary>
    /// Builds an UpdateCube node whose second field is always a List node wrapping the clauses,
    /// never a bare list. Code walking the tree must unwrap it.
    /// </summary>
    [Serializable]
    internal sealed class UpdateCubeStatementReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeStatementReduction1()
      {
      }

      /// <summary>
      /// The trailing false tells this form apart from UpdateCubeStatementReduction2, which passes true and whose rule has one
      /// extra leading symbol, shifting the cube from input 2 to 3 and the clause list from 4 to 5.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(4)))), false);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeStatementReduction1();
    }

    [Serializable]
    internal sealed class UpdateCubeStatementReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeStatementReduction2()
      {
      }

      /// <summary>
      /// Every input index is one higher than in UpdateCubeStatementReduction1 because of the extra leading symbol, and the
      /// flag is true. If either rule changes length, its indexes must be updated.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(5)))), true);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeStatementReduction2();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseListReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseListReduction1()
      {
      }

      /// <summary>
      /// Starts the update-cube clause list with a single clause. When the clause list rule
      /// matches, the statement therefore always receives at least one clause.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseListReduction1();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseListReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseListReduction2()
      {
      }

      /// <summary>
      /// Same reversed accumulation as SetOfAttributesAndMeasuresListReduction2, here for update-cube clauses; UpdateCubeStatementReduction1 and UpdateCubeStatementReduction2 reverse it back
      /// into source order.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseListReduction2();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseReduction1()
      {
      }

      /// <summary>
      /// The optional third part is absent in this rule, so a Null node fills its place; UpdateCubeClauseReduction2 is the
      /// same clause with the third part read from input 4. Downstream code has to treat Null as
      /// "not given" rather than expect a missing field.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCubeClause(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewNull(null), false);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseReduction1();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseReduction2()
      {
      }

      /// <summary>
      /// Unlike UpdateCubeClauseReduction1, the third field is read from input 4 instead of being a
      /// Null node. Input 2 is skipped in both forms, and both pass false as the final flag.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCubeClause(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), false);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseReduction2();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction1()
      {
      }

      /// <summary>
      /// Wraps the raw token value at input 1 in a String node. The (string) cast throws
      /// InvalidCastException if the token at that position carries some other type.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction1();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction2()
      {
      }

      /// <summary>
      /// Identical to UpdateCubeClauseAttributeDefReduction1. Each alternative rule has its own
      /// action even when the value is the same, so the resulting String node does not record which
      /// alternative matched.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction2();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction3 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction3()
      {
      }

      /// <summary>
      /// Same String node as UpdateCubeClauseAttributeDefReduction1, taken from the token at input
      /// 1; any change to how these nodes are built must be repeated in every such alternative.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction3();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction4 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction4()
      {
      }

      /// <summary>
      /// Again a plain String node from input 1. Input 1 must carry a string here too, or the cast
      /// fails at parse time.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction4();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction5 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction5()
      {
      }

      /// <summary>
      /// The token text at input 1 becomes a String node combined with input 3 under a "BY"
      /// operation. UpdateCubeClauseAttributeDefReduction7 builds exactly the same shape for a different rule.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewOperation("BY", stmt.NewString((string)parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction5();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction6 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction6()
      {
      }

      /// <summary>
      /// Another alternative that yields a String node from input 1. It sits between the two BY
      /// forms, so its output cannot be told apart from UpdateCubeClauseAttributeDefReduction1's.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction6();
    }

    [Serializable]
    internal sealed class UpdateCubeClauseAttributeDefReduction7 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal UpdateCubeClauseAttributeDefReduction7()
      {
      }

      /// <summary>
      /// Same Operation node as UpdateCubeClauseAttributeDefReduction5. The operator text is the
      /// literal "BY" and is not read from the input, so input 2 contributes nothing. For example,
      /// token x with expression e yields Operation("BY", String x, e).
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewOperation("BY", stmt.NewString((string)parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.UpdateCubeClauseAttributeDefReduction7();
    }

    [Serializable]
    internal sealed class SelectStatementReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectStatementReduction1()
      {
      }

      /// <summary>
      /// Input 1 is handed to the node as is, with no Reverse, so whatever produces it must already
      /// be in source order. Input 2 is the from clause.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewSelectStatement(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectStatementReduction1();
    }

    [Serializable]
    internal sealed class SelectStatementReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectStatementReduction2()
      {
      }

      /// <summary>
      /// The WITH variant: input 1 is the list of definitions, already in source order if it came
      /// through WithExpressionReduction1 or SelectExpressionReduction2, input 2 is the axis list and input 3 the from clause. SelectStatementReduction1 is the same
      /// without definitions.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewSelectStatementWith(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectStatementReduction2();
    }

    [Serializable]
    internal sealed class WithExpressionReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal WithExpressionReduction1()
      {
      }

      /// <summary>
      /// Skips input 1 and reverses the newest-first list at input 2 here.
      /// SelectStatementReduction2 therefore receives the definitions in source order and does no
      /// reversing itself.
      /// </summary>
      public override object Invoke(IParseState parseState) => ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.WithExpressionReduction1();
    }

    [Serializable]
    internal sealed class SelectExpressionReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectExpressionReduction1()
      {
      }

      /// <summary>
      /// An empty alternative. It reads no inputs and yields an empty list rather than null, so any
      /// consumer that unboxes this value as FSharpList&lt;stmt&gt; still gets a valid list.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Empty;

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectExpressionReduction1();
    }

    [Serializable]
    internal sealed class SelectExpressionReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectExpressionReduction2()
      {
      }

      /// <summary>
      /// Same step as WithExpressionReduction1: input 2 is reversed and input 1 ignored. For
      /// example, [C; B; A] becomes [A; B; C].
      /// </summary>
      public override object Invoke(IParseState parseState) => ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectExpressionReduction2();
    }

    [Serializable]
    internal sealed class FromExpressionReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal FromExpressionReduction1()
      {
      }

      /// <summary>
      /// Only the subcube at input 2 is present; both optional trailing parts are Null. FromExpressionReduction2, FromExpressionReduction3 and
      /// FromExpressionReduction4 fill the second part, the third part, or both, from inputs 3 and 4, and the argument
      /// position, not the input index, decides which field each one lands in.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewNull(null), stmt.NewNull(null));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.FromExpressionReduction1();
    }

    [Serializable]
    internal sealed class FromExpressionReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal FromExpressionReduction2()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewNull(null));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.FromExpressionReduction2();
    }

    [Serializable]
    internal sealed class FromExpressionReduction3 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal FromExpressionReduction3()
      {
      }

      /// <summary>
      /// Example: subcube S at input 2 and part P at input 3 yield FromSubcube(S, Null, P). Here
      /// input 3 fills the third field, whereas in FromExpressionReduction2 it fills the second.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewNull(null), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.FromExpressionReduction3();
    }

    [Serializable]
    internal sealed class FromExpressionReduction4 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal FromExpressionReduction4()
      {
      }

      /// <summary>
      /// All three fields are filled: FromSubcube(input 2, input 3, input 4). No Null node is
      /// produced in this form.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.FromExpressionReduction4();
    }

    [Serializable]
    internal sealed class SelectWithClauseListReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectWithClauseListReduction1()
      {
      }

      /// <summary>
      /// Starts the WITH clause list with one clause. Unlike the other list rules, its extending
      /// rule reads the next item from input 2, not input 3.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectWithClauseListReduction1();
    }

    [Serializable]
    internal sealed class SelectWithClauseListReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectWithClauseListReduction2()
      {
      }

      /// <summary>
      /// Input 1 is the accumulated list and input 2 is the next clause, which directly follows the
      /// list in this rule. Definitions A, B arrive as [B; A], and an enclosing action reverses
      /// them.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectWithClauseListReduction2();
    }

    [Serializable]
    internal sealed class SelectWithClauseReduction1 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectWithClauseReduction1()
      {
      }

      /// <summary>
      /// Wraps only input 3 in a SelectCellCalculation node. Inputs 1 and 2 are not read, so only
      /// the third symbol of the rule reaches the tree.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewSelectCellCalculation(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectWithClauseReduction1();
    }

    [Serializable]
    internal sealed class SelectWithClauseReduction2 : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal SelectWithClauseReduction2()
      {
      }

      /// <summary>
      /// Builds a WithMember node from input 2 and input 4. The third field is a Null node because
      /// this rule supplies no value for it, so later code must treat Null there as "not given".
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewWithMember(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), stmt.NewNull(null));

      internal static readonly object Instance = new Pelvazo.Mdx.Parser.Pars.SelectWithClauseReduction2();
    }

    [Serializable]
    internal sealed partial class WithMemberPropertiesRule : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// Empty parameterless constructor. With no instance state, a single instance of this action
      /// can serve every reduction of its rule.
      /// </summary>
      [DebuggerNonUserCode]
      internal WithMemberPropertiesRule()
      {
      }
    }
  }
}
