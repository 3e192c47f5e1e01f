/*
 * Turns the right-hand symbols of matched grammar rules into MDX syntax tree values. Each sealed
 * class is a stateless FSharpFunc that takes the parser state, reads the values of the rule's
 * symbols by 1-based slot through GetInput, casts or unboxes them to string, stmt or FSharpList of
 * stmt, and returns the result boxed as object. Statement and property lists grow one Cons at a
 * time with the newest item at the head; the CreateMember and CreateKPI actions reverse their
 * lists into source order, wrap them in List nodes, and put a Null node in any absent part so
 * those nodes keep a fixed shape. Name lists of one to three parts are built directly in source
 * order and never reversed. Each class exposes one static Instance, and because Invoke reads
 * nothing but its argument, that instance can serve every reduction of its rule.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;

[assembly: System.Reflection.AssemblyTitleAttribute("Pelvazo.Mdx.Parser")]
[assembly: System.Reflection.AssemblyProductAttribute("Pelvazo.Mdx.Parser")]
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.28")]
[assembly: System.Reflection.AssemblyFileVersionAttribute("1.0.28.0")]
namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class GlobalCubeGrpMixedElementReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// This is a reduction action for a rule whose value is its first right-hand symbol. GetInput
      /// counts from 1, so slot 1 is the leftmost symbol. The result is returned as object because
      /// the parser tables hold every semantic value boxed.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // UnboxGeneric throws InvalidCastException if slot 1 holds anything other than an
        // Ast.stmt, so the grammar must give that symbol the stmt type.
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      /// <summary>
      /// The action keeps no state, so this one shared instance serves every reduction of its rule.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedElementReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedElementReduction1();
    }
    
    /// <summary>
    /// This is a second pass-through action with the same body as
    /// GlobalCubeGrpMixedElementReduction1. It returns the stmt at slot 1 unchanged, so the rule
    /// yields the inner statement with no wrapper node added around it.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class GlobalCubeGrpMixedElementReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// The constructor is internal, takes nothing and sets nothing. The static Instance field
      /// below supplies a ready-made object, so no allocation is needed per reduction, and the
      /// attribute tells the debugger to step over this body.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal GlobalCubeGrpMixedElementReduction2()
      {
      }
      /// <summary>
      /// Overriding FSharpFunc's Invoke lets this object be applied as an ordinary function from
      /// IParseState to a boxed semantic value.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // No new node is created here. The slot 1 value is only checked for type and handed back,
        // so the tree keeps the very node that the inner rule produced.
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      /// <summary>
      /// The class declares no instance fields, so this single readonly object carries nothing from
      /// one reduction to the next.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedElementReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedElementReduction2();
    }
    
    /// <summary>
    /// This starts a statement list with a single element.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class GlobalCubeMemberListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal GlobalCubeMemberListReduction1()
      {
      }
      /// <summary>
      /// This is the base case of the statement list, and it runs before any
      /// GlobalCubeMemberListReduction2 step adds to the list it returns.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // Slot 1 holds the first statement in source order, so it ends up at the tail once later
        // items are pushed in front of it: after s1, s2 and s3 it is the last element of [s3; s2;
        // s1].
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
        // This is a one-element list. Later items are pushed onto its head by GlobalCubeMemberListReduction2, so the list
        // grows newest first.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      /// <summary>
      /// This is a shared instance: Invoke reads only its argument, so reusing the object across
      /// parses carries no state over.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberListReduction1();
    }
    
    /// <summary>
    /// This extends a statement list: slot 1 is the list so far and slot 3 is the new statement.
    /// Slot 2 is not read.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class GlobalCubeMemberListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal GlobalCubeMemberListReduction2()
      {
      }
      /// <summary>
      /// This runs once for each additional item, so a list of n statements takes one
      /// GlobalCubeMemberListReduction1 call followed by n−1 calls of this action.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // Slot 1 must already hold an FSharpList of stmt, as returned by either list action. A
        // bare stmt in that slot would make UnboxGeneric throw InvalidCastException.
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> list = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(1));
        // Slot 3 holds the newly parsed statement, which comes after all of slot 1's items in the
        // source.
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // Cons puts the newest statement at the head. After statements s1, s2 and s3 the list is
        // [s3; s2; s1], so getting source order back takes a reversal, as the CreateMember and
        // CreateKPI actions do with their lists.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, list);
      }
      /// <summary>
      /// This is one shared instance for every extension step. The list itself is passed through
      /// the slots, never kept in the object.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberListReduction2();
    }
    
    /// <summary>
    /// This wraps the definition found at slot 2 in a MemberDefinition node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class GlobalCubeMemberDefReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal GlobalCubeMemberDefReduction1()
      {
      }
      /// <summary>
      /// The result has exactly one child, the stmt from slot 2, so each reduction of this rule
      /// adds one level of nesting above the definition.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt definition = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(2));
        // Wrapping the definition instead of returning it gives it its own union case, so the tree
        // can tell a member definition apart from the bare statement it contains.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewMemberDefinition(definition);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberDefReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeMemberDefReduction1();
    }
    
    /// <summary>
    /// This builds an alias as an "AS" operation.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class DefaultMemberReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal DefaultMemberReduction1()
      {
      }
      /// <summary>
      /// Slot 1 is the alias text and slot 3 is the aliased expression. Slot 2 lies between them
      /// and is not read.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // The alias arrives as a raw string and becomes a String node below, so both operands
        // passed to NewOperation are stmt values.
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // The operand order is the name first, as a String node, and then the expression from slot
        // 3.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewOperation("AS", global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(name), expression);
      }
      /// <summary>
      /// This is a shared stateless instance, like those of the other actions.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.DefaultMemberReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.DefaultMemberReduction1();
    }
    
    /// <summary>
    /// This builds a calculated member with neither a level list nor a member list. The target is
    /// at slot 3 and the expression at slot 5.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction1()
      {
      }
      /// <summary>
      /// Slots 1 and 4 are not read. The target from slot 3 and the expression from slot 5 go
      /// straight into the node.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        // The target must be a stmt. It becomes the first argument of CreateMember, ahead of the
        // expression.
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        // The argument order is target, expression, levels, members. The two Null nodes fill the
        // absent levels and members, so a CreateMember node always carries four children.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      /// <summary>
      /// This is a shared stateless instance.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction1();
    }
    
    /// <summary>
    /// This builds a calculated member with a level list at slot 2 and no member list. The list
    /// shifts every later symbol one slot to the right compared with CreateMemberReduction1, so the
    /// target moves from 3 to 4 and the expression from 5 to 6.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction2()
      {
      }
      /// <summary>
      /// Slots 1 and 5 are not read. Levels come from 2, the target from 4 and the expression from
      /// 6.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // Slot 2 must hold a whole FSharpList of stmt, not a single stmt. A lone stmt in that slot
        // would make UnboxGeneric throw InvalidCastException.
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        // The target and expression slots sit one higher than in CreateMemberReduction1 because
        // the level list occupies slot 2.
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        // The level list was built newest first, so it is reversed back into source order: [l3;
        // l2; l1] becomes [l1; l2; l3]. An empty list stays empty and still yields a List node,
        // not a Null one.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      /// <summary>
      /// This is a shared stateless instance.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction2();
    }
    
    /// <summary>
    /// This has the same slot layout and result shape as CreateMemberReduction1: the target is at
    /// 3, the expression at 5, and both the levels and members positions get Null.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction3 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction3()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        // The node is built exactly as in CreateMemberReduction1, so the tree alone does not show
        // which of the two rules matched.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      /// <summary>
      /// This is a shared stateless instance.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction3 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction3();
    }
    
    /// <summary>
    /// This has the same layout as CreateMemberReduction2: levels at slot 2, the target at 4 and
    /// the expression at 6, with no member list.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction4 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction4()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        // Reversing once here costs time in proportion to the list length, while each accumulation
        // step stayed a constant-time Cons onto the head. An input of [l2; l1] is stored as List
        // [l1; l2].
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      /// <summary>
      /// This is a shared stateless instance.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction4 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction4();
    }
    
    /// <summary>
    /// This builds a calculated member with a member list at slot 7 and no levels.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction5 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction5()
      {
      }
      /// <summary>
      /// The target at 3 and the expression at 5 match CreateMemberReduction1, and the member list
      /// follows at 7. Slots 1, 4 and 6 are not read.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        // Slot 7 must hold a list. With three members m1, m2 and m3 it arrives as [m3; m2; m1] and
        // is stored as [m1; m2; m3].
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(7));
        // Only the members are reversed into source order. The levels slot stays Null.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction5 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction5();
    }
    
    /// <summary>
    /// This builds a calculated member with levels at slot 2 and members at slot 8. Each list was
    /// built newest first and is reversed on its own.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction6 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction6()
      {
      }
      /// <summary>
      /// Every slot after the levels sits one place further right than in CreateMemberReduction5:
      /// the target is at 4, the expression at 6 and the members at 8.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        // The member list sits two slots after the expression, just as in CreateMemberReduction5,
        // where the same gap holds between 5 and 7.
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(8));
        // Both lists keep their own order after reversal. Levels never mix with members, because
        // each goes into its own List node in its fixed argument position.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction6 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction6();
    }
    
    /// <summary>
    /// This has the same layout and result as CreateMemberReduction5: the members at slot 7 are
    /// reversed into a List node and the levels position gets Null.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction7 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction7()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(7));
        // Only the members list is turned around. Levels stay Null, so this node's third child is
        // never a List.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction7 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction7();
    }
    
    /// <summary>
    /// This has the same layout as CreateMemberReduction6: levels at 2, the target at 4, the
    /// expression at 6 and the members at 8, with each list reversed separately.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberReduction8 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberReduction8()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(8));
        // When both lists are empty, the node still carries two empty List nodes rather than Null.
        // That is how it differs from the rules that have no level or member clause at all.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction8 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberReduction8();
    }
    
    /// <summary>
    /// This builds a one-part name list as a single String node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction1()
      {
      }
      /// <summary>
      /// The result is an FSharpList, not a stmt, so whichever rule consumes it must unbox that
      /// slot as a list, just as the CreateMember actions unbox theirs.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // This is a plain cast. A non-string in slot 1 throws InvalidCastException, while a null
        // passes through into the String node.
        string text = (string)parseState.GetInput(1);
        // The one-element list [String text] needs no reversal, since a single element has no
        // order to fix.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction1();
    }
    
    /// <summary>
    /// This uses the same one-part construction as CreateMemberAttributeListReduction1: slot 1's
    /// text becomes the only String node of a one-element list.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction2()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string text = (string)parseState.GetInput(1);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction2();
    }
    
    /// <summary>
    /// This uses the same one-part construction again, with slot 1's text wrapped as the single
    /// String element.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction3 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction3()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string text = (string)parseState.GetInput(1);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction3 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction3();
    }
    
    /// <summary>
    /// This builds a two-part name list. It is assembled directly in source order, so unlike the
    /// accumulated lists it needs no reversal.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction4 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction4()
      {
      }
      /// <summary>
      /// Two adjacent slots, 1 and 2, are read with no separator slot between them. The
      /// accumulating list actions, by contrast, skip slot 2.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        // Both parts go through plain casts, so each slot must hold a string or null, and a null
        // passes into its String node unchanged.
        string second = (string)parseState.GetInput(2);
        // The inner Cons is built first, so the parts "x" and "y" give [String "x"; String "y"].
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction4 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction4();
    }
    
    /// <summary>
    /// This uses the same two-part construction as CreateMemberAttributeListReduction4: slots 1 and
    /// 2 become two String nodes in source order.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction5 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction5()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction5 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction5();
    }
    
    /// <summary>
    /// This uses the same two-part construction again, with slot 1's part first and slot 2's part
    /// second.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction6 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction6()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction6 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction6();
    }
    
    /// <summary>
    /// This builds a three-part name list, also directly in source order.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberAttributeListReduction7 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberAttributeListReduction7()
      {
      }
      /// <summary>
      /// Slots 1, 2 and 3 are all read as strings, in order, and nothing is skipped between them.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        string third = (string)parseState.GetInput(3);
        // The parts "x", "y" and "z" give [String "x"; String "y"; String "z"].
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(third), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction7 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberAttributeListReduction7();
    }
    
    /// <summary>
    /// This starts a property list with the single item from slot 1, the base case that
    /// CreateMemberPropertiesListReduction2 then extends.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberPropertiesListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberPropertiesListReduction1()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
        // The first item ends up at the tail once later items are pushed, just as with
        // GlobalCubeMemberListReduction1.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      /// <summary>
      /// This is a shared stateless instance.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberPropertiesListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberPropertiesListReduction1();
    }
    
    /// <summary>
    /// This extends a list: slot 1 is the list so far and slot 3 is the new item. Slot 2 is not
    /// read.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateMemberPropertiesListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateMemberPropertiesListReduction2()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // Slot 1 holds the list built so far, with its newest item first. It must be an FSharpList
        // of stmt, or UnboxGeneric throws.
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> list = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(1));
        // Slot 3 holds the newly parsed item, which comes after every item already in the list.
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // The newest item goes to the head, so the finished list is in reverse source order until
        // someone reverses it.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, list);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateMemberPropertiesListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateMemberPropertiesListReduction2();
    }
    
    /// <summary>
    /// This passes slot 1 through unchanged.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class MemberPropertyReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal MemberPropertyReduction1()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // The value is checked to be a stmt and returned with no wrapper, so a property list can
        // hold whatever node slot 1 carries.
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.MemberPropertyReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.MemberPropertyReduction1();
    }
    
    /// <summary>
    /// This builds a property whose value is an attribute reference. The name is at slot 1 and the
    /// attribute name at slot 3, wrapped in an AttributeElement node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class MemberPropertyReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal MemberPropertyReduction2()
      {
      }
      /// <summary>
      /// Slot 2 is not read. The name stays a raw string inside the Property node, while the
      /// attribute name gets its own node.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        string attribute = (string)parseState.GetInput(3);
        // NewProperty takes the name as a string and the value as a stmt, so the attribute string
        // has to be wrapped before it can be the value.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, global::Pelvazo.Mdx.Parser.Ast.stmt.NewAttributeElement(attribute));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.MemberPropertyReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.MemberPropertyReduction2();
    }
    
    /// <summary>
    /// This builds a property whose value is the stmt at slot 3.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class PropertyReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal PropertyReduction1()
      {
      }
      /// <summary>
      /// Only slots 1 and 3 are read. The symbol between name and value at slot 2 is skipped.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt value = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // The value is stored exactly as given, without reversal or any further wrapping.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, value);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.PropertyReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.PropertyReduction1();
    }
    
    /// <summary>
    /// This has the same slot layout and result as PropertyReduction1: the name at 1 and the value
    /// at 3 are combined into a Property node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class PropertyReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal PropertyReduction2()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt value = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, value);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.PropertyReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.PropertyReduction2();
    }
    
    /// <summary>
    /// This builds a KPI without a child list. The id is at slot 3, the text at slot 5 and the
    /// expression at slot 7.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateKPIReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateKPIReduction1()
      {
      }
      /// <summary>
      /// Slots 1, 4 and 6 are not read, so the id, text and expression come from every other slot
      /// starting at 3.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        // The id and text stay raw strings in the node rather than becoming String nodes, unlike
        // the alias in DefaultMemberReduction1.
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        // The expression at slot 7 becomes the third argument of CreateKPI, after the id and text.
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        // The Null node fills the children position, so a CreateKPI node always carries four
        // arguments.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction1();
    }
    
    /// <summary>
    /// This builds a KPI with a child list at slot 9, two places after the expression at 7. Slot 8
    /// is not read.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateKPIReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateKPIReduction2()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        // Slot 9 must hold an FSharpList of stmt. With children c1 and c2 it arrives as [c2; c1]
        // and is stored as [c1; c2].
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> children = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(9));
        // The children were accumulated newest first and are reversed into source order before
        // being wrapped in a List node.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(children)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction2();
    }
    
    /// <summary>
    /// This has the same slot layout and result as CreateKPIReduction1: the id at 3, the text at 5,
    /// the expression at 7 and Null for the children.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateKPIReduction3 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateKPIReduction3()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        // The node is built exactly as in CreateKPIReduction1, so the tree does not record which
        // of the two rules matched.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction3 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction3();
    }
    
    /// <summary>
    /// This has the same layout as CreateKPIReduction2: the children at slot 9 are reversed into a
    /// List node behind the id, text and expression.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class CreateKPIReduction4 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateKPIReduction4()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> children = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(9));
        // An empty child list still produces an empty List node rather than Null, which is how
        // this result differs from CreateKPIReduction3's.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(children)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction4 Instance = new global::Pelvazo.Mdx.Parser.Pars.CreateKPIReduction4();
    }
    
    [global::System.Serializable()]
    internal sealed partial class KpiPropertyListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// This constructor is internal and empty, and the attribute makes the debugger step over it,
      /// as with every action class above.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal KpiPropertyListReduction1()
      {
      }
    }
  }
}
