using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
	/// <summary>
	/// Summary description for IMdxVisitor.
	/// </summary>
	public interface IMdxVisitor
	{
		/// <summary>
		/// The accept generic member.
		/// </summary>
		/// <param name="mdxObject">
		/// The MDX object.
		/// </param>
		void Visit(IMdxObject mdxObject);

		/// <summary>
		/// The visit collection<>.
		/// </summary>
		/// <param name="mdxObject">
		/// The MDX object.
		/// </param>
		void Visit(Collection<IMdxObject> mdxObject);

		/// <summary>
		/// The visit array list.
		/// </summary>
		/// <param name="mdxObject">
		/// The MDX object.
		/// </param>
		void Visit(ArrayList mdxObject);

		/// <summary>
		/// The visit alter cube statement.
		/// </summary>
		/// <param name="alterCubeStatementObject">
		/// The alter cube statement object.
		/// </param>
		void Visit(AlterCubeStatement alterCubeStatementObject);

		/// <summary>
		/// The visit as property.
		/// </summary>
		/// <param name="asPropertyObject">
		/// The as property object.
		/// </param>
		void Visit(AsProperty asPropertyObject);

		/// <summary>
		/// The visit as statement.
		/// </summary>
		/// <param name="asStatementObject">
		/// The as statement object.
		/// </param>
		void Visit(AsStatement asStatementObject);

		/// <summary>
		/// The visit attribute list.
		/// </summary>
		/// <param name="attributeListObject">
		/// The attribute list object.
		/// </param>
		void Visit(AttributeList attributeListObject);

		/// <summary>
		/// The visit call statement.
		/// </summary>
		/// <param name="callStatementObject">
		/// The call statement object.
		/// </param>
		void Visit(CallStatement callStatementObject);

		/// <summary>
		/// The visit case search statement.
		/// </summary>
		/// <param name="caseSearchStatementObject">
		/// The case search statement object.
		/// </param>
		void Visit(CaseSearchStatement caseSearchStatementObject);

		/// <summary>
		/// The visit case simple statement.
		/// </summary>
		/// <param name="caseSimpleStatementObject">
		/// The case simple statement object.
		/// </param>
		void Visit(CaseSimpleStatement caseSimpleStatementObject);

		/// <summary>
		/// The visit cell calculation body clause.
		/// </summary>
		/// <param name="cellCalculationBodyClauseObject">
		/// The cell calculation body clause object.
		/// </param>
		void Visit(CellCalculationBodyClause cellCalculationBodyClauseObject);

		/// <summary>
		/// The visit cell property list.
		/// </summary>
		/// <param name="cellPropertyListObject">
		/// The cell property list object.
		/// </param>
		void Visit(CellPropertyList cellPropertyListObject);

		/// <summary>
		/// The visit clear calculations statement.
		/// </summary>
		/// <param name="clearCalculationsStatementObject">
		/// The clear calculations statement object.
		/// </param>
		void Visit(ClearCalculationsStatement clearCalculationsStatementObject);

		/// <summary>
		/// The visit content definition statement.
		/// </summary>
		/// <param name="contentDefinitionStatementObject">
		/// The content definition statement object.
		/// </param>
		void Visit(ContentDefinitionStatement contentDefinitionStatementObject);

		/// <summary>
		/// The visit create action body cells.
		/// </summary>
		/// <param name="createActionBodyCellsObject">
		/// The create action body cells object.
		/// </param>
		void Visit(CreateActionBodyCells createActionBodyCellsObject);

		/// <summary>
		/// The visit create action body cube.
		/// </summary>
		/// <param name="createActionBodyCubeObject">
		/// The create action body cube object.
		/// </param>
		void Visit(CreateActionBodyCube createActionBodyCubeObject);

		/// <summary>
		/// The visit create action body member.
		/// </summary>
		/// <param name="createActionBodyMemberObject">
		/// The create action body member object.
		/// </param>
		void Visit(CreateActionBodyMember createActionBodyMemberObject);

		/// <summary>
		/// The visit create action body set.
		/// </summary>
		/// <param name="createActionBodySetObject">
		/// The create action body set object.
		/// </param>
		void Visit(CreateActionBodySet createActionBodySetObject);

		/// <summary>
		/// The visit create action statement.
		/// </summary>
		/// <param name="createActionStatementObject">
		/// The create action statement object.
		/// </param>
		void Visit(CreateActionStatement createActionStatementObject);

		/// <summary>
		/// The visit create cell calculation statement.
		/// </summary>
		/// <param name="createCellCalculationStatementObject">
		/// The create cell calculation statement object.
		/// </param>
		void Visit(CreateCellCalculationStatement createCellCalculationStatementObject);

		/// <summary>
		/// The visit create dimension statement.
		/// </summary>
		/// <param name="createDimensionStatementObject">
		/// The create dimension statement object.
		/// </param>
		void Visit(CreateDimensionStatement createDimensionStatementObject);

		/// <summary>
		/// The visit create global cube statement.
		/// </summary>
		/// <param name="createGlobalCubeStatementObject">
		/// The create global cube statement object.
		/// </param>
		void Visit(CreateGlobalCubeStatement createGlobalCubeStatementObject);

		/// <summary>
		/// The visit create kpi statement.
		/// </summary>
		/// <param name="createKpiStatementObject">
		/// The create kpi statement object.
		/// </param>
		void Visit(CreateKpiStatement createKpiStatementObject);

		/// <summary>
		/// The visit create member statement.
		/// </summary>
		/// <param name="createMemberStatementObject">
		/// The create member statement object.
		/// </param>
		void Visit(CreateMemberStatement createMemberStatementObject);

		/// <summary>
		/// The visit create session cube statement.
		/// </summary>
		/// <param name="createSessionCubeStatementObject">
		/// The create session cube statement object.
		/// </param>
		void Visit(CreateSessionCubeStatement createSessionCubeStatementObject);

		/// <summary>
		/// The visit create set statement.
		/// </summary>
		/// <param name="createSetStatementObject">
		/// The create set statement object.
		/// </param>
		void Visit(CreateSetStatement createSetStatementObject);

		/// <summary>
		/// The visit create sub cube statement.
		/// </summary>
		/// <param name="createSubCubeStatementObject">
		/// The create sub cube statement object.
		/// </param>
		void Visit(CreateSubCubeStatement createSubCubeStatementObject);

		/// <summary>
		/// The visit cube member expression.
		/// </summary>
		/// <param name="cubeMemberExpressionObject">
		/// The cube member expression object.
		/// </param>
		void Visit(CubeMemberExpression cubeMemberExpressionObject);

		/// <summary>
		/// The visit data definition statement.
		/// </summary>
		/// <param name="dataDefinitionStatementObject">
		/// The data definition statement object.
		/// </param>
		void Visit(DataDefinitionStatement dataDefinitionStatementObject);

		/// <summary>
		/// The visit data manipulation statement.
		/// </summary>
		/// <param name="dataManipulationStatementObject">
		/// The data manipulation statement object.
		/// </param>
		void Visit(DataManipulationStatement dataManipulationStatementObject);

		/// <summary>
		/// The visit dimension property list.
		/// </summary>
		/// <param name="dimensionPropertyListObject">
		/// The dimension property list object.
		/// </param>
		void Visit(DimensionPropertyList dimensionPropertyListObject);

		/// <summary>
		/// The visit dimension statement.
		/// </summary>
		/// <param name="dimensionStatementObject">
		/// The dimension statement object.
		/// </param>
		void Visit(DimensionStatement dimensionStatementObject);

		/// <summary>
		/// The visit drill through statement.
		/// </summary>
		/// <param name="drillThroughStatementObject">
		/// The drill through statement object.
		/// </param>
		void Visit(DrillThroughStatement drillThroughStatementObject);

		/// <summary>
		/// The visit drop action statement.
		/// </summary>
		/// <param name="dropActionStatementObject">
		/// The drop action statement object.
		/// </param>
		void Visit(DropActionStatement dropActionStatementObject);

		/// <summary>
		/// The visit drop cell calculation statement.
		/// </summary>
		/// <param name="dropCellCalculationStatementObject">
		/// The drop cell calculation statement object.
		/// </param>
		void Visit(DropCellCalculationStatement dropCellCalculationStatementObject);

		/// <summary>
		/// The visit drop dimension statement.
		/// </summary>
		/// <param name="dropDimensionStatementObject">
		/// The drop dimension statement object.
		/// </param>
		void Visit(DropDimensionStatement dropDimensionStatementObject);

		/// <summary>
		/// The visit drop kpi statement.
		/// </summary>
		/// <param name="dropKpiStatementObject">
		/// The drop kpi statement object.
		/// </param>
		void Visit(DropKpiStatement dropKpiStatementObject);

		/// <summary>
		/// The visit drop member statement.
		/// </summary>
		/// <param name="dropMemberStatementObject">
		/// The drop member statement object.
		/// </param>
		void Visit(DropMemberStatement dropMemberStatementObject);

		/// <summary>
		/// The visit drop set statement.
		/// </summary>
		/// <param name="dropSetStatementObject">
		/// The drop set statement object.
		/// </param>
		void Visit(DropSetStatement dropSetStatementObject);

		/// <summary>
		/// The visit drop sub cube statement.
		/// </summary>
		/// <param name="dropSubCubeStatementObject">
		/// The drop sub cube statement object.
		/// </param>
		void Visit(DropSubCubeStatement dropSubCubeStatementObject);

		/// <summary>
		/// The visit else statement.
		/// </summary>
		/// <param name="elseStatementObject">
		/// The else statement object.
		/// </param>
		void Visit(ElseStatement elseStatementObject);

		/// <summary>
		/// The visit external function identifier.
		/// </summary>
		/// <param name="externalFunctionIdentifierObject">
		/// The external function identifier object.
		/// </param>
		void Visit(ExternalFunctionIdentifier externalFunctionIdentifierObject);

		/// <summary>
		/// The visit from expression.
		/// </summary>
		/// <param name="fromExpressionObject">
		/// The from expression object.
		/// </param>
		void Visit(FromExpression fromExpressionObject);

		/// <summary>
		/// The visit function.
		/// </summary>
		/// <param name="functionObject">
		/// The function object.
		/// </param>
		void Visit(MdxFunction functionObject);

		/// <summary>
		/// The visit function attribute.
		/// </summary>
		/// <param name="mdxFunctionAttributeObject">
		/// The MDX function attribute object.
		/// </param>
        void Visit(MdxAttributeElement mdxFunctionAttributeObject);

		/// <summary>
		/// The visit group entity statement.
		/// </summary>
		/// <param name="groupEntityStatementObject">
		/// The group entity statement object.
		/// </param>
		void Visit(GroupingEntityStatement groupEntityStatementObject);

		/// <summary>
		/// The visit if statement.
		/// </summary>
		/// <param name="ifStatementObject">
		/// The if statement object.
		/// </param>
		void Visit(IfStatement ifStatementObject);

		/// <summary>
		/// The visit key list.
		/// </summary>
		/// <param name="keyListObject">
		/// The key list object.
		/// </param>
		void Visit(MemberKeyList keyListObject);

		/// <summary>
		/// The visit ordered level expression.
		/// </summary>
		/// <param name="levelExpressionObject">
		/// The level expression object.
		/// </param>
		void Visit(LevelDefinition levelExpressionObject);

		/// <summary>
		/// The visit list.
		/// </summary>
		/// <param name="listObject">
		/// The list object.
		/// </param>
		void Visit(List listObject);

		/// <summary>
		/// The visit member definition object.
		/// </summary>
		/// <param name="memberDefinitionObject">
		/// The member definition object object.
		/// </param>
		void Visit(MemberDefinition memberDefinitionObject);

		/// <summary>
		/// The visit measure statement.
		/// </summary>
		/// <param name="measureStatementObject">
		/// The measure statement object.
		/// </param>
		void Visit(MeasureStatement measureStatementObject);

		/// <summary>
		/// The visit move dimension statement.
		/// </summary>
		/// <param name="moveDimensionStatementObject">
		/// The move dimension statement object.
		/// </param>
		void Visit(MoveDimensionStatement moveDimensionStatementObject);

		/// <summary>
		/// The visit nonempty clause.
		/// </summary>
		/// <param name="nonemptyClauseObject">
		/// The nonempty clause object.
		/// </param>
		void Visit(NonemptyClause nonemptyClauseObject);

		/// <summary>
		/// The visit number.
		/// </summary>
		/// <param name="numberObject">
		/// The number object.
		/// </param>
		void Visit(Number numberObject);

		/// <summary>
		/// The visit operation.
		/// </summary>
		/// <param name="operationObject">
		/// The operation object.
		/// </param>
		void Visit(Operation operationObject);

		/// <summary>
		/// The visit parenthesis.
		/// </summary>
		/// <param name="parenthesisObject">
		/// The parenthesis object.
		/// </param>
		void Visit(Parenthesis parenthesisObject);

		/// <summary>
		/// The visit property.
		/// </summary>
		/// <param name="propertyObject">
		/// The property object.
		/// </param>
		void Visit(MdxProperty propertyObject);

		/// <summary>
		/// The visit property list.
		/// </summary>
		/// <param name="propertyListObject">
		/// The property list object.
		/// </param>
		void Visit(PropertyList propertyListObject);

		/// <summary>
		/// The visit name.
		/// </summary>
		/// <param name="memberObject">
		/// The member object.
		/// </param>
		void Visit(Member memberObject);

		/// <summary>
		/// The visit name element.
		/// </summary>
		/// <param name="memberElementObject">
		/// The member element object.
		/// </param>
		void Visit(MemberElement memberElementObject);

		/// <summary>
		/// The visit query statement list.
		/// </summary>
		/// <param name="queryStatementListObject">
		/// The query statement list object.
		/// </param>
		void Visit(QueryStatementList queryStatementListObject);

		/// <summary>
		/// The visit query axis clause.
		/// </summary>
		/// <param name="queryAxisClauseObject">
		/// The query axis clause object.
		/// </param>
		void Visit(QueryAxisClause queryAxisClauseObject);

		/// <summary>
		/// The visit quoted expression.
		/// </summary>
		/// <param name="quotedExpressionObject">
		/// The quoted expression object.
		/// </param>
		void Visit(QuotedExpression quotedExpressionObject);

		/// <summary>
		/// The visit refresh cube statement.
		/// </summary>
		/// <param name="refreshCubeStatementObject">
		/// The refresh cube statement object.
		/// </param>
		void Visit(RefreshCubeStatement refreshCubeStatementObject);

		/// <summary>
		/// The visit scope statement.
		/// </summary>
		/// <param name="scopeStatementObject">
		/// The scope statement object.
		/// </param>
		void Visit(ScopeStatement scopeStatementObject);

		/// <summary>
		/// The visit script statement list.
		/// </summary>
		/// <param name="scriptStatementListObject">
		/// The script statement list object.
		/// </param>
		void Visit(ScriptStatementList scriptStatementListObject);

		/// <summary>
		/// The visit select cell calculation statement.
		/// </summary>
		/// <param name="selectCellCalculationStatementObject">
		/// The select cell calculation statement object.
		/// </param>
		void Visit(SelectCellCalculationStatement selectCellCalculationStatementObject);

		/// <summary>
		/// The visit select statement.
		/// </summary>
		/// <param name="selectStatementObject">
		/// The select statement object.
		/// </param>
		void Visit(SelectStatement selectStatementObject);

		/// <summary>
		/// The visit session cube dim from clause.
		/// </summary>
		/// <param name="sessionCubeDimFromClauseObject">
		/// The session cube dim from clause object.
		/// </param>
		void Visit(SessionCubeDimFromClause sessionCubeDimFromClauseObject);

		/// <summary>
		/// The visit set.
		/// </summary>
		/// <param name="setObject">
		/// The set object.
		/// </param>
		void Visit(MdxSet setObject);

		/// <summary>
		/// The visit string.
		/// </summary>
		/// <param name="mdxString">
		/// The string object.
		/// </param>
		void Visit(MdxString mdxString);

		/// <summary>
		/// The visit tuple.
		/// </summary>
		/// <param name="tupleObject">
		/// The tuple object.
		/// </param>
		void Visit(Tuple tupleObject);

		/// <summary>
		/// The visit update cell calculation statement.
		/// </summary>
		/// <param name="updateCellCalculationStatementObject">
		/// The update cell calculation statement object.
		/// </param>
		void Visit(UpdateCellCalculationStatement updateCellCalculationStatementObject);

		/// <summary>
		/// The visit update clause statement.
		/// </summary>
		/// <param name="updateClauseStatementObject">
		/// The update clause statement object.
		/// </param>
		void Visit(UpdateClauseStatement updateClauseStatementObject);

		/// <summary>
		/// The visit update cube clause.
		/// </summary>
		/// <param name="updateCubeClauseObject">
		/// The update cube clause object.
		/// </param>
		void Visit(UpdateCubeClause updateCubeClauseObject);

		/// <summary>
		/// The visit update cube statement.
		/// </summary>
		/// <param name="updateCubeStatementObject">
		/// The update cube statement object.
		/// </param>
		void Visit(UpdateCubeStatement updateCubeStatementObject);

		/// <summary>
		/// The visit update member statement.
		/// </summary>
		/// <param name="updateMemberStatementObject">
		/// The update member statement object.
		/// </param>
		void Visit(UpdateMemberStatement updateMemberStatementObject);

		/// <summary>
		/// The visit when statement.
		/// </summary>
		/// <param name="whenStatementObject">
		/// The when statement object.
		/// </param>
		void Visit(WhenStatement whenStatementObject);

		/// <summary>
		/// The visit when statement list.
		/// </summary>
		/// <param name="whenStatementListObject">
		/// The when statement list object.
		/// </param>
		void Visit(WhenStatementList whenStatementListObject);

		/// <summary>
		/// The visit with cell calculation statement.
		/// </summary>
		/// <param name="withCellCalculationStatementObject">
		/// The with cell calculation statement object.
		/// </param>
		void Visit(WithCellCalculationStatement withCellCalculationStatementObject);

		/// <summary>
		/// The visit with expression.
		/// </summary>
		/// <param name="withExpressionObject">
		/// The with expression object.
		/// </param>
		void Visit(WithExpression withExpressionObject);
	}
}
