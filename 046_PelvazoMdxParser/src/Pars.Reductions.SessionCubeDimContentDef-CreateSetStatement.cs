using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class sy : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The list rules cons each new item onto the front, so list1 arrives last-to-first.
        // Reversing it here restores source order, e.g. items a, b, c arrive as [c; b; a] and
        // leave as [a; b; c].
        FSharpList<Ast.stmt> list1 = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        FSharpList<Ast.stmt> list2 = (FSharpList<Ast.stmt>) parseState.GetInput(4);
        string s = (string) parseState.GetInput(6);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(8);
        // GetInput takes the 1-based position of a symbol in the matched rule, so the lists are at
        // 2 and 4 and the trailing node at 8. The odd positions hold tokens between them. The
        // string at 6 is read but does not appear in the node.
        return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list1)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list2)), Ast.stmt.NewNull(null), stmt);
      }
      /// <summary>
      /// A single shared instance is enough because Invoke keeps no state between calls and reads
      /// everything from parseState.
      /// </summary>
      internal static readonly sy djz = new sy();
    }
    [Serializable]
    internal sealed class sz : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal sz() {
      }
      /// <summary>
      /// This is the three-list form of a content definition. Each list is reversed for the same
      /// front-consing reason as above.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list1 = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        FSharpList<Ast.stmt> list2 = (FSharpList<Ast.stmt>) parseState.GetInput(4);
        FSharpList<Ast.stmt> list3 = (FSharpList<Ast.stmt>) parseState.GetInput(6);
        // With no trailing part, the fourth slot gets a Null node rather than a .NET null. Code
        // walking a ContentDefinition can then rely on all four children being present.
        return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list1)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list2)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(list3)), Ast.stmt.NewNull(null));
      }
      internal static readonly sz dka = new sz();
    }
    [Serializable]
    internal sealed class ta : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ta() {
      }
      /// <summary>
      /// This is the three-list form followed by a token at 8 and a node at 10. Only the node at 10
      /// is kept, as the fourth child.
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
      internal static readonly ta dkb = new ta();
    }
    [Serializable]
    internal sealed class tb : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tb() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(1);
        // Base case of a front-consed list, where the first item becomes a one-element list. The
        // recursive case below conses later items onto its head.
        return FSharpList<Ast.stmt>.Cons(stmt, FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly tb dkc = new tb();
    }
    [Serializable]
    internal sealed class tc : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tc() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(1);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(3);
        // The earlier list sits at position 1 and the new item at 3, with a separator token at 2.
        // Consing puts the newest item first, which is why every consumer reverses the list once.
        return FSharpList<Ast.stmt>.Cons(stmt, fsharpList);
      }
      internal static readonly tc dkd = new tc();
    }
    [Serializable]
    internal sealed class td : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal td() {
      }
      /// <summary>
      /// A level definition always has four children: the name node, an attribute element, one
      /// optional node and a trailing optional node. An absent part is filled with a Null node, so
      /// the shape stays fixed across all ten rule variants below.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(2);
        return Ast.stmt.NewLevelDefinition(stmt, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }
      internal static readonly td dke = new td();
    }
    [Serializable]
    internal sealed class te : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal te() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(3));
      }
      internal static readonly te dkf = new te();
    }
    [Serializable]
    internal sealed class tf : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tf() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        // Here position 3 holds a token not used in the node, so the third child is read from 4.
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4), Ast.stmt.NewNull(null));
      }
      internal static readonly tf dkg = new tf();
    }
    [Serializable]
    internal sealed class tg : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tg() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        // The trailing node sits directly after the optional part, at 5, with no separator between
        // them.
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4), (Ast.stmt) parseState.GetInput(5));
      }
      internal static readonly tg dkh = new tg();
    }
    [Serializable]
    internal sealed class th : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal th() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        // The keyword string at 3 is wrapped as an AttributeElement in the second slot. In the
        // variants without that token the slot is Null instead.
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }
      internal static readonly th dki = new th();
    }
    [Serializable]
    internal sealed class ti : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ti() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), Ast.stmt.NewNull(null), (Ast.stmt) parseState.GetInput(4));
      }
      internal static readonly ti dkj = new ti();
    }
    [Serializable]
    internal sealed class tj : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tj() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        // Once the attribute token takes position 3, the optional part moves to 5 and the trailing
        // part to 6. The positions differ from the variants without an attribute by one token plus
        // its separator.
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly tj dkk = new tj();
    }
    [Serializable]
    internal sealed class tk : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tk() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s1 = (string) parseState.GetInput(1);
        string s2 = (string) parseState.GetInput(3);
        return Ast.stmt.NewLevelDefinition((Ast.stmt) parseState.GetInput(2), Ast.stmt.NewAttributeElement(s2), (Ast.stmt) parseState.GetInput(5), (Ast.stmt) parseState.GetInput(6));
      }
      internal static readonly tk dkl = new tk();
    }
    [Serializable]
    internal sealed class tl : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tl() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        // This wraps a bracketed list at position 2 as a List node in source order. The enclosing
        // tokens at 1 and 3 are not kept.
        return Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(fsharpList));
      }
      internal static readonly tl dkm = new tl();
    }
    [Serializable]
    internal sealed class tm : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tm() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // A bare string token becomes a String node so it can be used wherever an Ast.stmt is
        // expected.
        return Ast.stmt.NewString((string) parseState.GetInput(1));
      }
      internal static readonly tm dkn = new tm();
    }
    [Serializable]
    internal sealed class tn : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tn() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly tn dko = new tn();
    }
    [Serializable]
    internal sealed class to : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal to() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly to dkp = new to();
    }
    [Serializable]
    internal sealed class tp : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tp() {
      }
      /// <summary>
      /// A leading keyword token is dropped and the node after it passes through unchanged.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        return (object) (Ast.stmt) parseState.GetInput(2);
      }
      internal static readonly tp dkq = new tp();
    }
    [Serializable]
    internal sealed class tq : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tq() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly tq dkr = new tq();
    }
    [Serializable]
    internal sealed class tr : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tr() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly tr dks = new tr();
    }
    [Serializable]
    internal sealed class ts : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ts() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The grouping key at 2 is kept as it stands. The member list at 4 is reversed into source
        // order before being wrapped, e.g. [z; y] becomes List [y; z].
        Ast.stmt stmt = (Ast.stmt) parseState.GetInput(2);
        FSharpList<Ast.stmt> fsharpList = ListModule.Reverse<Ast.stmt>((FSharpList<Ast.stmt>) parseState.GetInput(4));
        return Ast.stmt.NewGroupingEntity(stmt, Ast.stmt.NewList(fsharpList));
      }
      internal static readonly ts dkt = new ts();
    }
    [Serializable]
    internal sealed class tt : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tt() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly tt dku = new tt();
    }
    [Serializable]
    internal sealed class tu : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tu() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly tu dkv = new tu();
    }
    [Serializable]
    internal sealed class tv : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tv() {
      }
      /// <summary>
      /// This is a unit rule: the single child node becomes the rule's value with no wrapping.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return (object) (Ast.stmt) parseState.GetInput(1);
      }
      internal static readonly tv dkw = new tv();
    }
    [Serializable]
    internal sealed class tw : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tw() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(1), FSharpList<Ast.stmt>.Empty);
      }
      internal static readonly tw dkx = new tw();
    }
    [Serializable]
    internal sealed class tx : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tx() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return FSharpList<Ast.stmt>.Cons((Ast.stmt) parseState.GetInput(3), (FSharpList<Ast.stmt>) parseState.GetInput(1));
      }
      internal static readonly tx dky = new tx();
    }
    [Serializable]
    internal sealed class ty : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ty() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(1);
        return Ast.stmt.NewMemberDefinition((Ast.stmt) parseState.GetInput(2));
      }
      internal static readonly ty dkz = new ty();
    }
    [Serializable]
    internal sealed class tz : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal tz() {
      }
      /// <summary>
      /// The token at 2 is read but not kept. The set's name node is at 3 and its body at 5, with a
      /// separator token at 4. With no attribute list, the third child is a Null node.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(2);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(3), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly tz dla = new tz();
    }
    [Serializable]
    internal sealed class ua : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ua() {
      }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string s = (string) parseState.GetInput(2);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(3), (Ast.stmt) parseState.GetInput(5), Ast.stmt.NewNull(null));
      }
      internal static readonly ua dlb = new ua();
    }
    [Serializable]
    internal sealed class ub : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal ub() {
      }
      /// <summary>
      /// In this form the attribute list at 2 comes before the keyword at 3, so the name and body
      /// each shift one position, to 4 and 6. The list is wrapped as an AttributeList without being
      /// reversed, so it keeps the order in which it was built.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> fsharpList = (FSharpList<Ast.stmt>) parseState.GetInput(2);
        string s = (string) parseState.GetInput(3);
        return Ast.stmt.NewCreateSet((Ast.stmt) parseState.GetInput(4), (Ast.stmt) parseState.GetInput(6), Ast.stmt.NewAttributeList(fsharpList));
      }
      internal static readonly ub dlc = new ub();
    }
    [Serializable]
    internal sealed partial class CreateSetReduction : FSharpFunc<FSharp.Text.Parsing.IParseState, object> {
      [DebuggerNonUserCode]
      internal CreateSetReduction() {
      }
    }
  }
}
