/*
 * Turns MDX text into a tree of MDX objects in two stages. Compile runs the lexer and parser over
 * the text to get an F# syntax tree of stmt nodes, then passes that tree to getParamList and
 * returns its result. Translate maps one stmt node to its object form by switching on the node's
 * union tag and translating child nodes first, so each result is built bottom-up from children
 * that are already translated. Most tags build a statement or expression object, a band of tags
 * becomes FunctionName values, and a few cases yield a string, an empty F# list or null, which the
 * parent case casts to the type it expects. Parse failures and tree-building failures are each
 * rethrown as MdxParseException, with the first exception kept inside.
 */
using FSharp.Text.Lexing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using stmt = Pelvazo.Mdx.Parser.Ast.stmt;

namespace Pelvazo.Mdx.Parser
{
  public static partial class MdxParser
  {
    /// <summary>
    /// First union tag in the function-name band. The default branch of Translate subtracts it from
    /// the tag, so tag 99 becomes FunctionName value 0.
    /// </summary>
    private const int FirstFunctionNameTag = 99;
    /// <summary>
    /// Last tag in that band, inclusive. 249 - 99 + 1 gives 151 tags, which map to FunctionName
    /// values 0 through 150. Tags 250 to 252 sit just past the band and have their own explicit
    /// cases.
    /// </summary>
    private const int LastFunctionNameTag = 249;

    /// <summary>
    /// Adapts the lexer's token method into the curried F# function that the generated parser
    /// takes. It is built once and shared by every Compile call, while each call creates its own
    /// LexBuffer.
    /// </summary>
    private static readonly FSharpFunc<LexBuffer<char>, Pars.token> Tokenizer =
      FSharpFunc<LexBuffer<char>, Pars.token>.FromConverter(Lex.token);

    /// <summary>
    /// Recursive, so the depth of the tree sets the stack depth. It returns object rather than
    /// IMdxObject because some cases yield a string, a boxed FunctionName, an F# list or null. Each
    /// parent casts its children to what it needs, and a child of the wrong kind throws
    /// InvalidCastException at that cast.
    /// </summary>
    internal static object Translate(stmt e)
    {
      object result;
      // Tag is the F# union case index. Each case casts e to the matching nested type to reach its
      // item fields, and C# evaluates constructor arguments left to right, so children are
      // translated in argument order before the constructor runs.
      switch (e.Tag)
      {
        case 0:
          {
            var node = (stmt.ActionBodyCube)e;
            // The four ActionBody cases each wrap two translated children in their own
            // create-action body type.
            result = new CreateActionBodyCube((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 1:
          {
            var node = (stmt.ActionBodyMembers)e;
            // item2 is passed straight through without Translate, so it is a plain field value
            // rather than a child node.
            result = new CreateActionBodyMember((IMdxObject)Translate(node.item1), node.item2, (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 2:
          {
            var node = (stmt.ActionBodyCells)e;
            result = new CreateActionBodyCells((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 3:
          {
            var node = (stmt.ActionBodySet)e;
            result = new CreateActionBodySet((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 4:
          {
            var node = (stmt.AlterCube)e;
            result = new AlterCubeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 5:
          {
            var node = (stmt.As)e;
            result = new AsStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 6:
          {
            var node = (stmt.AsString)e;
            result = new AsProperty((IMdxObject)Translate(node.item));
            break;
          }
        case 7:
          {
            var node = (stmt.AttributeList)e;
            AttributeList attributeList = new AttributeList();
            // Items are added in list order, so the attribute list keeps the order they had in the
            // source.
            foreach (stmt item in node.item)
              attributeList.AddExpression((IMdxObject)Translate(item));
            result = attributeList;
            break;
          }
        case 8:
          {
            var node = (stmt.BracketedString)e;
            MemberElement memberElement = new MemberElement(node.item);
            // Marks the element so that its brackets are kept. The String case builds the same
            // kind of element without this call.
            memberElement.SetForcedBrackets();
            result = memberElement;
            break;
          }
        case 9:
          {
            var node = (stmt.CallStatement)e;
            result = new CallStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 10:
          {
            var node = (stmt.CaseSimpleStmt)e;
            result = new CaseSimpleStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 11:
          {
            var node = (stmt.CaseSearchStmt)e;
            result = new CaseSearchStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 12:
          {
            var node = (stmt.UpdateCellCalculation)e;
            result = new UpdateCellCalculationStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 13:
          {
            var node = (stmt.CellCalculationBodyClause)e;
            result = new CellCalculationBodyClause((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 14:
          {
            var node = (stmt.CellPropertyList)e;
            CellPropertyList cellPropertyList = new CellPropertyList();
            foreach (stmt item in node.item)
              cellPropertyList.Add((string)Translate(item));
            result = cellPropertyList;
            break;
          }
        case 15:
          {
            var node = (stmt.CellPropertyListItem)e;
            // Returns the raw field rather than an IMdxObject. This node can only be used where a
            // parent casts it to string, as the CellPropertyList case does.
            result = node.item;
            break;
          }
        case 16:
          {
            var node = (stmt.ClearCalculations)e;
            result = new ClearCalculationsStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 17:
          {
            var node = (stmt.ContentDefinition)e;
            result = new ContentDefinitionStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 18:
          {
            var node = (stmt.CreateAction)e;
            // The first two fields are passed untranslated. Only the third field is a child node.
            result = new CreateActionStatement(node.item1, node.item2, (IMdxObject)Translate(node.item3));
            break;
          }
        case 19:
          {
            var node = (stmt.CreateCellCalculation)e;
            result = new CreateCellCalculationStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 20:
          {
            var node = (stmt.CreateDimension)e;
            result = new CreateDimensionStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 21:
          {
            var node = (stmt.CreateKPI)e;
            // As with CreateAction, the first two fields are plain values and only the last two
            // are translated.
            result = new CreateKpiStatement(node.item1, node.item2, (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 22:
          {
            var node = (stmt.CreateMember)e;
            result = new CreateMemberStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 23:
          {
            var node = (stmt.CreateSet)e;
            result = new CreateSetStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 24:
          {
            var node = (stmt.CreateSubcube)e;
            result = new CreateSubCubeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 25:
          {
            var node = (stmt.CubeMember)e;
            result = new CubeMemberExpression(node.item1, node.item2);
            break;
          }
        case 26:
          {
            var node = (stmt.DataDefinitionStatement)e;
            result = new DataDefinitionStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 27:
          {
            var node = (stmt.DataManipulationStatement)e;
            result = new DataManipulationStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 28:
          {
            var node = (stmt.Dimension)e;
            // All six children are translated in field order before the statement is built.
            result = new DimensionStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4), (IMdxObject)Translate(node.item5), (IMdxObject)Translate(node.item6));
            break;
          }
        case 29:
          {
            var node = (stmt.DimensionPropertyList)e;
            result = new DimensionPropertyList((IMdxObject)Translate(node.item));
            break;
          }
        case 30:
          {
            var node = (stmt.DrillthroughStatement)e;
            // The four drillthrough cases choose a DrillThroughStatement overload by which parts
            // are present. The query child has to translate to a SelectStatement, which only the
            // two select cases produce.
            result = new DrillThroughStatement((SelectStatement)Translate(node.item));
            break;
          }
        case 31:
          {
            var node = (stmt.DrillthroughStatementAttributes)e;
            // The attribute child has to translate to a List, which the List and MemberList cases
            // produce.
            result = new DrillThroughStatement((SelectStatement)Translate(node.item1), (List)Translate(node.item2));
            break;
          }
        case 32:
          {
            var node = (stmt.DrillthroughStatementMaxRows)e;
            // The max-rows child has to translate to a Number, which the Number case produces.
            result = new DrillThroughStatement((SelectStatement)Translate(node.item1), (Number)Translate(node.item2));
            break;
          }
        case 33:
          {
            var node = (stmt.DrillthroughStatementMaxRowsAttributes)e;
            result = new DrillThroughStatement((SelectStatement)Translate(node.item1), (Number)Translate(node.item2), (List)Translate(node.item3));
            break;
          }
        case 34:
          {
            var node = (stmt.DropAction)e;
            // Both fields are passed untranslated.
            result = new DropActionStatement(node.item1, node.item2);
            break;
          }
        case 35:
          {
            var node = (stmt.DropCellCalculation)e;
            result = new DropCellCalculationStatement(node.item1, node.item2, node.item3);
            break;
          }
        case 36:
          {
            var node = (stmt.DropDimension)e;
            // The third field is passed as is, after the two translated children.
            result = new DropDimensionStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), node.item3);
            break;
          }
        case 37:
          {
            var node = (stmt.DropKpi)e;
            result = new DropKpiStatement(node.item1, node.item2);
            break;
          }
        case 38:
          {
            var node = (stmt.DropMember)e;
            result = new DropMemberStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 39:
          {
            var node = (stmt.DropSet)e;
            result = new DropSetStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 40:
          {
            var node = (stmt.DropSubcube)e;
            result = new DropSubCubeStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 41:
          {
            var node = (stmt.ElseStmt)e;
            result = new ElseStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 42:
          {
            var node = (stmt.ExternalFunctionIdentifier)e;
            result = new ExternalFunctionIdentifier(node.item1, (IMdxObject)Translate(node.item2));
            break;
          }
        case 43:
          // Yields an empty F# list object rather than an MDX object. A parent that casts this
          // result to IMdxObject throws InvalidCastException.
          result = FSharpList<object>.Empty;
          break;
        case 44:
          {
            var node = (stmt.FromSubcube)e;
            result = new FromExpression((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (CellPropertyList)Translate(node.item3));
            break;
          }
        case 45:
          {
            var node = (stmt.Function)e;
            // Translate(node.item1) must reach the default branch, because only that branch
            // returns a boxed FunctionName. The unboxing cast fails for anything else. Parameters
            // are added in source order.
            MdxFunction mdxFunction = new MdxFunction((FunctionName)Translate(node.item1), true);
            foreach (stmt item in node.item2)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            result = mdxFunction;
            break;
          }
        case 46:
          {
            var node = (stmt.AttributeElement)e;
            result = new MdxAttributeElement(node.item);
            break;
          }
        case 47:
          {
            var node = (stmt.FunctionNoParamaters)e;
            // Uses the same name lookup as the Function case, but passes false as the flag and
            // adds no parameters.
            result = new MdxFunction((FunctionName)Translate(node.item), false);
            break;
          }
        case 48:
          {
            var node = (stmt.GlobalCube)e;
            result = new CreateGlobalCubeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 49:
          {
            var node = (stmt.GroupingEntity)e;
            result = new GroupingEntityStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 50:
          {
            var node = (stmt.If)e;
            result = new IfStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 51:
          {
            var node = (stmt.Key)e;
            // Sets IsKey on the very element the child case returned, so no new element is made.
            // The child must translate to a MemberElement, as the String and BracketedString cases
            // do.
            MemberElement memberElement = (MemberElement)Translate(node.item);
            memberElement.IsKey = true;
            result = memberElement;
            break;
          }
        case 52:
          {
            var node = (stmt.KeyList)e;
            // Each key must translate to a MemberElement, and items are added in source order.
            MemberKeyList memberKeyList = new MemberKeyList();
            foreach (stmt item in node.item)
              memberKeyList.Add((MemberElement)Translate(item));
            result = memberKeyList;
            break;
          }
        case 53:
          {
            var node = (stmt.LevelDefinition)e;
            result = new LevelDefinition((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 54:
          {
            var node = (stmt.List)e;
            // Uses the parameterless List constructor, while MemberList passes false. Both add
            // their translated items in order.
            List list = new List();
            foreach (stmt item in node.item)
              list.AddExpression((IMdxObject)Translate(item));
            result = list;
            break;
          }
        case 55:
          {
            var node = (stmt.Measure)e;
            result = new MeasureStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 56:
          {
            var node = (stmt.MeasureAsString)e;
            result = new MeasureStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 57:
          {
            var node = (stmt.MeasureHidden)e;
            result = new MeasureStatement((IMdxObject)Translate(node.item), true);
            break;
          }
        case 58:
          {
            var node = (stmt.MeasureHiddenAsString)e;
            result = new MeasureStatement((IMdxObject)Translate(node.item1), true, (IMdxObject)Translate(node.item2));
            break;
          }
        case 59:
          {
            var node = (stmt.MemberDefinition)e;
            result = new MemberDefinition((IMdxObject)Translate(node.item));
            break;
          }
        case 60:
          {
            var node = (stmt.MemberExpression)e;
            Member member = new Member();
            // Each part must be a MemberElement. A Key node qualifies, since its case returns the
            // element produced by its child.
            foreach (stmt item in node.item)
              member.Add((MemberElement)Translate(item));
            result = member;
            break;
          }
        case 61:
          {
            var node = (stmt.MemberFunction)e;
            // Takes the function built by the first child and sets Tuple on that same object, so
            // item1 must translate to an MdxFunction, for example through the Function or
            // FunctionNoParamaters case.
            MdxFunction mdxFunction = (MdxFunction)Translate(node.item1);
            mdxFunction.Tuple = (IMdxObject)Translate(node.item2);
            result = mdxFunction;
            break;
          }
        case 62:
          {
            var node = (stmt.MemberFunction2)e;
            // Same result shape as FunctionNoParamaters: the name is looked up through the default
            // branch and the flag is false.
            result = new MdxFunction((FunctionName)Translate(node.item), false);
            break;
          }
        case 63:
          {
            var node = (stmt.MemberFunctionBrackets)e;
            // Here the name comes from item2 and the tuple from item1, and the one-argument
            // constructor is used. Parameters are added after the tuple is set.
            MdxFunction mdxFunction = new MdxFunction((FunctionName)Translate(node.item2));
            mdxFunction.Tuple = (IMdxObject)Translate(node.item1);
            foreach (stmt item in node.item3)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            result = mdxFunction;
            break;
          }
        case 64:
          {
            var node = (stmt.MemberFunctionBrackets2)e;
            // Same as MemberFunctionBrackets without a tuple: the name comes from item1 and the
            // parameters from item2.
            MdxFunction mdxFunction = new MdxFunction((FunctionName)Translate(node.item1));
            foreach (stmt item in node.item2)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            result = mdxFunction;
            break;
          }
        case 65:
          {
            var node = (stmt.MemberList)e;
            List list = new List(false);
            foreach (stmt item in node.item)
              list.AddExpression((IMdxObject)Translate(item));
            result = list;
            break;
          }
        case 66:
          {
            var node = (stmt.MoveDimension)e;
            // The fourth field is passed untranslated after three translated children.
            result = new MoveDimensionStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), node.item4);
            break;
          }
        case 67:
          {
            var node = (stmt.NonEmptyClause)e;
            result = new NonemptyClause((IMdxObject)Translate(node.item));
            break;
          }
        case 68:
          // Yields null. Casting null to IMdxObject succeeds, so a parent receives a null argument
          // rather than an error.
          result = null;
          break;
        case 69:
          {
            var node = (stmt.Number)e;
            result = new Number(node.item);
            break;
          }
        case 70:
          {
            var node = (stmt.On)e;
            // The constructor takes the translated axis expression first and the untranslated
            // item1 second, which is the reverse of the node's field order.
            result = new QueryAxisClause((IMdxObject)Translate(node.item2), node.item1);
            break;
          }
        case 71:
          {
            var node = (stmt.OnProperties)e;
            // Like On, with the translated item3 added as a third argument.
            result = new QueryAxisClause((IMdxObject)Translate(node.item2), node.item1, (IMdxObject)Translate(node.item3));
            break;
          }
        case 72:
          {
            var node = (stmt.Operation)e;
            // The operator field item1 is passed untranslated, and both operands are translated.
            result = new Operation(node.item1, (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 73:
          {
            var node = (stmt.Parenthesis)e;
            result = new Parenthesis((IMdxObject)Translate(node.item));
            break;
          }
        case 74:
          {
            var node = (stmt.Property)e;
            // The property name is a plain field, and only the value is translated.
            result = new MdxProperty(node.item1, (IMdxObject)Translate(node.item2));
            break;
          }
        case 75:
          {
            var node = (stmt.PropertyList)e;
            PropertyList propertyList = new PropertyList();
            foreach (stmt item in node.item)
              propertyList.AddProperty((IMdxObject)Translate(item));
            result = propertyList;
            break;
          }
        case 76:
          {
            var node = (stmt.QueryStmtList)e;
            QueryStatementList queryStatementList = new QueryStatementList();
            foreach (stmt item in node.item)
              queryStatementList.AddExpression((IMdxObject)Translate(item));
            result = queryStatementList;
            break;
          }
        case 77:
          {
            var node = (stmt.QuotedExpr)e;
            // item1 is kept as a plain value beside the translated item2.
            result = new QuotedExpression(node.item1, (IMdxObject)Translate(node.item2));
            break;
          }
        case 78:
          {
            var node = (stmt.RefreshCube)e;
            result = new RefreshCubeStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 79:
          {
            var node = (stmt.Scope)e;
            result = new ScopeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 80:
          {
            var node = (stmt.SelectCellCalculation)e;
            result = new SelectCellCalculationStatement((IMdxObject)Translate(node.item));
            break;
          }
        case 81:
          {
            var node = (stmt.SelectStatement)e;
            // The FROM part is translated and the statement is created before any axis is added.
            // Each axis must be a QueryAxisClause, and only the On and OnProperties cases return
            // one.
            SelectStatement selectStatement = new SelectStatement((FromExpression)Translate(node.item2));
            foreach (stmt item in node.item1)
              selectStatement.AddSelectExpression((QueryAxisClause)Translate(item));
            result = selectStatement;
            break;
          }
        case 82:
          {
            var node = (stmt.SelectStatementWith)e;
            // WITH items from item1 are added before the axes from item2, and the FROM part is
            // item3 here rather than item2.
            SelectStatement selectStatement = new SelectStatement((FromExpression)Translate(node.item3));
            foreach (stmt item in node.item1)
              selectStatement.AddWithExpression((IMdxObject)Translate(item));
            foreach (stmt item in node.item2)
              selectStatement.AddSelectExpression((QueryAxisClause)Translate(item));
            result = selectStatement;
            break;
          }
        case 83:
          {
            var node = (stmt.SessionCube)e;
            result = new CreateSessionCubeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 84:
          {
            var node = (stmt.SessionCubeDimFromClause)e;
            // item2 is passed untranslated.
            result = new SessionCubeDimFromClause((IMdxObject)Translate(node.item1), node.item2);
            break;
          }
        case 85:
          {
            var node = (stmt.SetList)e;
            MdxSet mdxSet = new MdxSet();
            // Tuples are added with AddTupleWithoutReturn in source order. The set is returned
            // whole once every item is in.
            foreach (stmt item in node.item)
              mdxSet.AddTupleWithoutReturn((IMdxObject)Translate(item));
            result = mdxSet;
            break;
          }
        case 86:
          {
            var node = (stmt.String)e;
            // A plain string becomes a MemberElement without forced brackets, unlike
            // BracketedString.
            result = new MemberElement(node.item);
            break;
          }
        case 87:
          {
            var node = (stmt.StringConstant)e;
            // Builds a string constant object, which is distinct from the MemberElement that the
            // String case makes.
            result = new MdxString(node.item);
            break;
          }
        case 88:
          {
            var node = (stmt.StringExpression)e;
            // Items go into the builder one at a time in source order. The case returns whatever
            // the builder's Result holds afterwards, not the builder itself.
            ExpressionBuilder expressionBuilder = new ExpressionBuilder();
            foreach (stmt item in node.item)
              expressionBuilder.Add((IMdxObject)Translate(item));
            result = expressionBuilder.Result;
            break;
          }
        case 89:
          {
            var node = (stmt.UpdateClause)e;
            result = new UpdateClauseStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 90:
          {
            var node = (stmt.UpdateCube)e;
            // The third field is passed untranslated.
            result = new UpdateCubeStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), node.item3);
            break;
          }
        case 91:
          {
            var node = (stmt.UpdateCubeClause)e;
            // item4 is passed as a plain value after three translated children.
            result = new UpdateCubeClause((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), node.item4);
            break;
          }
        case 92:
          {
            var node = (stmt.UpdateMemberStatement)e;
            // The first two fields are plain values, and the last two are translated children.
            result = new UpdateMemberStatement(node.item1, node.item2, (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 93:
          {
            var node = (stmt.WhenStmt)e;
            result = new WhenStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2));
            break;
          }
        case 94:
          {
            var node = (stmt.WhenStmtList)e;
            WhenStatementList whenStatementList = new WhenStatementList();
            foreach (stmt item in node.item)
              whenStatementList.AddExpression((IMdxObject)Translate(item));
            result = whenStatementList;
            break;
          }
        case 95:
          {
            var node = (stmt.WithCalculatedMember)e;
            // The three WITH forms share WithExpression and differ by ExpressionType. This one is
            // the calculated-member form.
            result = new WithExpression(ExpressionType.CalculatedMember, (IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 96:
          {
            var node = (stmt.WithCellCalculation)e;
            result = new WithCellCalculationStatement((IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3), (IMdxObject)Translate(node.item4));
            break;
          }
        case 97:
          {
            var node = (stmt.WithMember)e;
            result = new WithExpression(ExpressionType.Member, (IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)Translate(node.item3));
            break;
          }
        case 98:
          {
            var node = (stmt.WithSet)e;
            // A set definition has no third part, so an explicit null fills the last slot. Casting
            // the null to IMdxObject selects the constructor overload that takes it.
            result = new WithExpression(ExpressionType.Set, (IMdxObject)Translate(node.item1), (IMdxObject)Translate(node.item2), (IMdxObject)null);
            break;
          }
        case 250:
          {
            var node = (stmt.VbaFunction)e;
            // The function name is the three string fields joined with no separator. For example,
            // "X", "!" and "Y" give "X!Y". Parameters are then added in order.
            MdxFunction mdxFunction = new MdxFunction(node.item1 + node.item2 + node.item3);
            foreach (stmt item in node.item4)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            result = mdxFunction;
            break;
          }
        case 251:
          {
            var node = (stmt.CustomFunction)e;
            // The name is taken straight from the string field, so no FunctionName lookup happens.
            MdxFunction mdxFunction = new MdxFunction(node.item1);
            foreach (stmt item in node.item2)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            result = mdxFunction;
            break;
          }
        case 252:
          {
            var node = (stmt.CustomMemberFunctionBrackets)e;
            MdxFunction mdxFunction = new MdxFunction(node.item1);
            foreach (stmt item in node.item2)
              mdxFunction.AddParameter((IMdxObject)Translate(item));
            // CustomFunction builds the same object from the same fields, but this case also calls
            // SetParameterBracketsVisible.
            mdxFunction.SetParameterBracketsVisible();
            result = mdxFunction;
            break;
          }
        // Handles every tag without an explicit case. Inside 99..249 the offset from 99 becomes
        // the FunctionName, so tag 120 gives value 21. Outside that band the result is
        // default(FunctionName), the zero value, which is the same value tag 99 produces.
        default:
          // The function name cases of the syntax tree follow the order of the function name list.
          result = e.Tag >= FirstFunctionNameTag && e.Tag <= LastFunctionNameTag
            ? (FunctionName)(e.Tag - FirstFunctionNameTag)
            : default(FunctionName);
          break;
      }
      // A value-type result, such as a FunctionName, leaves here boxed as object.
      return result;
    }

    /// <summary>
    /// Public entry point. A null mdx throws NullReferenceException from ToCharArray without being
    /// wrapped, since that call sits outside both try blocks.
    /// </summary>
    public static IMdxObject Compile(string mdx)
    {
      // The whole string is copied into a char buffer first. The lexer reads from this buffer and
      // keeps track of positions.
      LexBuffer<char> lexbuf = LexBuffer<char>.FromChars(mdx.ToCharArray());
      stmt ast;
      try
      {
        // The parser pulls tokens through Tokenizer from lexbuf until it has a whole tree. Lexer
        // and parser exceptions both land in the catch below.
        ast = Pars.start<char>(Tokenizer, lexbuf);
      }
      catch (Exception ex)
      {
        // EndPos marks the end of the last lexeme the lexer had read when the failure happened.
        Position endPos = lexbuf.EndPos;
        // The column is the absolute offset minus the offset where the current line begins. For
        // example, pos_bol 40 and pos_cnum 47 report character 7 on line pos_lnum.
        string msg = string.Format("Error parsing MDX near line {0}, character {1}", endPos.pos_lnum, endPos.pos_cnum - endPos.pos_bol);
        // The original exception is kept as the inner exception, so the detail from the lexer or
        // parser is not lost.
        throw new MdxParseException(msg, ex);
      }
      IMdxObject paramList;
      try
      {
        // A separate try gives failures in turning the tree into MDX objects a different message
        // from parse errors. Parsing is already done at this point, so no position is reported.
        paramList = getParamList<IMdxObject>(ast);
      }
      catch (Exception ex)
      {
        throw new MdxParseException("Error building MDX AST", ex);
      }
      // The result is returned as built, with no further checks.
      return paramList;
    }
  }
}
