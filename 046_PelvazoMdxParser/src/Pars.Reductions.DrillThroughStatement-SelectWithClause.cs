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
    internal sealed partial class vn : FSharpFunc<IParseState, object>
    {
      /// <summary>
      /// Input 4 is a list built by prepending each new item, so it holds the attributes
      /// last-first; reversing restores source order before wrapping it in a List node. Input 2 is
      /// the drillthrough statement that the attributes apply to.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewDrillthroughStatementAttributes(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(4)))));

      /// <summary>
      /// One shared instance serves as the action for this production; the class keeps no state, so
      /// the instance can be reused across parses.
      /// </summary>
      internal static readonly object dmo = new Pelvazo.Mdx.Parser.Pars.vn();
    }

    [Serializable]
    internal sealed class vo : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vo()
      {
      }

      /// <summary>
      /// The arguments go out of source order: input 4 is passed first and input 3 second, so the
      /// node's first two fields are the reverse of their positions in the rule. Keep this order if
      /// the rule's symbols are renumbered, or the two fields will swap.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewDrillthroughStatementMaxRowsAttributes(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(6)))));

      internal static readonly object dmp = new Pelvazo.Mdx.Parser.Pars.vo();
    }

    [Serializable]
    internal sealed class vp : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vp()
      {
      }

      /// <summary>
      /// Starts a reversed accumulator with a single item; the rule that extends it (vq) depends on
      /// this shape.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      internal static readonly object dmq = new Pelvazo.Mdx.Parser.Pars.vp();
    }

    [Serializable]
    internal sealed class vq : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vq()
      {
      }

      /// <summary>
      /// Left-recursive list rule: the accumulated list is at input 1, the separator at 2 and the
      /// new item at 3. Consing puts the newest item at the head, so whoever consumes this list
      /// must reverse it once, as the attribute and update-cube actions do.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object dmr = new Pelvazo.Mdx.Parser.Pars.vq();
    }

    [Serializable]
    internal sealed class vr : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vr()
      {
      }

      /// <summary>
      /// Passes the single child through unchanged; the cast only checks that the value is a stmt.
      /// </summary>
      public override object Invoke(IParseState parseState) => LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1));

      internal static readonly object dms = new Pelvazo.Mdx.Parser.Pars.vr();
    }

    [Serializable]
    internal sealed class vs : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vs()
      {
      }

      /// <summary>
      /// A one-argument call: the name token is at input 1 and the argument is at input 3, past the
      /// opening bracket. vt and vu use the same shape and differ only in how the name is tagged.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionName(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object dmt = new Pelvazo.Mdx.Parser.Pars.vs();
    }

    [Serializable]
    internal sealed class vt : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vt()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionUniqueName(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object dmu = new Pelvazo.Mdx.Parser.Pars.vt();
    }

    [Serializable]
    internal sealed class vu : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vu()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewFunction(stmt.NewFunctionUnaryOperator(null), FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), FSharpList<stmt>.Empty));

      internal static readonly object dmv = new Pelvazo.Mdx.Parser.Pars.vu();
    }

    [Serializable]
    internal sealed class vv : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vv()
      {
      }

      /// <summary>
      /// The trailing false tells this form apart from vw, which passes true and whose rule has one
      /// extra leading symbol, shifting the cube from input 2 to 3 and the clause list from 4 to 5.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(4)))), false);

      internal static readonly object dmw = new Pelvazo.Mdx.Parser.Pars.vv();
    }

    [Serializable]
    internal sealed class vw : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vw()
      {
      }

      /// <summary>
      /// Every input index is one higher than in vv because of the extra leading symbol, and the
      /// flag is true. If either rule changes length, its indexes must be updated.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewList(ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(5)))), true);

      internal static readonly object dmx = new Pelvazo.Mdx.Parser.Pars.vw();
    }

    [Serializable]
    internal sealed class vx : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vx()
      {
      }

      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      internal static readonly object dmy = new Pelvazo.Mdx.Parser.Pars.vx();
    }

    [Serializable]
    internal sealed class vy : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vy()
      {
      }

      /// <summary>
      /// Same reversed accumulation as vq, here for update-cube clauses; vv and vw reverse it back
      /// into source order.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object dmz = new Pelvazo.Mdx.Parser.Pars.vy();
    }

    [Serializable]
    internal sealed class vz : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal vz()
      {
      }

      /// <summary>
      /// The optional third part is absent in this rule, so a Null node fills its place; wa is the
      /// same clause with the third part read from input 4. Downstream code has to treat Null as
      /// "not given" rather than expect a missing field.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewUpdateCubeClause(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewNull(null), false);

      internal static readonly object dna = new Pelvazo.Mdx.Parser.Pars.vz();
    }

    [Serializable]
    internal sealed class wa : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wa()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewUpdateCubeClause(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), false);

      internal static readonly object dnb = new Pelvazo.Mdx.Parser.Pars.wa();
    }

    [Serializable]
    internal sealed class wb : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wb()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object dnc = new Pelvazo.Mdx.Parser.Pars.wb();
    }

    [Serializable]
    internal sealed class wc : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wc()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object dnd = new Pelvazo.Mdx.Parser.Pars.wc();
    }

    [Serializable]
    internal sealed class wd : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wd()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object dne = new Pelvazo.Mdx.Parser.Pars.wd();
    }

    [Serializable]
    internal sealed class we : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal we()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object dnf = new Pelvazo.Mdx.Parser.Pars.we();
    }

    [Serializable]
    internal sealed class wf : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wf()
      {
      }

      /// <summary>
      /// The token text at input 1 becomes a String node combined with input 3 under a "BY"
      /// operation. wh builds exactly the same shape for a different rule.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewOperation("BY", stmt.NewString((string)parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object dng = new Pelvazo.Mdx.Parser.Pars.wf();
    }

    [Serializable]
    internal sealed class wg : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wg()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewString((string)parseState.GetInput(1));

      internal static readonly object dnh = new Pelvazo.Mdx.Parser.Pars.wg();
    }

    [Serializable]
    internal sealed class wh : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wh()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewOperation("BY", stmt.NewString((string)parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object dni = new Pelvazo.Mdx.Parser.Pars.wh();
    }

    [Serializable]
    internal sealed class wi : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wi()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewSelectStatement(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)));

      internal static readonly object dnj = new Pelvazo.Mdx.Parser.Pars.wi();
    }

    [Serializable]
    internal sealed class wj : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wj()
      {
      }

      /// <summary>
      /// The WITH variant: input 1 is the list of definitions, already in source order if it came
      /// through wk or wm, input 2 is the axis list and input 3 the from clause. wi is the same
      /// without definitions.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewSelectStatementWith(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object dnk = new Pelvazo.Mdx.Parser.Pars.wj();
    }

    [Serializable]
    internal sealed class wk : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wk()
      {
      }

      /// <summary>
      /// This rule's list is at input 2, after a leading symbol, and is reversed here so that the
      /// select node gets its items in source order.
      /// </summary>
      public override object Invoke(IParseState parseState) => ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)));

      internal static readonly object dnl = new Pelvazo.Mdx.Parser.Pars.wk();
    }

    [Serializable]
    internal sealed class wl : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wl()
      {
      }

      /// <summary>
      /// Empty alternative: an absent clause yields an empty list rather than null, so consumers
      /// can iterate without a check.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Empty;

      internal static readonly object dnm = new Pelvazo.Mdx.Parser.Pars.wl();
    }

    [Serializable]
    internal sealed class wm : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wm()
      {
      }

      public override object Invoke(IParseState parseState) => ListModule.Reverse<stmt>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(2)));

      internal static readonly object dnn = new Pelvazo.Mdx.Parser.Pars.wm();
    }

    [Serializable]
    internal sealed class wn : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wn()
      {
      }

      /// <summary>
      /// Only the subcube at input 2 is present; both optional trailing parts are Null. wo, wp and
      /// wq fill the second part, the third part, or both, from inputs 3 and 4, and the argument
      /// position, not the input index, decides which field each one lands in.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewNull(null), stmt.NewNull(null));

      internal static readonly object dno = new Pelvazo.Mdx.Parser.Pars.wn();
    }

    [Serializable]
    internal sealed class wo : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wo()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), stmt.NewNull(null));

      internal static readonly object dnp = new Pelvazo.Mdx.Parser.Pars.wo();
    }

    [Serializable]
    internal sealed class wp : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wp()
      {
      }

      /// <summary>
      /// Input 3 goes into the third field, not the second, because in this rule the item after the
      /// subcube is the second optional part while the first is absent.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), stmt.NewNull(null), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object dnq = new Pelvazo.Mdx.Parser.Pars.wp();
    }

    [Serializable]
    internal sealed class wq : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wq()
      {
      }

      public override object Invoke(IParseState parseState) => stmt.NewFromSubcube(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)));

      internal static readonly object dnr = new Pelvazo.Mdx.Parser.Pars.wq();
    }

    [Serializable]
    internal sealed class wr : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wr()
      {
      }

      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(1)), FSharpList<stmt>.Empty);

      internal static readonly object dns = new Pelvazo.Mdx.Parser.Pars.wr();
    }

    [Serializable]
    internal sealed class ws : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ws()
      {
      }

      /// <summary>
      /// This list rule has no separator, so the new item is at input 2 instead of 3. The result is
      /// still newest-first, and the action that consumes it must reverse it.
      /// </summary>
      public override object Invoke(IParseState parseState) => FSharpList<stmt>.Cons(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(1)));

      internal static readonly object dnt = new Pelvazo.Mdx.Parser.Pars.ws();
    }

    [Serializable]
    internal sealed class wt : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wt()
      {
      }

      /// <summary>
      /// Only input 3 is kept; the other symbols in the rule are keywords.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewSelectCellCalculation(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(3)));

      internal static readonly object dnu = new Pelvazo.Mdx.Parser.Pars.wt();
    }

    [Serializable]
    internal sealed class wu : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal wu()
      {
      }

      /// <summary>
      /// The optional trailing part of the member definition is left as Null in this rule.
      /// </summary>
      public override object Invoke(IParseState parseState) => stmt.NewWithMember(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(2)), LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<stmt>(parseState.GetInput(4)), stmt.NewNull(null));

      internal static readonly object dnv = new Pelvazo.Mdx.Parser.Pars.wu();
    }

    [Serializable]
    internal sealed partial class WithMemberPropertiesRule : FSharpFunc<IParseState, object>
    {
      [DebuggerNonUserCode]
      internal WithMemberPropertiesRule()
      {
      }
    }
  }
}
