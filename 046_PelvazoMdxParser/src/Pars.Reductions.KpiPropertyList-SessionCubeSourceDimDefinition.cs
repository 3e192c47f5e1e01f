/*
 * Semantic actions for parser grammar rules covering KPI property lists, session-cube creation,
 * measures and source-dimension definitions. Each class is an F# function object whose Invoke
 * takes the parser's IParseState, reads right-hand-side values by 1-based position with GetInput,
 * casts them to string, Ast.stmt or FSharpList<Ast.stmt>, and returns the node for the reduced
 * rule as object. List rules are left-recursive: a one-item rule starts a list and a three-symbol
 * rule conses each new item onto the front, so lists are newest-first until
 * CreateSessionCubeReduction1 reverses its two list inputs. Each class holds no state and exposes
 * one shared Instance.
 */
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
  internal sealed partial class KpiPropertyListReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Base case of the KPI property list: the single symbol at position 1 must already be an
    /// Ast.stmt, or the cast throws InvalidCastException.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      // Consing onto Empty yields a one-element list that the recursive rule below extends.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    /// <summary>
    /// The action keeps no fields, so one shared instance can serve every reduction of this rule.
    /// </summary>
    internal static readonly KpiPropertyListReduction1 Instance = new KpiPropertyListReduction1();
  }

  internal sealed class KpiPropertyListReduction2 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Recursive case: position 1 holds the list built so far and position 3 the next property;
    /// position 2 is not read, so it adds nothing to the list.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // Cons puts the newest item first, so reading a, b, c gives [a] then [b; a] then [c; b; a];
      // this method does not restore source order.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly KpiPropertyListReduction2 Instance = new KpiPropertyListReduction2();
  }

  internal sealed class KpiPropertyReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Builds one KPI property from a string at position 1 and a node at position 3, skipping
    /// position 2.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // The string and the node are kept as a pair in a Property node, in that order.
      return Ast.stmt.NewProperty(x1, x3);
    }
    internal static readonly KpiPropertyReduction1 Instance = new KpiPropertyReduction1();
  }

  internal sealed class CreateSessionCubeReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Reduces a whole session-cube statement; positions 1, 5 and 7 are not read, so only the
    /// values at 2, 3, 4, 6 and 8 are taken from the stack.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      string x2 = ((string) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // Position 4 becomes the first operand of the SessionCube node, ahead of both lists.
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      FSharpList<Ast.stmt> x6 = ((FSharpList<Ast.stmt>) parseState.GetInput(6));
      FSharpList<Ast.stmt> x8 = ((FSharpList<Ast.stmt>) parseState.GetInput(8));
      // Both lists arrive newest-first from left-recursive rules, so each is reversed before being
      // wrapped in a List node; for example [c; b; a] becomes [a; b; c], restoring source order.
      return Ast.stmt.NewSessionCube(x4,
        Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(x6)),
        Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(x8)));
    }
    internal static readonly CreateSessionCubeReduction1 Instance = new CreateSessionCubeReduction1();
  }

  internal sealed class SessionCubeNameListReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Base case of the name list, built the same way as the KPI property list: a one-element list
    /// holding the node at position 1.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly SessionCubeNameListReduction1 Instance = new SessionCubeNameListReduction1();
  }

  internal sealed class SessionCubeNameListReduction2 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Recursive case: takes the accumulated list at position 1 and the new name at position 3.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // The new name goes on the front, so after three names the list holds them in reverse source
      // order.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly SessionCubeNameListReduction2 Instance = new SessionCubeNameListReduction2();
  }

  internal sealed class SessionCubeNameReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Pass-through: the node already built for position 1 becomes the value of this rule
    /// unchanged.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly SessionCubeNameReduction1 Instance = new SessionCubeNameReduction1();
  }

  internal sealed class SessionCubeParamListReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Base case of the parameter list, starting a one-element list from position 1.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x1, FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly SessionCubeParamListReduction1 Instance = new SessionCubeParamListReduction1();
  }

  internal sealed class SessionCubeParamListReduction2 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Recursive case of the parameter list, taking the list at 1 and the new parameter at 3.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      FSharpList<Ast.stmt> x1 = ((FSharpList<Ast.stmt>) parseState.GetInput(1));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      // Prepends, so parameters accumulate newest-first like the other lists here.
      return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(x3, x1);
    }
    internal static readonly SessionCubeParamListReduction2 Instance = new SessionCubeParamListReduction2();
  }

  internal sealed class SessionCubeParamReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// The first of two alternatives for a parameter; both hand back the position-1 node unchanged,
    /// so the parameter list can hold nodes from either.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly SessionCubeParamReduction1 Instance = new SessionCubeParamReduction1();
  }

  internal sealed class SessionCubeParamReduction2 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Second alternative, also a pass-through of position 1; which nodes reach it depends on the
    /// grammar tables that pick this action.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly SessionCubeParamReduction2 Instance = new SessionCubeParamReduction2();
  }

  internal sealed class SessionCubeMeasureReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Plain measure: the node at position 2 is wrapped in a Measure node and position 1 is not
    /// read.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      return Ast.stmt.NewMeasure(x2);
    }
    internal static readonly SessionCubeMeasureReduction1 Instance = new SessionCubeMeasureReduction1();
  }

  internal sealed class SessionCubeMeasureReduction2 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Hidden variant: reads one more symbol than the plain form, at position 3.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // The MeasureHidden node takes only the position-2 node.
      return Ast.stmt.NewMeasureHidden(x2);
    }
    internal static readonly SessionCubeMeasureReduction2 Instance = new SessionCubeMeasureReduction2();
  }

  internal sealed class SessionCubeMeasureReduction3 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Measure with an alias: positions 2 and 4 go into MeasureAsString in that order, and position
    /// 3 is not read.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      return Ast.stmt.NewMeasureAsString(x2, x4);
    }
    internal static readonly SessionCubeMeasureReduction3 Instance = new SessionCubeMeasureReduction3();
  }

  internal sealed class SessionCubeMeasureReduction4 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Hidden measure with an alias: one symbol longer than the form above, so the alias moves from
    /// position 4 to position 5.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      // Only positions 2 and 5 go into the node, in that order.
      return Ast.stmt.NewMeasureHiddenAsString(x2, x5);
    }
    internal static readonly SessionCubeMeasureReduction4 Instance = new SessionCubeMeasureReduction4();
  }

  internal sealed class SessionCubeDimsDefinitionReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Pass-through: the dimension definition at position 1 becomes this rule's value.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      Ast.stmt x1 = ((Ast.stmt) parseState.GetInput(1));
      return x1;
    }
    internal static readonly SessionCubeDimsDefinitionReduction1 Instance = new SessionCubeDimsDefinitionReduction1();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction1 : FSharpFunc<IParseState,object> {
    /// <summary>
    /// Every source-dimension action builds a six-slot Dimension node whose first slot is the
    /// position-2 node and whose second slot is Null in all fourteen forms shown; the forms differ
    /// only in which later slots get a parsed value.
    /// </summary>
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // Unused slots get a NewNull(null) node rather than a bare null, so every slot of the result
      // holds an Ast.stmt.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction1 Instance = new SessionCubeSourceDimDefinitionReduction1();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction2 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      // Adds one node at position 3, placed in the sixth slot.
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x3 = ((Ast.stmt) parseState.GetInput(3));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), x3);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction2 Instance = new SessionCubeSourceDimDefinitionReduction2();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction3 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // Position 3 is not read; the node at position 4 fills the fifth slot.
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4,
        Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction3 Instance = new SessionCubeSourceDimDefinitionReduction3();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction4 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // Combines the two forms above: position 4 fills slot five and position 5 fills slot six,
      // with position 3 not read.
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4,
        x5);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction4 Instance = new SessionCubeSourceDimDefinitionReduction4();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction5 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // The position-4 node now fills slot four instead of slot five, so the same input position
      // can land in different slots depending on the rule.
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction5 Instance = new SessionCubeSourceDimDefinitionReduction5();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction6 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // As the form above, with the position-5 node added in slot six.
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, Ast.stmt.NewNull(null),
        x5);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction6 Instance = new SessionCubeSourceDimDefinitionReduction6();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction7 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      // Slot four from position 4 and slot five from position 6; positions 3 and 5 are not read.
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, x6, Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction7 Instance = new SessionCubeSourceDimDefinitionReduction7();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction8 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      // Widest form without a string: slots four, five and six come from positions 4, 6 and 7, and
      // only slot two stays Null.
      Ast.stmt x7 = ((Ast.stmt) parseState.GetInput(7));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), x4, x6, x7);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction8 Instance = new SessionCubeSourceDimDefinitionReduction8();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction9 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      // From here on, a string at position 3 is wrapped with NewAttributeElement and stored in
      // slot three, which moves each later input one position to the right compared with the forms
      // above.
      string x3 = ((string) parseState.GetInput(3));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction9 Instance = new SessionCubeSourceDimDefinitionReduction9();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction10 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // Adds the position-4 node in slot six, next to the attribute element in slot three.
      Ast.stmt x4 = ((Ast.stmt) parseState.GetInput(4));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null), x4);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction10 Instance = new SessionCubeSourceDimDefinitionReduction10();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction11 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // Position 4 is not read; position 5 fills slot five, matching the form that used position 4
      // without the string.
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null), x5,
        Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction11 Instance = new SessionCubeSourceDimDefinitionReduction11();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction12 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // Slots three, five and six are filled from positions 3, 5 and 6.
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), Ast.stmt.NewNull(null), x5, x6);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction12 Instance = new SessionCubeSourceDimDefinitionReduction12();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction13 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      // Position 5 goes into slot four here rather than slot five; the same position maps to
      // different slots in different rules.
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), x5, Ast.stmt.NewNull(null),
        Ast.stmt.NewNull(null));
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction13 Instance = new SessionCubeSourceDimDefinitionReduction13();
  }

  internal sealed class SessionCubeSourceDimDefinitionReduction14 : FSharpFunc<IParseState,object> {
    public override object Invoke(IParseState parseState) {
      string x1 = ((string) parseState.GetInput(1));
      Ast.stmt x2 = ((Ast.stmt) parseState.GetInput(2));
      string x3 = ((string) parseState.GetInput(3));
      Ast.stmt x5 = ((Ast.stmt) parseState.GetInput(5));
      Ast.stmt x6 = ((Ast.stmt) parseState.GetInput(6));
      // Fills slots three, four and six; slots two and five stay Null.
      return Ast.stmt.NewDimension(x2, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(x3), x5, Ast.stmt.NewNull(null), x6);
    }
    internal static readonly SessionCubeSourceDimDefinitionReduction14 Instance = new SessionCubeSourceDimDefinitionReduction14();
  }

  internal sealed partial class SessionCubeSourceDimDefinitionReduction15 : FSharpFunc<IParseState,object> {
  }
}
}
