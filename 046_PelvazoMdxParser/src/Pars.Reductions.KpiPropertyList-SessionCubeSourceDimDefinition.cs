using System;
using System.Linq;
using Pelvazo.Mdx;
using Pelvazo.Mdx.Parser;
namespace Pelvazo.Mdx.Parser{
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;
/// <summary>Fragments for parsers associated with symbols</summary>
public static partial class Pars {
  internal sealed partial class qw : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Base case of a statement list: one item becomes a single-element list that later items are
    /// consed in front of.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      // Returning the list as object is required by the parser table; the consuming rule casts it
      // back to FSharpList of stmt.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly qw dhx = new qw();
  }

  internal sealed class qx : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      // Left-recursive list rule: the new item at position 3 is consed onto the head, so the list
      // is built in reverse and must be reversed by whoever consumes it.
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // Consing costs constant time per item; appending would copy the list each time, so reversal
      // is deferred to the enclosing rule.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly qx dhy = new qx();
  }

  internal sealed class qy : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // The name at position 1 and the value at position 3 become a Property; position 2 is a
      // separator token and is not read.
      return Ast.stmt.NewProperty(x1, x3);
    }
    internal static readonly qy dhz = new qy();
  }

  internal sealed class qz : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      // Positions 2 and 3 are read but not used in the node; only the cube at 4 and the lists at 6
      // and 8 are kept.
      string x2 = ((string) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      FSharpList<Ast.stmt> x6 = ((FSharpList<Ast.stmt>) parseState.GetInput(6));
      FSharpList<Ast.stmt> x8 = ((FSharpList<Ast.stmt>) parseState.GetInput(8));
      // Lists arrive newest-first from the left-recursive rules, so each is reversed here to
      // restore source order before wrapping in a List node.
      return Ast.stmt.NewSessionCube(x4,
        Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(x6)),
        Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(x8)));
    }
    internal static readonly qz dia = new qz();
  }

  internal sealed class ra : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly ra dib = new ra();
  }

  /// <summary>
  /// Same newest-first accumulation as the statement list above; order is only correct after a
  /// reverse.
  /// </summary>
  internal sealed class rb : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly rb dic = new rb();
  }

  /// <summary>
  /// Pass-through rule: the single child node is returned unchanged, adding no wrapper to the tree.
  /// </summary>
  internal sealed class rc : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly rc did = new rc();
  }

  internal sealed class rd : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly rd die = new rd();
  }

  internal sealed class re : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly re dif = new re();
  }

  internal sealed class rf : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly rf dig = new rf();
  }

  internal sealed class rg : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly rg dih = new rg();
  }

  internal sealed class rh : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      // Position 1 is the leading keyword, so the measure expression comes from position 2.
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      return Ast.stmt.NewMeasure(x2);
    }
    internal static readonly rh dii = new rh();
  }

  internal sealed class ri : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // The token at position 3 marks the measure as hidden; its text is not stored, only the
      // choice of node.
      string x3 = ((string) parseState.GetInput(3));
      return Ast.stmt.NewMeasureHidden(x2);
    }
    internal static readonly ri dij = new ri();
  }

  internal sealed class rj : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // Position 3 is the keyword between the measure and its caption, so the caption comes from
      // position 4.
      return Ast.stmt.NewMeasureAsString(x2, x4);
    }
    internal static readonly rj dik = new rj();
  }

  internal sealed class rk : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // With the hidden marker at 3, the caption shifts to position 5; the marker's text is again
      // dropped.
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewMeasureHiddenAsString(x2, x5);
    }
    internal static readonly rk dil = new rk();
  }

  internal sealed class rl : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly rl dim = new rl();
  }

  internal sealed class rm : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      // The keyword text at position 1 is read but not stored; only the dimension name at 2
      // reaches the node.
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // The six slots are always filled; an absent optional part is a Null node, never a C# null,
      // so consumers can match on it.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
    }
    internal static readonly rm din = new rm();
  }

  internal sealed class rn : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // An optional trailing part directly after the name fills the last slot; the other four stay
      // Null.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), x3);
    }
    internal static readonly rn dio = new rn();
  }

  internal sealed class ro : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // The part after a separator token at 3 fills the fifth slot, distinct from the trailing
      // sixth slot.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4,
        Ast.stmt.NewNull(null));
    }
    internal static readonly ro dip = new ro();
  }

  internal sealed class rp : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4,
        x5);
    }
    internal static readonly rp diq = new rp();
  }

  internal sealed class rq : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // This variant fills the fourth slot, so each optional clause keeps a fixed slot regardless
      // of which others appear.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null));
    }
    internal static readonly rq dir = new rq();
  }

  internal sealed class rr : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, Ast.stmt.NewNull(null),
        x5);
    }
    internal static readonly rr dis = new rr();
  }

  internal sealed class rs : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      // With both the fourth and fifth parts present, positions 4 and 6 are used and the
      // separators at 3 and 5 are skipped.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, x6, Ast.stmt.NewNull(null));
    }
    internal static readonly rs dit = new rs();
  }

  internal sealed class rt : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      Ast.stmt x7 = ((Ast.stmt) parseState.GetInput(7));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, x6, x7);
    }
    internal static readonly rt diu = new rt();
  }

  internal sealed class ru : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // The string at position 3 is wrapped as an AttributeElement in the third slot; the second
      // slot stays Null in every variant shown.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
    }
    internal static readonly ru div = new ru();
  }

  internal sealed class rv : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), x4);
    }
    internal static readonly rv diw = new rv();
  }

  internal sealed class rw : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      // The attribute occupies position 3, so the following part shifts to position 5 after a
      // separator at 4.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null), x5,
        Ast.stmt.NewNull(null));
    }
    internal static readonly rw dix = new rw();
  }

  internal sealed class rx : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null), x5, x6);
    }
    internal static readonly rx diy = new rx();
  }

  internal sealed class ry : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      // Compared with the previous rule, the part at position 5 goes to the fourth slot, not the
      // fifth, depending on the keyword matched.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), x5, Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null));
    }
    internal static readonly ry diz = new ry();
  }

  internal sealed class rz : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), x5, Ast.stmt.NewNull(null), x6);
    }
    internal static readonly rz dja = new rz();
  }

  internal sealed partial class sa : FSharpFunc<IParseState,object> {
  }
}
}
