/*
 * Builds abstract syntax tree nodes for MDX statements that move dimension members, update
 * dimensions, members and cell calculations, and create actions with their bodies. Each nested
 * class is a stateless function from the parser state to a boxed Ast.stmt or F# list, and each
 * exposes one shared static Instance. Invoke reads the right-hand-side values of its grammar rule
 * by 1-based position with GetInput and casts each one to the type that symbol carries, so a
 * grammar change that shifts a position breaks the cast or silently moves a value into the wrong
 * slot. Property lists grow newest first in the Start/Append actions and are turned back with
 * ListModule.Reverse by the rule that consumes them. Rule variants without properties or without a
 * condition fill that slot with Ast.stmt.NewNull(null), so every node of one kind keeps the same
 * shape.
 */
namespace Pelvazo.Mdx.Parser {
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class Pars {

    /// <summary>
    /// Reduces the move form whose seventh symbol is a single where expression. No equality
    /// condition is attached, so the condition slot gets a Null node and the boolean is true.
    /// </summary>
    [System.Serializable]
    internal sealed class MoveDimensionWhereAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        /// <summary>
        /// Internal and empty: the class holds no fields, so the single Instance below is enough
        /// for every reduction of this rule.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal MoveDimensionWhereAction() {}
    /// <summary>
    /// Every position read here is cast, so each must hold the stated type, including the keyword
    /// strings at 1, 2, 3, 5 and 6; a mismatch throws InvalidCastException. The node itself is
    /// built only from the stmts at 4 and 7.
    /// </summary>
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string moveToken = (string)(parseState.GetInput(1));
     string dimensionToken = (string)(parseState.GetInput(2));
     string toToken = (string)(parseState.GetInput(3));
     Ast.stmt member = (Ast.stmt)(parseState.GetInput(4));
     string positionToken = (string)(parseState.GetInput(5));
     string whereToken = (string)(parseState.GetInput(6));
     Ast.stmt whereDimension = (Ast.stmt)(parseState.GetInput(7));
     // Argument order is member, where expression, condition, flag; both equals variants below
     // fill the same four slots.
     return Ast.stmt.NewMoveDimension(member,whereDimension,Ast.stmt.NewNull(null),true);
    }
    /// <summary>
    /// Has no per-call state, so one instance can serve every reduction of this rule without
    /// carrying anything between calls.
    /// </summary>
    internal static readonly Pars.MoveDimensionWhereAction Instance = new Pars.MoveDimensionWhereAction();
    }
    /// <summary>
    /// Reduces the form with an equality condition but no split where value. The dimension name at
    /// 6 and its value at 8 become the condition, the stmt at 10 is the where part, and the flag is
    /// false, unlike both other move forms. Positions 5 and 7 are not read or cast.
    /// </summary>
    [System.Serializable]
    internal sealed class MoveDimensionEqualsAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal MoveDimensionEqualsAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string moveToken = (string)(parseState.GetInput(1));
     string dimensionToken = (string)(parseState.GetInput(2));
     string toToken = (string)(parseState.GetInput(3));
     Ast.stmt member = (Ast.stmt)(parseState.GetInput(4));
     string dimension = (string)(parseState.GetInput(6));
     Ast.stmt dimensionValue = (Ast.stmt)(parseState.GetInput(8));
     string whereToken = (string)(parseState.GetInput(9));
     Ast.stmt whereDimension = (Ast.stmt)(parseState.GetInput(10));
     // For a dimension name "Year" and a value node v, the condition is Operation("=",
     // String("Year"), v); the name is wrapped in a String node so both operands are Ast.stmt.
     return Ast.stmt.NewMoveDimension(member,whereDimension,Ast.stmt.NewOperation("=",Ast.stmt.NewString(dimension),dimensionValue),false);
    }
    internal static readonly Pars.MoveDimensionEqualsAction Instance = new Pars.MoveDimensionEqualsAction();
    }
    /// <summary>
    /// Like the equals form, but the where part spans two symbols: a string at 10 and a stmt at 11.
    /// Only the stmt at 11 goes into the where slot, and the flag is true.
    /// </summary>
    [System.Serializable]
    internal sealed class MoveDimensionEqualsWhereAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal MoveDimensionEqualsWhereAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string moveToken = (string)(parseState.GetInput(1));
     string dimensionToken = (string)(parseState.GetInput(2));
     string toToken = (string)(parseState.GetInput(3));
     Ast.stmt member = (Ast.stmt)(parseState.GetInput(4));
     string dimension = (string)(parseState.GetInput(6));
     Ast.stmt dimensionValue = (Ast.stmt)(parseState.GetInput(8));
     string whereToken = (string)(parseState.GetInput(9));
     // Cast to string here, whereas position 10 in MoveDimensionEqualsAction is cast to Ast.stmt;
     // the two rules differ at this position, so the casts cannot be shared.
     string whereDimension = (string)(parseState.GetInput(10));
     Ast.stmt whereDimensionValue = (Ast.stmt)(parseState.GetInput(11));
     return Ast.stmt.NewMoveDimension(member,whereDimensionValue,Ast.stmt.NewOperation("=",Ast.stmt.NewString(dimension),dimensionValue),true);
    }
    internal static readonly Pars.MoveDimensionEqualsWhereAction Instance = new Pars.MoveDimensionEqualsWhereAction();
    }
    /// <summary>
    /// Builds an UpdateClause labelled with the fixed text "CUSTOM ROLLUP FOR MEMBER", a List of
    /// the members from position 6, the assignment from 8 and a Null properties slot. Positions 1,
    /// 4 and 7 are not read.
    /// </summary>
    [System.Serializable]
    internal sealed class CustomRollupUpdateAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CustomRollupUpdateAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string customToken = (string)(parseState.GetInput(2));
     string rollupToken = (string)(parseState.GetInput(3));
     string memberToken = (string)(parseState.GetInput(5));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> members = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(6));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(8));
     // ListModule.Reverse returns a new list in the opposite order. If the members list was built
     // by prepending, as the property lists in this file are, this puts it back in source order.
     return Ast.stmt.NewUpdateClause(Ast.stmt.NewString("CUSTOM ROLLUP FOR MEMBER"),Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((members))),assignment,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.CustomRollupUpdateAction Instance = new Pars.CustomRollupUpdateAction();
    }
    /// <summary>
    /// Labels the clause "DIMENSION" and passes the dimension stmt from 3 in the slot where the
    /// member forms pass the member; the properties slot is Null.
    /// </summary>
    [System.Serializable]
    internal sealed class DimensionUpdateAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal DimensionUpdateAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string dimensionToken = (string)(parseState.GetInput(2));
     Ast.stmt dimension = (Ast.stmt)(parseState.GetInput(3));
     string asToken = (string)(parseState.GetInput(5));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(7));
     return Ast.stmt.NewUpdateClause(Ast.stmt.NewString("DIMENSION"),dimension,assignment,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.DimensionUpdateAction Instance = new Pars.DimensionUpdateAction();
    }
    /// <summary>
    /// Shares the "DIMENSION MEMBER" label with the with-properties variant below. The two give the
    /// same node shape and differ only in the fourth slot, which is Null here and a List there.
    /// </summary>
    [System.Serializable]
    internal sealed class DimensionMemberUpdateAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal DimensionMemberUpdateAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string dimensionToken = (string)(parseState.GetInput(2));
     string memberToken = (string)(parseState.GetInput(3));
     Ast.stmt member = (Ast.stmt)(parseState.GetInput(4));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(6));
     return Ast.stmt.NewUpdateClause(Ast.stmt.NewString("DIMENSION MEMBER"),member,assignment,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.DimensionMemberUpdateAction Instance = new Pars.DimensionMemberUpdateAction();
    }
    /// <summary>
    /// Same positions as the plain member update, plus the property list at 7 that fills the fourth
    /// slot.
    /// </summary>
    [System.Serializable]
    internal sealed class DimensionMemberUpdateWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal DimensionMemberUpdateWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string dimensionToken = (string)(parseState.GetInput(2));
     string memberToken = (string)(parseState.GetInput(3));
     Ast.stmt member = (Ast.stmt)(parseState.GetInput(4));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(6));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(7));
     // Worked trace for properties P1, P2, P3: the start action gives [P1], two appends give [P2;
     // P1] and then [P3; P2; P1], and Reverse yields [P1; P2; P3].
     return Ast.stmt.NewUpdateClause(Ast.stmt.NewString("DIMENSION MEMBER"),member,assignment,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.DimensionMemberUpdateWithPropertiesAction Instance = new Pars.DimensionMemberUpdateWithPropertiesAction();
    }
    /// <summary>
    /// Starts a property list from the single property at 1. The append action prepends, so the
    /// list stays newest first until the consuming rule reverses it.
    /// </summary>
    [System.Serializable]
    internal sealed class UpdatePropertyListStartAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal UpdatePropertyListStartAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt property = (Ast.stmt)(parseState.GetInput(1));
     // Cons onto Empty gives a one-element F# list, so a list built through this start action and
     // the append action never comes out empty.
     return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(property,Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly Pars.UpdatePropertyListStartAction Instance = new Pars.UpdatePropertyListStartAction();
    }
    /// <summary>
    /// Takes the list built so far at 1 and the next property at 3; position 2 is not read.
    /// </summary>
    [System.Serializable]
    internal sealed class UpdatePropertyListAppendAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal UpdatePropertyListAppendAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(1));
     Ast.stmt property = (Ast.stmt)(parseState.GetInput(3));
     // Cons is constant time and leaves the earlier list unchanged; a single Reverse in the
     // consuming rule then restores source order instead of appending at each step.
     return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(property,properties);
    }
    internal static readonly Pars.UpdatePropertyListAppendAction Instance = new Pars.UpdatePropertyListAppendAction();
    }
    /// <summary>
    /// Pairs the name string at 1 with the value stmt at 3 in a Property node; position 2 is not
    /// read. CellCalculationPropertyAction, ActionPropertyAction and ActionBodyPropertyAction build
    /// the same node from the same positions.
    /// </summary>
    [System.Serializable]
    internal sealed class UpdatePropertyAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal UpdatePropertyAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string name = (string)(parseState.GetInput(1));
     Ast.stmt value = (Ast.stmt)(parseState.GetInput(3));
     return Ast.stmt.NewProperty(name,value);
    }
    internal static readonly Pars.UpdatePropertyAction Instance = new Pars.UpdatePropertyAction();
    }
    /// <summary>
    /// Builds an UpdateCellCalculation from the calculation at 3, the cell query at 5 and the
    /// assignment at 7, with Null for properties. Only these three positions are read.
    /// </summary>
    [System.Serializable]
    internal sealed class CellCalculationUpdateAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CellCalculationUpdateAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt calculation = (Ast.stmt)(parseState.GetInput(3));
     Ast.stmt cellQuery = (Ast.stmt)(parseState.GetInput(5));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(7));
     return Ast.stmt.NewUpdateCellCalculation(calculation,cellQuery,assignment,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.CellCalculationUpdateAction Instance = new Pars.CellCalculationUpdateAction();
    }
    /// <summary>
    /// Same positions as the plain cell-calculation update, plus the property list at 8 in the last
    /// slot.
    /// </summary>
    [System.Serializable]
    internal sealed class CellCalculationUpdateWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CellCalculationUpdateWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt calculation = (Ast.stmt)(parseState.GetInput(3));
     Ast.stmt cellQuery = (Ast.stmt)(parseState.GetInput(5));
     Ast.stmt assignment = (Ast.stmt)(parseState.GetInput(7));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(8));
     // Reversed like the member property list; the cell-calculation Start/Append pair builds its
     // list newest first in the same way.
     return Ast.stmt.NewUpdateCellCalculation(calculation,cellQuery,assignment,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.CellCalculationUpdateWithPropertiesAction Instance = new Pars.CellCalculationUpdateWithPropertiesAction();
    }
    /// <summary>
    /// Body matches UpdatePropertyListStartAction: a one-element list holding the property from
    /// position 1.
    /// </summary>
    [System.Serializable]
    internal sealed class CellCalculationPropertyListStartAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CellCalculationPropertyListStartAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt property = (Ast.stmt)(parseState.GetInput(1));
     return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(property,Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
    }
    internal static readonly Pars.CellCalculationPropertyListStartAction Instance = new Pars.CellCalculationPropertyListStartAction();
    }
    /// <summary>
    /// Body matches UpdatePropertyListAppendAction: the property at 3 is prepended to the list at
    /// 1.
    /// </summary>
    [System.Serializable]
    internal sealed class CellCalculationPropertyListAppendAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CellCalculationPropertyListAppendAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(1));
     Ast.stmt property = (Ast.stmt)(parseState.GetInput(3));
     return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(property,properties);
    }
    internal static readonly Pars.CellCalculationPropertyListAppendAction Instance = new Pars.CellCalculationPropertyListAppendAction();
    }
    /// <summary>
    /// Same Property node as UpdatePropertyAction, from the name at 1 and the value at 3.
    /// </summary>
    [System.Serializable]
    internal sealed class CellCalculationPropertyAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CellCalculationPropertyAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string name = (string)(parseState.GetInput(1));
     Ast.stmt value = (Ast.stmt)(parseState.GetInput(3));
     return Ast.stmt.NewProperty(name,value);
    }
    internal static readonly Pars.CellCalculationPropertyAction Instance = new Pars.CellCalculationPropertyAction();
    }
    /// <summary>
    /// Same body again: name string at 1, value stmt at 3, position 2 not read.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionPropertyAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionPropertyAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string name = (string)(parseState.GetInput(1));
     Ast.stmt value = (Ast.stmt)(parseState.GetInput(3));
     return Ast.stmt.NewProperty(name,value);
    }
    internal static readonly Pars.ActionPropertyAction Instance = new Pars.ActionPropertyAction();
    }
    /// <summary>
    /// Same Property construction as the three classes above, from the same positions.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyPropertyAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyPropertyAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string name = (string)(parseState.GetInput(1));
     Ast.stmt value = (Ast.stmt)(parseState.GetInput(3));
     return Ast.stmt.NewProperty(name,value);
    }
    internal static readonly Pars.ActionBodyPropertyAction Instance = new Pars.ActionBodyPropertyAction();
    }
    /// <summary>
    /// Builds a CreateAction from the cube name string at 3, an action name that arrives as a stmt
    /// at 5, and the body at 6.
    /// </summary>
    [System.Serializable]
    internal sealed class CreateDefaultAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CreateDefaultAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string actionToken = (string)(parseState.GetInput(2));
     string cubeName = (string)(parseState.GetInput(3));
     Ast.stmt actionName = (Ast.stmt)(parseState.GetInput(5));
     Ast.stmt body = (Ast.stmt)(parseState.GetInput(6));
     // The action name at position 5 is a plain or a bracketed string; it is passed on as written,
     // brackets included, as the named form passes its parsed string.
     string name = actionName is Ast.stmt.BracketedString bracketed ? "[" + bracketed.Item.Replace("]", "]]") + "]" : ((Ast.stmt.String)actionName).Item;
     return Ast.stmt.NewCreateAction(cubeName,name,body);
    }
    internal static readonly Pars.CreateDefaultAction Instance = new Pars.CreateDefaultAction();
    }
    /// <summary>
    /// Gives the same node as the default form, but position 5 is already a string, so it goes into
    /// the node as it is, with no bracketing or escaping.
    /// </summary>
    [System.Serializable]
    internal sealed class CreateNamedAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal CreateNamedAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string actionToken = (string)(parseState.GetInput(2));
     string cubeName = (string)(parseState.GetInput(3));
     string actionName = (string)(parseState.GetInput(5));
     Ast.stmt body = (Ast.stmt)(parseState.GetInput(6));
     return Ast.stmt.NewCreateAction(cubeName,actionName,body);
    }
    internal static readonly Pars.CreateNamedAction Instance = new Pars.CreateNamedAction();
    }
    /// <summary>
    /// Cube-level action body: the action type at 4 and a Null property slot. Position 2 is cast to
    /// string but not placed in the node.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyCubeAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyCubeAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string cubeToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     return Ast.stmt.NewActionBodyCube(actionType,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.ActionBodyCubeAction Instance = new Pars.ActionBodyCubeAction();
    }
    /// <summary>
    /// Same as the cube body above, with the property list at 6 reversed into the last slot.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyCubeWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyCubeWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string cubeToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(6));
     return Ast.stmt.NewActionBodyCube(actionType,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.ActionBodyCubeWithPropertiesAction Instance = new Pars.ActionBodyCubeWithPropertiesAction();
    }
    /// <summary>
    /// Takes the target stmt at 2 and the action type at 4, and passes false. The member-set forms
    /// below pass true and read the type one position later, at 5, because position 3 holds a
    /// string there.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyMembersAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyMembersAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt target = (Ast.stmt)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     return Ast.stmt.NewActionBodyMembers(target,false,actionType,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.ActionBodyMembersAction Instance = new Pars.ActionBodyMembersAction();
    }
    /// <summary>
    /// Same positions and false flag as the plain members body, with the property list at 6
    /// reversed into the last slot.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyMembersWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyMembersWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt target = (Ast.stmt)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(6));
     return Ast.stmt.NewActionBodyMembers(target,false,actionType,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.ActionBodyMembersWithPropertiesAction Instance = new Pars.ActionBodyMembersWithPropertiesAction();
    }
    /// <summary>
    /// Sets the boolean to true, which is the only thing that separates this node from the plain
    /// members form; the target is still at 2 and the keyword string sits at 3.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyMemberSetAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyMemberSetAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt target = (Ast.stmt)(parseState.GetInput(2));
     string membersToken = (string)(parseState.GetInput(3));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(5));
     return Ast.stmt.NewActionBodyMembers(target,true,actionType,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.ActionBodyMemberSetAction Instance = new Pars.ActionBodyMemberSetAction();
    }
    /// <summary>
    /// Member-set body with properties: the type is at 5, so the list is at 7, two positions later
    /// than in the members form.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyMemberSetWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyMemberSetWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     Ast.stmt target = (Ast.stmt)(parseState.GetInput(2));
     string membersToken = (string)(parseState.GetInput(3));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(5));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(7));
     return Ast.stmt.NewActionBodyMembers(target,true,actionType,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.ActionBodyMemberSetWithPropertiesAction Instance = new Pars.ActionBodyMemberSetWithPropertiesAction();
    }
    /// <summary>
    /// Cells body: the action type at 4 with a Null property slot; the string at 2 is only cast.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyCellsAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyCellsAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string cellsToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     return Ast.stmt.NewActionBodyCells(actionType,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.ActionBodyCellsAction Instance = new Pars.ActionBodyCellsAction();
    }
    /// <summary>
    /// Same as the cells body, with the property list at 6 reversed into the last slot.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodyCellsWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodyCellsWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string cellsToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(6));
     return Ast.stmt.NewActionBodyCells(actionType,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.ActionBodyCellsWithPropertiesAction Instance = new Pars.ActionBodyCellsWithPropertiesAction();
    }
    /// <summary>
    /// Set body: the action type at 4 and a Null property slot, the same layout as the cube and
    /// cells bodies.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodySetAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodySetAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string setToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     return Ast.stmt.NewActionBodySet(actionType,Ast.stmt.NewNull(null));
    }
    internal static readonly Pars.ActionBodySetAction Instance = new Pars.ActionBodySetAction();
    }
    /// <summary>
    /// Set body with properties: the list at 6 is reversed into the last slot, so the properties
    /// come out in source order if they were built by prepending.
    /// </summary>
    [System.Serializable]
    internal sealed class ActionBodySetWithPropertiesAction : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState,object> {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal ActionBodySetWithPropertiesAction() {}
    public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
    {
     string setToken = (string)(parseState.GetInput(2));
     Ast.stmt actionType = (Ast.stmt)(parseState.GetInput(4));
     Microsoft.FSharp.Collections.FSharpList<Ast.stmt> properties = (Microsoft.FSharp.Collections.FSharpList<Ast.stmt>)(parseState.GetInput(6));
     return Ast.stmt.NewActionBodySet(actionType,Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>((properties))));
    }
    internal static readonly Pars.ActionBodySetWithPropertiesAction Instance = new Pars.ActionBodySetWithPropertiesAction();
    }
}
}
