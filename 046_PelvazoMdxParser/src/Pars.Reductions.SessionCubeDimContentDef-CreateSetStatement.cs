/*
 * Builds syntax-tree values for grammar rules that produce content, level, property, grouping and
 * member definitions and create-set nodes. Each nested class is one reduction action. The parser
 * runtime calls Invoke with its IParseState, and the action reads the values of the rule's
 * right-hand-side symbols by 1-based position through GetInput and casts them. It returns a new
 * Ast.stmt or FSharpList as an object, which becomes the value of the reduced symbol. List rules
 * grow a list by consing each new item onto the front, so lists come out newest-first. The
 * ContentDefinition, level-content List and GroupingEntity actions therefore reverse a list before
 * wrapping it. No action holds state; each is reached through its static Instance.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class SessionCubeDimContentDefReduction6 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      /// <summary>
      /// Builds a ContentDefinition from the lists at positions 2 and 4 and the node at position 8,
      /// with a Null node in the third slot. Reversing each list restores source order: a list
      /// built as [c; b; a] becomes [a; b; c].
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Each cast assumes the symbol at that position carries a value of that type; a mismatch
        // throws InvalidCastException when this rule is reduced.
        FSharpList<Ast.stmt> list1 = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        FSharpList<Ast.stmt> list2 = (FSharpList<Ast.stmt>) parseState.GetInput(4);
        string s = (string) parseState.GetInput(6);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(8);
        return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list1)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list2)), Ast.stmt.NewNull(null), stmt);
      }
      /// <summary>
      /// One shared instance is enough because Invoke keeps no fields and works only on the parse
      /// state it is handed.
      /// </summary>
      internal static readonly SessionCubeDimContentDefReduction6 Instance = new SessionCubeDimContentDefReduction6();
    }
    [Serializable]
    internal sealed class SessionCubeDimContentDefReduction7 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeDimContentDefReduction7() {
      }
      /// <summary>
      /// Same shape as the previous rule, but with a third list at position 6 and a Null node in
      /// the fourth slot. Each of these ContentDefinition variants thus yields four children
      /// whichever rule matched.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list1 = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        FSharpList<Ast.stmt> list2 = (FSharpList<Ast.stmt>) parseState.GetInput(4);
        FSharpList<Ast.stmt> list3 = (FSharpList<Ast.stmt>) parseState.GetInput(6);
        return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list1)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list2)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list3)), Ast.stmt.NewNull(null));
      }
      /// <summary>
      /// Shared, stateless instance used in place of constructing a new action per reduction.
      /// </summary>
      internal static readonly SessionCubeDimContentDefReduction7 Instance = new SessionCubeDimContentDefReduction7();
    }
    [Serializable]
    internal sealed class SessionCubeDimContentDefReduction8 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeDimContentDefReduction8() {
      }
      /// <summary>
      /// Fullest form: three reversed lists at positions 2, 4 and 6 plus the node at position 10.
      /// Positions index the rule's right-hand side, so inserting a symbol into the rule shifts
      /// every later index here.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list1 = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        FSharpList<Ast.stmt> list2 = (FSharpList<Ast.stmt>) parseState.GetInput(4);
        FSharpList<Ast.stmt> list3 = (FSharpList<Ast.stmt>) parseState.GetInput(6);
        string s = (string) parseState.GetInput(8);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(10);
        return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list1)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list2)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list3)), stmt);
      }
      internal static readonly SessionCubeDimContentDefReduction8 Instance = new SessionCubeDimContentDefReduction8();
    }
    [Serializable]
    internal sealed class SessionCubeLevelListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelListReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Starts a list with a single element; the next action conses later items onto its front.
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(1);
        return FSharpList<Ast.stmt>.Cons(stmt, FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly SessionCubeLevelListReduction1 Instance = new SessionCubeLevelListReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeLevelListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelListReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Prepends the node at position 3 to the list at position 1, which costs constant time but
        // leaves the list reversed. Items a, b, c reduce to [a], then [b; a], then [c; b; a], so
        // whoever wraps the list must reverse it to get source order back.
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(1);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(3);
        return FSharpList<Ast.stmt>.Cons(stmt, fsharpList);
      }
      internal static readonly SessionCubeLevelListReduction2 Instance = new SessionCubeLevelListReduction2();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The level-definition actions fill four slots: the node at position 2, an attribute
        // element, and two further nodes. Across the eight variants, every present/absent
        // combination of the last three slots occurs exactly once. Each absent part becomes a Null
        // node, so every LevelDefinition has four child nodes. Here all three trailing slots are
        // Null.
        string s = (string) parseState.GetInput(1);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(2);
        return Ast.stmt.NewLevelDefinition(stmt, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }
      internal static readonly SessionCubeLevelDefReduction1 Instance = new SessionCubeLevelDefReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Only the fourth slot is filled, from position 3. In the variants that also fill the
        // third slot, it sits further right, so this index depends on the rule.
        string s = (string) parseState.GetInput(1);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(3));
      }
      internal static readonly SessionCubeLevelDefReduction2 Instance = new SessionCubeLevelDefReduction2();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction3() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The third slot comes from position 4; position 3 is not read here.
        string s = (string) parseState.GetInput(1);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4), Ast.stmt.NewNull(null));
      }
      internal static readonly SessionCubeLevelDefReduction3 Instance = new SessionCubeLevelDefReduction3();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction4 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction4() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Both trailing slots are filled, from positions 4 and 5, with the attribute slot left
        // Null.
        string s = (string) parseState.GetInput(1);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4), (Ast.stmt) parseState.GetInput(5));
      }
      internal static readonly SessionCubeLevelDefReduction4 Instance = new SessionCubeLevelDefReduction4();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction5 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction5() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // From this variant on, the string at position 3 becomes an AttributeElement in the second
        // slot. The remaining slots follow the same Null pattern as the first four variants.
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }
      internal static readonly SessionCubeLevelDefReduction5 Instance = new SessionCubeLevelDefReduction5();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction6 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction6() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Attribute element plus the fourth slot, taken from position 4.
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4));
      }
      internal static readonly SessionCubeLevelDefReduction6 Instance = new SessionCubeLevelDefReduction6();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction7 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction7() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Attribute element plus the third slot from position 5, one index later than the 4 used
        // when no attribute is present.
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly SessionCubeLevelDefReduction7 Instance = new SessionCubeLevelDefReduction7();
    }
    [Serializable]
    internal sealed class SessionCubeLevelDefReduction8 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelDefReduction8() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // All four slots are filled: position 2, position 3 as the attribute, then positions 5 and
        // 6.
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), (Ast.stmt) parseState.GetInput(5), (Ast.stmt) parseState.GetInput(6));
      }
      internal static readonly SessionCubeLevelDefReduction8 Instance = new SessionCubeLevelDefReduction8();
    }
    [Serializable]
    internal sealed class SessionCubeLevelContentDefReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelContentDefReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Reverses the list at position 2 back to source order and wraps it in a List node.
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        return Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(fsharpList));
      }
      internal static readonly SessionCubeLevelContentDefReduction1 Instance = new SessionCubeLevelContentDefReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeLevelContentDefReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeLevelContentDefReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // This alternative yields a String node from position 1. A level's content can therefore
        // be either a List node or a String node, and code reading it has to handle both.
        return Ast.stmt.NewString((string) parseState.GetInput(1));
      }
      internal static readonly SessionCubeLevelContentDefReduction2 Instance = new SessionCubeLevelContentDefReduction2();
    }
    [Serializable]
    internal sealed class SessionCubePropertyListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubePropertyListReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Starts a property list with one element; later items are prepended by the next action.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly SessionCubePropertyListReduction1 Instance = new SessionCubePropertyListReduction1();
    }
    [Serializable]
    internal sealed class SessionCubePropertyListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubePropertyListReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Prepends the node at position 3 to the list at position 1. No reversal happens in these
        // list actions, so the list stays newest-first.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly SessionCubePropertyListReduction2 Instance = new SessionCubePropertyListReduction2();
    }
    [Serializable]
    internal sealed class SessionCubePropertyDefReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubePropertyDefReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        // Passes the node at position 2 through unchanged, so a property definition adds no
        // wrapper node of its own.
        return (object) (Ast.stmt) parseState.GetInput(2);
      }
      internal static readonly SessionCubePropertyDefReduction1 Instance = new SessionCubePropertyDefReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeGroupingListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGroupingListReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Grouping lists start with one element and grow at the front, like the other list rules
        // here.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly SessionCubeGroupingListReduction1 Instance = new SessionCubeGroupingListReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeGroupingListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGroupingListReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Prepends position 3 onto the list at position 1, reversing source order as it grows.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly SessionCubeGroupingListReduction2 Instance = new SessionCubeGroupingListReduction2();
    }
    [Serializable]
    internal sealed class SessionCubeGroupingEntityReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGroupingEntityReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Pairs the node at position 2 with the list at position 4. Reversing first means a
        // grouping written with members x then y keeps x before y in the List node.
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(2);
        FSharpList<Ast.stmt> fsharpList = ListModule.Reverse<Ast.stmt>((FSharpList<Ast.stmt>) parseState.GetInput(4));
        return Ast.stmt.NewGroupingEntity(stmt, Ast.stmt.NewList(fsharpList));
      }
      internal static readonly SessionCubeGroupingEntityReduction1 Instance = new SessionCubeGroupingEntityReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeGrpMixedListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGrpMixedListReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Mixed lists use the same front-consing scheme as the other list rules.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly SessionCubeGrpMixedListReduction1 Instance = new SessionCubeGrpMixedListReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeGrpMixedListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGrpMixedListReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly SessionCubeGrpMixedListReduction2 Instance = new SessionCubeGrpMixedListReduction2();
    }
    [Serializable]
    internal sealed class SessionCubeGrpMixedElementReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeGrpMixedElementReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Pass-through: the element's value is the node at position 1 itself, with no wrapper.
        return (object) (Ast.stmt) parseState.GetInput(1);
      }
      internal static readonly SessionCubeGrpMixedElementReduction1 Instance = new SessionCubeGrpMixedElementReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeMemberListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeMemberListReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Starts a member list with one element.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly SessionCubeMemberListReduction1 Instance = new SessionCubeMemberListReduction1();
    }
    [Serializable]
    internal sealed class SessionCubeMemberListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeMemberListReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // Prepends position 3 to the list at position 1, so members are held newest-first.
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly SessionCubeMemberListReduction2 Instance = new SessionCubeMemberListReduction2();
    }
    [Serializable]
    internal sealed class SessionCubeMemberDefReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal SessionCubeMemberDefReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        // Wraps the node at position 2 in a MemberDefinition node.
        return Ast.stmt.NewMemberDefinition((Ast.stmt) parseState.GetInput(2));
      }
      internal static readonly SessionCubeMemberDefReduction1 Instance = new SessionCubeMemberDefReduction1();
    }
    [Serializable]
    internal sealed class CreateSetStatementReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal CreateSetStatementReduction1() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The first two create-set rules build identical nodes from positions 3 and 5, with a Null
        // third slot. The resulting tree does not record which of the two rule forms matched.
        string s = (string) parseState.GetInput(2);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(3), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly CreateSetStatementReduction1 Instance = new CreateSetStatementReduction1();
    }
    [Serializable]
    internal sealed class CreateSetStatementReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal CreateSetStatementReduction2() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(2);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(3), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly CreateSetStatementReduction2 Instance = new CreateSetStatementReduction2();
    }
    [Serializable]
    internal sealed class CreateSetStatementReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal CreateSetStatementReduction3() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // A list at position 2 moves the operands to positions 4 and 6. That list becomes the
        // third slot as an AttributeList, passed in the order its list action built it.
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        string s = (string) parseState.GetInput(3);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(4), (Ast.stmt) parseState.GetInput(6), Ast.stmt.NewAttributeList(fsharpList));
      }
      internal static readonly CreateSetStatementReduction3 Instance = new CreateSetStatementReduction3();
    }
    [Serializable]
    internal sealed partial class CreateSetReduction : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal CreateSetReduction() {
      }
    }
  }
}
