/*
 * Turns a tree of MDX objects back into MDX text by walking it as a visitor and appending
 * keywords, names and punctuation to one shared StringBuilder. Each node-specific Visit overload
 * writes its own fixed text and then visits its children, so the output order follows the order of
 * the calls inside each method. Two fields carry state between calls: a separator that a parent
 * sets just before visiting a child collection, and an indentation depth that every line break
 * applies. The collection overloads read that separator to join elements, and the visit methods
 * balance their indentation increases with matching decreases.
 */
using Pelvazo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Pelvazo.Mdx.MdxClass
{
	/// <summary> Holds the logic needed to print out a correct MdxString from any MdxVisitable object. </summary>
	public class MdxPrinter : IMdxVisitor
	{
		/// <summary>
		/// Current tab depth, starting at 0 and changed only by appendNewLineToOutput; after each
		/// line break, exactly this many tab characters are written.
		/// </summary>
		private int _indentation;
		/// <summary>
		/// Separator that the next collection visit uses between its elements. Parents set it right
		/// before visiting a child, because any nested visit may overwrite it. The value "newline"
		/// means a line break instead of text, and ", " means a comma followed by a line break.
		/// </summary>
		private string _seperator = string.Empty;
		/// <summary>
		/// Accumulates all output; the Visit methods only append to it, and only ResetString
		/// discards it.
		/// </summary>
		private StringBuilder parserResult = new StringBuilder();
		/// <summary> A list of mdx keywords </summary>
		/// <remarks>If any of these words is used as an identifier, it must be surrounded by brackets i.e [list] </remarks>
		private HashSet<string> _reservedWords = new HashSet<string>();

		/// <summary>
		/// The default HashSet comparer is case-sensitive, so the set matches only these exact
		/// lower-case spellings.
		/// </summary>
		public MdxPrinter()
		{
			_reservedWords.Add("all");
			_reservedWords.Add("currentmember");
			_reservedWords.Add("properties");
		}

		/// <summary> The produced MdxCode by this Printer </summary>
		public string Result
		{
			// Builds the string from everything appended so far, so it can be read part-way
			// through a walk, and repeated reads give the same text until more is visited.
			get { return parserResult.ToString(); }
		}

		/// <summary> Clears the current MdxCode and restarts a new </summary>
		public void ResetString()
		{
			// Only the builder is replaced; _indentation and _seperator keep their current values,
			// so text printed after a reset continues at whatever depth was in effect.
			parserResult = new StringBuilder();
		}

		/// <summary> Creates a string of the MdxObject passed</summary>
		/// <param name="mdxObject">The IMdxObject to visit</param>
		public static string Print(IMdxObject mdxObject)
		{
			// A fresh printer per call means indentation starts at zero and no text from earlier
			// prints is carried over.
			MdxPrinter printer = new MdxPrinter();
			printer.Visit(mdxObject);
			return printer.Result;
		}
		/// <summary> Parses an IMdxObject </summary>
		/// <param name="mdxObject">The IMdxObject to visit</param>
		public void Visit(IMdxObject mdxObject)
		{
			// The object's AcceptVisitor receives this printer, so the object, not the static type
			// here, decides which Visit overload produces its text.
			mdxObject.AcceptVisitor(this);
		}

		/// <summary> Parses a List of IMdxObject</summary>
		/// <param name="mdxObject">The Collection to visit</param>
		public void Visit(Collection<IMdxObject> mdxObject)
		{
			//Use a for loop since we need to check the index of the element to determine if we need to insert the seperator
			int count = mdxObject.Count;
			// The separator is copied into a local before the loop, because visiting an element
			// usually overwrites _seperator, and the later gaps must still use the value the
			// parent chose.
			string currentSeperator = _seperator;
			for (int i = 0; i < count; i++)
			{
				//Make sure the element exists
				if (mdxObject[i] != null)
				{
					mdxObject[i].AcceptVisitor(this);
				}
				else
				{
					// A null element is written as a single space, and the separator logic still
					// runs, so with ", " the list A, null, B prints as "A, ", newline, " , ",
					// newline, "B".
					parserResult.Append(" ");
				}

				//If this is not the last element then append the correct seperator
				if (i != count - 1)
				{
					//Check to see if a new line should be inserted instead of a seperator
					if (currentSeperator == "newline")
					{
						// The "newline" sentinel puts each element on its own line at the current
						// depth without any separator text.
						appendNewLineToOutput(0);
					}
					else
					{
						// Any other separator is written literally; ";" between two statements
						// gives "A;B" with no line break.
						parserResult.Append(currentSeperator);
						//If the separator is a comma then lets add a new line after it
						if (currentSeperator == ", ")
						{
							// With ", " each gap becomes a comma plus a line break at unchanged
							// depth, so at depth 1 the list A, B prints as "A, \n\tB".
							appendNewLineToOutput(0);
						}
					}
				}
			}

		}
		/// <summary> Parses a ArrayList containing IMdxObjects </summary>
		/// <param name="mdxObject">The ArrayList to be visisted</param>
		public void Visit(ArrayList mdxObject)
		{

			//Use a for loop since we need to check the index of the element to determine if we need to insert the seperator
			int count = mdxObject.ToArray().GetLength(0);
			// As in the Collection overload, the separator is captured once, so nested visits
			// cannot change it for the remaining gaps.
			string currentSeperator = _seperator;

			for (int i = 0; i < count; i++)
			{
				// Each ArrayList entry must implement IMdxObject; otherwise the cast throws
				// InvalidCastException.
				var element = (IMdxObject)mdxObject[i];
				element.AcceptVisitor(this);
				//If this is not the last element then append the correct seperator
				if (i != count - 1)
				{
					//Check to see if a new line should be inserted instead of a seperator
					if (currentSeperator == "newline")
					{
						appendNewLineToOutput(0);
					}
					else
					{
						parserResult.Append(currentSeperator);
						//If the separator is a comma then lets add a new line after it
						if (currentSeperator == ", ")
						{
							appendNewLineToOutput(0);
						}
					}
				}
			}
		}
		/// <summary> Parses the AlterCubeStatement </summary>
		/// <param name="alterCubeStatementObject">The AlterCubeStatement read</param>
		public void Visit(AlterCubeStatement alterCubeStatementObject)
		{
			// The output is "ALTER CUBE name", then the clause list on the next line, one tab
			// deeper, followed by a line break back at the outer depth.
			parserResult.Append("ALTER CUBE ");
			_seperator = string.Empty;

			Visit(alterCubeStatementObject.CubeName);
			appendNewLineToOutput(1);
			_seperator = string.Empty;

			Visit(alterCubeStatementObject.AlterClauseList);
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the AsProperty expression</summary>
		/// <param name="asPropertyObject">The AsProperty object read</param>
		public void Visit(AsProperty asPropertyObject)
		{
			// The representation is visited with ", " as its separator, so a multi-item
			// representation is printed one item per line with trailing commas.
			parserResult.Append("AS ");
			_seperator = ", ";

			Visit(asPropertyObject.Representation);
		}
		/// <summary> Parses the AsStatement</summary>
		/// <param name="asStatementObject">The AsStatement read</param>
		public void Visit(AsStatement asStatementObject)
		{
			// The item name is printed, then " AS ", then the representation on a new line
			// indented one level deeper. The final -1 break returns to the starting depth.
			_seperator = ", ";

			Visit(asStatementObject.GetItemName);
			parserResult.Append(" AS ");
			appendNewLineToOutput(1);
			_seperator = ", ";

			Visit(asStatementObject.GetRepresentation);
			appendNewLineToOutput(-1);
		}
		public void Visit(AttributeList attributeListObject)
		{
			// Attributes are joined with a single space, all on one line.
			_seperator = " ";
			Visit(attributeListObject.ExpressionList);

		}
		/// <summary> Parses the CallStatement</summary>
		/// <param name="callStatementObject">The CallStatement read</param>    
		public void Visit(CallStatement callStatementObject)
		{
			// After "CALL name", an indented block follows only when there is an argument list or
			// a cube expression. With neither, the statement ends right after the name.
			parserResult.Append("CALL ");
			_seperator = ", ";

			Visit(callStatementObject.Name);

			if (callStatementObject.ArgumentList != null || callStatementObject.CubeExpression != null)
			{
				appendNewLineToOutput(1);

				if (callStatementObject.ArgumentList != null)
				{
					// The arguments go between parentheses on their own lines one level deeper.
					// The closing parenthesis returns to the block depth, and the following break
					// keeps that depth for an optional ON clause.
					parserResult.Append("(");
					appendNewLineToOutput(1);
					Visit(callStatementObject.ArgumentList);
					appendNewLineToOutput(-1);
					parserResult.Append(")");
					appendNewLineToOutput(0);
				}
				if (callStatementObject.CubeExpression != null)
				{
					// The ON clause sits on the same indented line that the break after the
					// arguments produced, or on the first block line when there are no arguments.
					parserResult.Append("ON ");
					Visit(callStatementObject.CubeExpression);
				}

				appendNewLineToOutput(-1);
			}
		}


		/// <summary> Parses the CaseSearchStatement</summary>
		/// <param name="caseSearchStatementObject">The CaseSearchStatement read</param>
		public void Visit(CaseSearchStatement caseSearchStatementObject)
		{
			// The WHEN list is indented one level under CASE, the ELSE part one level further, and
			// the -2 break brings END back to CASE's own depth. Starting at depth 0, the tabs per
			// section are 1, 2, then 0.
			parserResult.Append("CASE");
			appendNewLineToOutput(1);
			Visit(caseSearchStatementObject.IfStatementList);
			appendNewLineToOutput(1);
			Visit(caseSearchStatementObject.ElseStatement);
			appendNewLineToOutput(-2);
			parserResult.Append("END");
			appendNewLineToOutput(0);
		}

		/// <summary> Parses the CasecaseSimpleStatement </summary>
		/// <param name="caseSimpleStatementObject">The object to accept the visitior</param>
		public void Visit(CaseSimpleStatement caseSimpleStatementObject)
		{
			// This is the same layout as the searched CASE, except the scalar being tested follows
			// "CASE " on the first line.
			parserResult.Append("CASE ");
			Visit(caseSimpleStatementObject.ScalarExpression);
			appendNewLineToOutput(1);
			Visit(caseSimpleStatementObject.IfStatementList);
			appendNewLineToOutput(1);
			Visit(caseSimpleStatementObject.ElseStatement);
			appendNewLineToOutput(-2);
			parserResult.Append("END");
			appendNewLineToOutput(0);
		}

		/// <summary> Parses the CellCalculationBodyClause </summary>
		/// <param name="cellCalculationBodyClauseObject">The object to accept the visitior</param>
		public void Visit(CellCalculationBodyClause cellCalculationBodyClauseObject)
		{
			// Name, " FOR " set, and " AS " expression are printed on one line; properties follow
			// on an indented line that starts with ", ".
			_seperator = string.Empty;
			Visit(cellCalculationBodyClauseObject.CalculationName);
			parserResult.Append(" FOR ");
			Visit(cellCalculationBodyClauseObject.SetExpression);
			parserResult.Append(" AS ");
			Visit(cellCalculationBodyClauseObject.MdxExpression);
			// PropertyList is read as a List through an object cast, so its runtime type must be
			// List. When the list is empty, neither the line break nor the ", " is written.
			if (cellCalculationBodyClauseObject.PropertyList != null && ((List)(object)cellCalculationBodyClauseObject.PropertyList).ExpressionList.Count > 0)
			{
				appendNewLineToOutput(1);
				parserResult.Append(", ");
				_seperator = string.Empty;
				Visit(cellCalculationBodyClauseObject.PropertyList);
				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the CellPropertyList </summary>
		/// <param name="cellPropertyListObject">The object to accept the visitior</param>
		public void Visit(CellPropertyList cellPropertyListObject)
		{
			// The property names are joined with ", " and written inline after the keywords,
			// without visiting them or applying the separator rules.
			parserResult.Append("CELL PROPERTIES " + cellPropertyListObject.PropertyList.Join(", "));
		}

		/// <summary> Parses the ClearCalculationsStatement </summary>
		/// <param name="clearCalculationsStatementObject">The object to accept the visitior</param>
		public void Visit(ClearCalculationsStatement clearCalculationsStatementObject)
		{
			// The FROM part appears only when a cube expression is present; otherwise the text is
			// just "CLEAR CALCULATIONS".
			parserResult.Append("CLEAR CALCULATIONS");
			if (clearCalculationsStatementObject.CubeExpression != null)
			{
				parserResult.Append(" FROM ");
				_seperator = string.Empty;
				Visit(clearCalculationsStatementObject.CubeExpression);
			}
		}

		public void Visit(ContentDefinitionStatement contentDefinitionStatementObject)
		{
			// The level list comes first. Each optional grouping or member-slice list is preceded
			// by a comma and a line break at the same depth, while the default member stays on the
			// current line after ", DEFAULT_MEMBER AS ".
			_seperator = String.Empty;
			Visit(contentDefinitionStatementObject.LevelList);
			if (contentDefinitionStatementObject.GroupingList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(0);
				_seperator = String.Empty;
				Visit(contentDefinitionStatementObject.GroupingList);
			}
			if (contentDefinitionStatementObject.MemberSliceList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(0);
				_seperator = String.Empty;
				Visit(contentDefinitionStatementObject.MemberSliceList);
			}
			if (contentDefinitionStatementObject.DefaultMember != null)
			{
				parserResult.Append(", DEFAULT_MEMBER AS ");
				_seperator = String.Empty;
				Visit(contentDefinitionStatementObject.DefaultMember);
			}
		}

		/// <summary> Parses the CreateActionBodyCells </summary>
		/// <param name="createActionBodyCellsObject">The object to accept the visitior</param>
		public void Visit(CreateActionBodyCells createActionBodyCellsObject)
		{
			// The cell, cube, member and set action bodies share one shape: "FOR ... AS
			// expression", then, when parameters exist, a comma and the parameters on an indented
			// line.
			parserResult.Append("FOR CELLS AS ");
			_seperator = string.Empty;
			Visit(createActionBodyCellsObject.MdxExpression);

			if (createActionBodyCellsObject.ParameterList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(createActionBodyCellsObject.ParameterList);
				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the CreateActionBodyCube statement. </summary>
		/// <param name="createActionBodyCubeObject">The object to accept the visitior</param>
		public void Visit(CreateActionBodyCube createActionBodyCubeObject)
		{
			parserResult.Append("FOR CUBE AS ");
			_seperator = string.Empty;
			Visit(createActionBodyCubeObject.MdxExpression);

			if (createActionBodyCubeObject.ParameterList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(createActionBodyCubeObject.ParameterList);
				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the CreateActionBodyMember statement. </summary>
		/// <param name="createActionBodyMemberObject">The object to accept the visitior</param>
		public void Visit(CreateActionBodyMember createActionBodyMemberObject)
		{
			parserResult.Append("FOR ");
			_seperator = string.Empty;
			Visit(createActionBodyMemberObject.MemberExpression);
			// " MEMBERS" is printed only when MemberKeywordVisible is true; in both cases the text
			// continues with " AS ".
			if (createActionBodyMemberObject.MemberKeywordVisible)
			{
				parserResult.Append(" MEMBERS");
			}

			parserResult.Append(" AS ");
			_seperator = string.Empty;
			Visit(createActionBodyMemberObject.MdxExpression);

			if (createActionBodyMemberObject.ParameterList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(createActionBodyMemberObject.ParameterList);
				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the CreateActionBodySet statement </summary>
		/// <param name="createActionBodySetObject">The object to accept the visitior</param>
		public void Visit(CreateActionBodySet createActionBodySetObject)
		{
			parserResult.Append("FOR SET AS ");
			_seperator = string.Empty;
			Visit(createActionBodySetObject.MdxExpression);

			if (createActionBodySetObject.ParameterList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(createActionBodySetObject.ParameterList);
				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the CreateActionStatement</summary>
		/// <param name="createActionStatementObject">The object to accept the visitior</param>
		public void Visit(CreateActionStatement createActionStatementObject)
		{
			parserResult.Append("CREATE ACTION ");
			// Cube and action names are appended as raw strings joined by a dot, so they bypass
			// the bracket rules applied to MemberElement names.
			parserResult.Append(createActionStatementObject.CubeName + "." + createActionStatementObject.ActionName);

			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(createActionStatementObject.ActionBody);

			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the CreateCellCalculationStatement </summary>
		/// <param name="createCellCalculationStatementObject">The object to accept the visitior</param>
		public void Visit(CreateCellCalculationStatement createCellCalculationStatementObject)
		{
			// The calculation clauses are printed after the CREATE CELL CALCULATION keywords and
			// name.
			parserResult.Append("CREATE CELL CALCULATION ");
			// The clause list is separated from the name by one space, and only when the list is
			// present.
			_seperator = string.Empty;
			Visit(createCellCalculationStatementObject.CalculationName);
			if (createCellCalculationStatementObject.CellCalculationClauseList != null)
			{
				parserResult.Append(" ");
				_seperator = string.Empty;
				Visit(createCellCalculationStatementObject.CellCalculationClauseList);
			}
		}

		/// <summary> Parses the CreateDimensionStatement </summary>
		/// <param name="createDimensionStatementObject">The object to accept the visitior</param>
		public void Visit(CreateDimensionStatement createDimensionStatementObject)
		{
			// MemberName is visited without setting _seperator first, so any collection inside it
			// uses whatever separator the most recent visit left behind.
			parserResult.Append("CREATE DIMENSION MEMBER ");
			Visit(createDimensionStatementObject.MemberName);
			if (createDimensionStatementObject.PropertyList != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(createDimensionStatementObject.PropertyList);
				appendNewLineToOutput(-1);
			}
		}


		///<summary>Parses the CreateGlobalCubeStatement</summary>
		///<param name="createGlobalCubeStatementObject">The object to accept the visitior</param>
		public void Visit(CreateGlobalCubeStatement createGlobalCubeStatementObject)
		{
			// The STORAGE, FROM and parameter parts all sit one level under the cube name; the
			// parameters go one level further inside parentheses. The final -1 brings the closing
			// parenthesis back to the STORAGE depth, then the last break returns to the starting
			// depth.
			parserResult.Append("CREATE GLOBAL CUBE ");
			Visit(createGlobalCubeStatementObject.CubeName);
			appendNewLineToOutput(1);

			parserResult.Append("STORAGE ");
			_seperator = "";
			Visit(createGlobalCubeStatementObject.StorageLocation);
			appendNewLineToOutput(0);

			parserResult.Append("FROM ");
			_seperator = "";
			Visit(createGlobalCubeStatementObject.FromExpression);
			appendNewLineToOutput(0);

			parserResult.Append("(");
			appendNewLineToOutput(1);
			_seperator = "";
			Visit(createGlobalCubeStatementObject.Parameters);
			appendNewLineToOutput(-1);
			parserResult.Append(")");
			appendNewLineToOutput(-1);
		}
		///<summary>Parses the CreateMemberStatement</summary>
		///<param name="createMemberStatementObject">The object to accept the visitior</param>
		public void Visit(CreateMemberStatement createMemberStatementObject)
		{
			// Optional attributes go between "CREATE " and "MEMBER " with a space after them; the
			// statement always ends with ";".
			parserResult.Append("CREATE ");
			if (createMemberStatementObject.Attributes != null)
			{
				_seperator = "";
				Visit(createMemberStatementObject.Attributes);
				parserResult.Append(" ");
			}
			parserResult.Append("MEMBER ");
			_seperator = "";
			Visit(createMemberStatementObject.Name);
			parserResult.Append(" AS ");
			_seperator = "";
			Visit(createMemberStatementObject.AsExpression);

			if (createMemberStatementObject.Properties != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = "";
				Visit(createMemberStatementObject.Properties);
				appendNewLineToOutput(-1);
			}
			// The semicolon follows the last printed part directly, even when the properties ended
			// with a line break.
			parserResult.Append(";");
		}

		///<summary>Parses the CreateKpiStatement</summary>
		///<param name="createKpiStatementObject">The object to accept the visitior</param>
		public void Visit(CreateKpiStatement createKpiStatementObject)
		{
			// Cube and KPI names are raw strings joined by a dot; parameters, when present, follow
			// a comma on an indented line.
			parserResult.Append("CREATE KPI ");
			parserResult.Append(createKpiStatementObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(createKpiStatementObject.KpiName);
			parserResult.Append(" AS ");
			_seperator = "";
			Visit(createKpiStatementObject.KpiExpression);
			if (createKpiStatementObject.Parameters != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = "";
				Visit(createKpiStatementObject.Parameters);
				appendNewLineToOutput(-1);
			}
		}

		///<summary>Parses the CreateSessionCubeStatement</summary>
		///<param name="createSessionCubeStatementObject">The object to accept the visitior</param>
		public void Visit(CreateSessionCubeStatement createSessionCubeStatementObject)
		{
			// FROM sits one level under the cube name, and the source cubes one level under FROM.
			// The parameters in parentheses return to FROM's depth after the -1 break.
			parserResult.Append("CREATE SESSION CUBE ");
			_seperator = "";
			Visit(createSessionCubeStatementObject.CubeName);
			appendNewLineToOutput(1);

			parserResult.Append("FROM");
			appendNewLineToOutput(1);
			_seperator = "";
			Visit(createSessionCubeStatementObject.FromCubeList);
			appendNewLineToOutput(-1);

			parserResult.Append("(");
			appendNewLineToOutput(1);
			_seperator = "";
			Visit(createSessionCubeStatementObject.ParameterList);
			appendNewLineToOutput(-1);
			parserResult.Append(")");
			appendNewLineToOutput(-1);
		}

		///<summary>Parses the CreatesetStatement</summary>
		///<param name="createSetStatementObject">The object to accept the visitior</param>
		public void Visit(CreateSetStatement createSetStatementObject)
		{
			// This mirrors CreateMemberStatement, with SET in place of MEMBER; the statement also
			// always ends with ";".
			parserResult.Append("CREATE ");
			if (createSetStatementObject.Attributes != null)
			{
				_seperator = "";
				Visit(createSetStatementObject.Attributes);
				parserResult.Append(" ");
			}
			parserResult.Append("SET ");
			_seperator = "";
			Visit(createSetStatementObject.Name);
			parserResult.Append(" AS ");
			_seperator = "";
			Visit(createSetStatementObject.AsExpression);
			if (createSetStatementObject.Properties != null)
			{
				parserResult.Append(",");
				appendNewLineToOutput(1);
				_seperator = "";
				Visit(createSetStatementObject.Properties);
				appendNewLineToOutput(-1);
			}
			parserResult.Append(";");
		}

		/// <summary> Parses the CreateSubCubeStatement </summary>
		/// <param name="createSubCubeStatementObject">The CreateSubCubeStatement object</param>
		public void Visit(CreateSubCubeStatement createSubCubeStatementObject)
		{
			// The select statement starts on a new line one level deeper than "CREATE SUBCUBE name
			// AS".
			parserResult.Append("CREATE SUBCUBE ");
			_seperator = "";
			Visit(createSubCubeStatementObject.CubeName);
			parserResult.Append(" AS ");
			appendNewLineToOutput(1);
			_seperator = "";
			Visit(createSubCubeStatementObject.SelectStatement);
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the CubeMemberExpression </summary>
		/// <param name="cubeMemberExpressionObject">The object to accept the visitior</param>
		public void Visit(CubeMemberExpression cubeMemberExpressionObject)
		{
			_seperator = "";
			// Both names are written raw with a dot, so no brackets are added even when a name
			// contains spaces.
			parserResult.Append(cubeMemberExpressionObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(cubeMemberExpressionObject.MemberName);
		}

		/// <summary> Parses the DataDefinitionStatement</summary>
		/// <param name="dataDefinitionStatementObject">The object to accept the visitior</param>
		public void Visit(DataDefinitionStatement dataDefinitionStatementObject)
		{
			_seperator = "";
			Visit(dataDefinitionStatementObject.DefinitionStatement);
		}
		/// <summary> Parses the DimensionPropertyList</summary>
		/// <param name="dimensionPropertyListObject">The object to accept the visitior</param>
		public void Visit(DimensionPropertyList dimensionPropertyListObject)
		{
			// The leading space lets this follow an axis expression directly, as in "set DIMENSION
			// PROPERTIES p".
			parserResult.Append(" DIMENSION PROPERTIES ");
			_seperator = "";
			Visit(dimensionPropertyListObject.PropertyList);
		}

		/// <summary> Parses the DimensionStatement</summary>
		/// <param name="dimensionStatementObject">The object to accept the visitior</param>
		public void Visit(DimensionStatement dimensionStatementObject)
		{
			// "newline" is set before every child, so any list inside a dimension definition
			// prints one item per line.
			parserResult.Append("DIMENSION ");
			_seperator = "newline";
			Visit(dimensionStatementObject.DimensionName);

			if (dimensionStatementObject.DimensionFlagList != null)
			{
				parserResult.Append(" ");
				_seperator = "newline";
				Visit(dimensionStatementObject.DimensionFlagList);
			}
			if (dimensionStatementObject.Visibility != null)
			{
				parserResult.Append(" ");
				_seperator = "newline";
				Visit(dimensionStatementObject.Visibility);
			}
			if (dimensionStatementObject.AsDimensionName != null)
			{
				parserResult.Append(" AS ");
				_seperator = "newline";
				Visit(dimensionStatementObject.AsDimensionName);
			}
			if (dimensionStatementObject.FromClause != null)
			{
				parserResult.Append(" FROM ");
				_seperator = "newline";
				Visit(dimensionStatementObject.FromClause);
			}

			// The content definition is placed in parentheses on a new line one level deeper, with
			// its contents one level further; the two -1 breaks return to the starting depth.
			if (dimensionStatementObject.ContentDefinition != null)
			{
				appendNewLineToOutput(1);

				parserResult.Append("(");
				appendNewLineToOutput(1);
				_seperator = "newline";
				Visit(dimensionStatementObject.ContentDefinition);
				appendNewLineToOutput(-1);
				parserResult.Append(")");

				appendNewLineToOutput(-1);
			}

		}

		/// <summary> Parses the DrillThroughStatement </summary>
		/// <param name="drillThroughStatementObject">The object to accept the visitior</param>
		public void Visit(DrillThroughStatement drillThroughStatementObject)
		{
			parserResult.Append("DRILLTHROUGH");
			// MAXROWS is written only for positive counts, so zero or a negative value leaves the
			// clause out.
			if (drillThroughStatementObject.MaxRowsCount > 0)
			{
				parserResult.Append(" MAXROWS " + drillThroughStatementObject.MaxRowsCount);
			}


			appendNewLineToOutput(1);
			_seperator = ", ";
			Visit(drillThroughStatementObject.SelectStatement);
			appendNewLineToOutput(-1);

			// RETURN and its columns appear only when at least one column exists. The columns are
			// indented under RETURN and joined with comma plus line break.
			if (drillThroughStatementObject.ReturnColumns.Count > 0)
			{
				parserResult.Append("RETURN");
				appendNewLineToOutput(1);
				_seperator = ", ";

				Visit(drillThroughStatementObject.ReturnColumns);

				appendNewLineToOutput(-1);
			}
		}

		/// <summary> Parses the DropActionStatement</summary>
		/// <param name="dropActionStatementObject">The object to accept the visitior</param>
		public void Visit(DropActionStatement dropActionStatementObject)
		{
			parserResult.Append("DROP ACTION ");
			parserResult.Append(dropActionStatementObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(dropActionStatementObject.ActionName);
		}

		/// <summary> Parses the DropCellCalculationStatement </summary>
		/// <param name="dropCellCalculationStatementObject">The object to accept the visitior</param>
		public void Visit(DropCellCalculationStatement dropCellCalculationStatementObject)
		{
			// "SESSION " is inserted between DROP and CELL CALCULATION only when IsSession is
			// true.
			parserResult.Append("DROP ");
			if (dropCellCalculationStatementObject.IsSession)
			{
				parserResult.Append("SESSION ");
			}
			parserResult.Append("CELL CALCULATION ");
			parserResult.Append(dropCellCalculationStatementObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(dropCellCalculationStatementObject.CellCalculationName);
		}

		/// <summary> Parses the DropDimensionStatement </summary>
		/// <param name="dropDimensionStatementObject">The object to accept the visitior</param>
		public void Visit(DropDimensionStatement dropDimensionStatementObject)
		{
			// The member list goes on the next line one level deeper; WITH DESCENDANTS, when set,
			// goes on its own line at that same depth.
			parserResult.Append("DROP ");
			_seperator = string.Empty;
			Visit(dropDimensionStatementObject.Parameters);
			appendNewLineToOutput(1);
			Visit(dropDimensionStatementObject.MemberList);
			if (dropDimensionStatementObject.DropDescendents)
			{
				appendNewLineToOutput(0);
				parserResult.Append("WITH DESCENDANTS");
			}
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the DropKpiStatement</summary>
		/// <param name="dropKpiStatementObject">The object to accept the visitior</param>
		public void Visit(DropKpiStatement dropKpiStatementObject)
		{
			parserResult.Append("DROP KPI ");
			parserResult.Append(dropKpiStatementObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(dropKpiStatementObject.KpiName);
		}

		/// <summary> Parses the DropMemberStatement </summary>
		/// <param name="dropMemberStatementObject">The object to accept the visitior</param>
		public void Visit(DropMemberStatement dropMemberStatementObject)
		{
			// The member list always starts on a new indented line, even for a single member; the
			// set and subcube drops follow the same layout.
			parserResult.Append("DROP MEMBER ");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(dropMemberStatementObject.MemberList);
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the DropSetStatement</summary>
		/// <param name="dropSetStatementObject">The object to accept the visitior</param>
		public void Visit(DropSetStatement dropSetStatementObject)
		{
			parserResult.Append("DROP SET ");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(dropSetStatementObject.MemberList);
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the DropSubCubeStatement </summary>
		/// <param name="dropSubCubeStatementObject">The object to accept the visitior</param>
		public void Visit(DropSubCubeStatement dropSubCubeStatementObject)
		{
			parserResult.Append("DROP SUBCUBE ");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(dropSubCubeStatementObject.CubeName);
			appendNewLineToOutput(-1);
		}

		/// <summary> Parses the ElseStatement</summary>
		/// <param name="elseStatementObject">The object to accept the visitior</param>
		public void Visit(ElseStatement elseStatementObject)
		{
			_seperator = string.Empty;
			// ELSE and its expression stay on one line; the case statements place this line at
			// their own indentation.
			parserResult.Append("ELSE ");
			Visit(elseStatementObject.ElseExpression);
		}

		/// <summary> Parses the ExternalFunctionIdentifier</summary>
		/// <param name="externalFunctionIdentifierObject">The object to accept the visitior</param>
		public void Visit(ExternalFunctionIdentifier externalFunctionIdentifierObject)
		{
			// The output has the form "type!function", with the function name or call printed by
			// its own visit.
			parserResult.Append(externalFunctionIdentifierObject.FunctionType);
			parserResult.Append("!");
			_seperator = string.Empty;
			Visit(externalFunctionIdentifierObject.Function);
		}
		public virtual void Visit(MdxFunction functionObject)
		{
			// A prefix expression is printed first and joined to the function name with a dot, as
			// in "prefix.Name(args)".
			if (functionObject.PrefixExpression != null)
			{
				_seperator = ", ";
				Visit(functionObject.PrefixExpression);
				parserResult.Append(".");
			}
			parserResult.Append(functionObject.FunctionName);
			if (functionObject.FunctionName.ToUpperInvariant() == "axis")
			{
				appendNewLineToOutput(1);
				_seperator = ", ";
				Visit(functionObject.ExpressionList);
				appendNewLineToOutput(-1);
			}
			else if (functionObject.ExpressionList.Count != 0)
			{
				// Arguments go inside parentheses, each on its own line one level deeper and
				// joined by comma plus line break; the closing parenthesis returns to the
				// function's depth.
				parserResult.Append("(");
				appendNewLineToOutput(1);
				_seperator = ", ";
				Visit(functionObject.ExpressionList);
				appendNewLineToOutput(-1);
				parserResult.Append(")");
			}
			else if (functionObject.DisplayParameters && functionObject.FunctionName.ToUpperInvariant() != "DIMENSIONS")
			{
				// With no arguments, "()" is added only when DisplayParameters is true and the
				// name, compared upper-cased, is not DIMENSIONS; otherwise only the bare name is
				// printed.
				parserResult.Append("()");
			}

			// Intrinsic member properties are appended after a dot, following any argument list.
			if (functionObject.IntrinsicMemberProperties != null)
			{
				parserResult.Append(".");
				Visit(functionObject.IntrinsicMemberProperties);
			}
		}

		public void Visit(MdxAttributeElement mdxFunctionAttributeObject)
		{
			// The element name is written exactly as stored, with no brackets or escaping.
			parserResult.Append(mdxFunctionAttributeObject.ElementName);
		}

		public void Visit(GroupingEntityStatement groupEntityStatementObject)
		{
			// The group's members go one per line inside parentheses that sit one level under the
			// GROUP name, with the members one level deeper still.
			parserResult.Append("GROUP ");
			_seperator = "newline";
			Visit(groupEntityStatementObject.GroupName);
			appendNewLineToOutput(1);
			parserResult.Append("(");
			appendNewLineToOutput(1);
			_seperator = "newline";
			Visit(groupEntityStatementObject.MixedList);
			appendNewLineToOutput(-1);
			parserResult.Append(")");
			appendNewLineToOutput(-1);
		}

		public void Visit(IfStatement ifStatementObject)
		{
			// The condition and the assignment are each indented one level under the IF and THEN
			// keywords; END IF is written without a following line break.
			parserResult.Append("IF");
			appendNewLineToOutput(1);
			_seperator = ", ";
			Visit(ifStatementObject.Condition);
			appendNewLineToOutput(-1);
			parserResult.Append("THEN");
			appendNewLineToOutput(1);
			_seperator = ", ";
			Visit(ifStatementObject.Assignment);
			appendNewLineToOutput(-1);
			parserResult.Append("END IF");
		}

		public void Visit(LevelDefinition levelExpressionObject)
		{
			// Each optional part is written on the same line after the level name, preceded by a
			// space or by " AS ".
			parserResult.Append("LEVEL ");
			_seperator = "newline";
			Visit(levelExpressionObject.LevelName);
			if (levelExpressionObject.LevelType != null)
			{
				parserResult.Append(" ");
				_seperator = "newline";
				Visit(levelExpressionObject.LevelType);
			}
			if (levelExpressionObject.AsLevelName != null)
			{
				parserResult.Append(" AS ");
				_seperator = "newline";
				Visit(levelExpressionObject.AsLevelName);
			}
			if (levelExpressionObject.LevelContentDefinition != null)
			{
				parserResult.Append(" ");
				_seperator = "newline";
				Visit(levelExpressionObject.LevelContentDefinition);
			}
		}

		public void Visit(List listObject)
		{
			// ShowSeparator chooses between comma plus line break and a plain space; for example,
			// a, b prints as "a, ", newline, "b" or as "a b".
			if (listObject.ShowSeparator)
			{
				_seperator = ", ";
			}
			else
			{
				_seperator = " ";
			}

			Visit(listObject.ExpressionList);
		}

		/// <summary> Parses the MemberDefinition </summary>
		/// <param name="memberDefinitionObject">The object the accept the apply the visitor</param> 
		public void Visit(MemberDefinition memberDefinitionObject)
		{
			// Only the MEMBER keyword and the name are written here, with "newline" as the
			// separator for any list in the name.
			parserResult.Append("MEMBER ");
			_seperator = "newline";
			Visit(memberDefinitionObject.MemberName);
		}

		public void Visit(MeasureStatement measureStatementObject)
		{
			// " HIDDEN" and the " AS " expression are both optional and stay on the measure's
			// line; the expression is visited with the separator left as "".
			parserResult.Append("MEASURE ");
			_seperator = "";
			Visit(measureStatementObject.DimensionName);
			if (measureStatementObject.IsHidden)
			{
				parserResult.Append(" HIDDEN");
			}
			if (measureStatementObject.AsExpression != null)
			{
				parserResult.Append(" AS ");
				Visit(measureStatementObject.AsExpression);
			}

		}

		public void Visit(MoveDimensionStatement moveDimensionStatementObject)
		{
			// Optional skipped levels and WITH DESCENDANTS come before the required " UNDER "
			// parent name, all on one line.
			parserResult.Append("MOVE DIMENSION MEMBER ");
			_seperator = string.Empty;
			Visit(moveDimensionStatementObject.MovedDimension);
			if (moveDimensionStatementObject.SkippedLevels != null)
			{
				parserResult.Append(" ");
				_seperator = string.Empty;
				Visit(moveDimensionStatementObject.SkippedLevels);
			}
			if (moveDimensionStatementObject.Descendents)
			{
				parserResult.Append(" WITH DESCENDANTS");
			}
			parserResult.Append(" UNDER ");
			_seperator = string.Empty;
			Visit(moveDimensionStatementObject.ParentName);
		}

		public void Visit(Number numberObject)
		{
			// The value is appended with StringBuilder.Append, so its text is whatever that
			// overload produces for the value's type.
			parserResult.Append(numberObject.Value);
		}

		public void Visit(Operation operationObject)
		{
			_seperator = ", ";
			// A missing left operand prints just " op right", which covers operators with only one
			// operand.
			if (operationObject.LeftHandExpression != null)
			{
				Visit(operationObject.LeftHandExpression);
			}
			// The operator always gets one space on each side, so a + b prints as "a + b".
			parserResult.Append(" " + operationObject.Operator + " ");
			_seperator = ", ";
			Visit(operationObject.RightHandExpression);
		}

		public void Visit(Parenthesis parenthesisObject)
		{
			// The bracketed expression is visited with an empty separator, so a list inside it is
			// run together without gaps unless its own visit sets one.
			parserResult.Append("(");
			_seperator = string.Empty;
			Visit(parenthesisObject.Bracketed);
			parserResult.Append(")");
		}

		public void Visit(MdxProperty propertyObject)
		{
			// The value is printed after "name = "; a multi-item value would be joined by comma
			// plus line break.
			parserResult.Append(propertyObject.Name + " = ");
			_seperator = ", ";
			Visit(propertyObject.Value);
		}

		public void Visit(PropertyList propertyListObject)
		{
			parserResult.Append(" PROPERTIES ");
			// "," without a trailing space does not match the ", " case in the collection
			// visitors, so properties are joined with bare commas and no line breaks.
			_seperator = ",";
			Visit(propertyListObject.Properties);
		}

		public void Visit(QueryAxisClause queryAxisClauseObject)
		{
			_seperator = ", ";
			// The set is printed first, then any dimension properties, then the axis number as "
			// ON AXIS (n)".
			Visit(queryAxisClauseObject.SetStatement);
			if (queryAxisClauseObject.Properties != null)
			{
				Visit(queryAxisClauseObject.Properties);
			}
			parserResult.Append(" ON AXIS (" + queryAxisClauseObject.Axis.ToString() + ")");
		}

		public void Visit(QuotedExpression quotedExpressionObject)
		{
			// The same quotation mark text is written before and after the inner expression.
			parserResult.Append(quotedExpressionObject.QuotationMark);
			_seperator = string.Empty;
			Visit(quotedExpressionObject.Expression);
			parserResult.Append(quotedExpressionObject.QuotationMark);
		}

		public void Visit(ScopeStatement scopeStatementObject)
		{
			// The subcube sits inside parentheses one level deeper than SCOPE. The optional body
			// follows a ";" and a line break at the SCOPE block depth and ends with its own ";";
			// the final -1 puts "END SCOPE;" back at SCOPE's depth.
			parserResult.Append("SCOPE");
			appendNewLineToOutput(1);
			parserResult.Append("(");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(scopeStatementObject.SubCube);
			appendNewLineToOutput(-1);
			parserResult.Append(")");
			if (scopeStatementObject.MdxExpression != null)
			{
				parserResult.Append(";");
				appendNewLineToOutput(0);
				_seperator = string.Empty;
				Visit(scopeStatementObject.MdxExpression);
				parserResult.Append(";");
			}
			appendNewLineToOutput(-1);
			parserResult.Append("END SCOPE;");
		}

		public void Visit(ScriptStatementList scriptStatementListObject)
		{
			//Having script statements on different lines is required by the MsOlap engine
			_seperator = "newline";
			// "newline" places each script statement on its own line, and no semicolons are added
			// between them.
			Visit(scriptStatementListObject.ExpressionList);
		}

		public void Visit(DataManipulationStatement dataManipulationStatementObject)
		{
			// No separator is set, so a collection inside uses the value left by the previous
			// visit.
			Visit(dataManipulationStatementObject.ManipulationStatement);
		}

		public void Visit(FromExpression fromExpressionObject)
		{
			// The subcube is indented under FROM. WHERE and its slicer follow at FROM's depth only
			// when a slicer exists.
			parserResult.Append("FROM");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(fromExpressionObject.SubCubeClause);
			appendNewLineToOutput(-1);


			if (fromExpressionObject.SlicerAxisClause != null)
			{
				parserResult.Append("WHERE");
				appendNewLineToOutput(1);
				//The _seperator is not needed as the where clause should contain only one member
				_seperator = ", ";
				Visit(fromExpressionObject.SlicerAxisClause);
				appendNewLineToOutput(-1);
			}
			// Cell properties start on a new line one level deeper, and the following -1 break
			// returns to FROM's depth.
			if (fromExpressionObject.CellPropertyList != null)
			{
				appendNewLineToOutput(1);
				_seperator = ", ";
				Visit(fromExpressionObject.CellPropertyList);
				appendNewLineToOutput(-1);
			}
		}

		public void Visit(MemberKeyList keyListObject)
		{
			_seperator = string.Empty;
			// Key elements are printed back to back with no text between them; clearing _seperator
			// only affects collections nested inside the elements.
			for (int i = 0; i < keyListObject.ElementList.Count; i++)
			{
				Visit(keyListObject.ElementList[i]);
			}
		}

		public void Visit(Member memberObject)
		{
			// Parts are joined with dots, so the parts Measures and Sales print as
			// "Measures.Sales", each part adding its own brackets where needed.
			for (int i = 0; i < memberObject.ExpressionList.Count; i++)
			{
				Visit((IMdxObject)memberObject.ExpressionList[i]);

				if (i < memberObject.ExpressionList.Count - 1)
				{
					parserResult.Append(".");
				}
			}
			// Intrinsic properties are appended after one more dot, following the last part.
			if (memberObject.IntrinsicMemberProperties != null)
			{
				parserResult.Append(".");
				Visit(memberObject.IntrinsicMemberProperties);
			}

		}

		public void Visit(MemberElement memberElementObject)
		{
			// A key reference is marked with "&" before the opening bracket, as in "&[42]".
			if (memberElementObject.IsKey)
			{
				parserResult.Append("&");
			}

			// Brackets are needed when the name is empty, contains any character other than a
			// letter, digit or underscore, or starts with a digit. An empty name stops the check
			// early, so First is not called on it. For example, "Sales" needs none, while "Sales
			// Amount" and "1Q" both get brackets.
			bool useBrackets = (memberElementObject.ElementName.IsNullOrEmpty() ||
				memberElementObject.ElementName.ToCharArray().Any(c => !char.IsLetterOrDigit(c) && c != '_') ||
				char.IsDigit(memberElementObject.ElementName.ToCharArray().First()));

			// A name beginning with "$" is always bracketed.
			bool elementNameStartsWithDollarSign = memberElementObject.ElementName.StartsWith("$", StringComparison.CurrentCultureIgnoreCase);
			bool hasGuid = memberElementObject.Guid.IsNotEmpty();

			// ForceBrackets lets the caller demand brackets even for a plain name.
			bool bracketsNeeded = memberElementObject.ForceBrackets || useBrackets || hasGuid || elementNameStartsWithDollarSign;

			if (bracketsNeeded)
			{
				parserResult.Append("[");
			}

			parserResult.Append(memberElementObject.ElementName);
			// A GUID is written inside the same brackets as the name, separated by a colon, as in
			// "[name:guid]".
			if (memberElementObject.Guid.IsNotEmpty())
			{
				parserResult.Append(":" + memberElementObject.Guid);
			}
			if (bracketsNeeded)
			{
				parserResult.Append("]");
			}
		}

		public void Visit(NonemptyClause nonemptyClauseObject)
		{
			// The expression is visited with the separator left by the caller.
			parserResult.Append("NON EMPTY ");
			Visit(nonemptyClauseObject.Expression);
		}

		public void Visit(QueryStatementList queryStatementListObject)
		{
			// Queries in the list are joined with ";" and no line breaks.
			_seperator = ";";
			Visit(queryStatementListObject.ExpressionList);
		}

		public void Visit(RefreshCubeStatement refreshCubeStatementObject)
		{
			// The cube name goes on its own line one level deeper than REFRESH CUBE.
			parserResult.Append("REFRESH CUBE");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(refreshCubeStatementObject.CubeName);
			appendNewLineToOutput(-1);
		}

		public void Visit(SelectCellCalculationStatement selectCellCalculationStatementObject)
		{
			// The calculation expression is visited with comma plus line break as its separator.
			parserResult.Append("CELL CALCULATION ");
			_seperator = ", ";
			Visit(selectCellCalculationStatementObject.CellCalculationExpression);
		}

		public void Visit(SelectStatement selectStatementObject)
		{
			// Each WITH definition is printed in order one level under WITH; WithExpression ends
			// every definition with its own line breaks, so none are added between them here.
			if (selectStatementObject.WithExpressionList.Count > 0)
			{
				parserResult.Append("WITH");
				appendNewLineToOutput(1);
				for (int i = 0; i < selectStatementObject.WithExpressionList.Count; i++)
				{
					Visit(selectStatementObject.WithExpressionList[i]);
				}
				appendNewLineToOutput(-1);
			}

			parserResult.Append("SELECT");
			// With select expressions, they are indented under SELECT and joined by comma plus
			// line break; with none, only a line break follows SELECT.
			if (selectStatementObject.SelectExpressionList.Count > 0)
			{
				appendNewLineToOutput(1);
				_seperator = ", ";
				Visit(selectStatementObject.SelectExpressionList);
				appendNewLineToOutput(-1);
			}
			else
			{
				appendNewLineToOutput(0);
			}

			// This second break always comes before the FROM part, so an empty select list prints
			// "SELECT", then an empty line, then "FROM".
			appendNewLineToOutput(0);
			_seperator = ", ";
			Visit(selectStatementObject.FromStatement);

		}

		public void Visit(SessionCubeDimFromClause sessionCubeDimFromClauseObject)
		{
			// "COLUMN " is written only when ColumnPresent is true; the expression follows on the
			// same line.
			if (sessionCubeDimFromClauseObject.ColumnPresent)
			{
				parserResult.Append("COLUMN ");
			}
			_seperator = string.Empty;
			Visit(sessionCubeDimFromClauseObject.Expression);
		}

		public void Visit(MdxSet setObject)
		{
			// Set members are joined with a fixed ", " and no line breaks, so {a, b} stays on one
			// line whatever _seperator holds.
			parserResult.Append("{");
			if (setObject.ExpressionList.Count > 0)
			{
				for (int i = 0; i < setObject.ExpressionList.Count; i++)
				{
					Visit(setObject.ExpressionList[i]);
					if (i < setObject.ExpressionList.Count - 1)
					{
						parserResult.Append(", ");
					}
				}
			}
			parserResult.Append("}");
		}

		public void Visit(MdxString mdxString)
		{
			// The string is appended as-is, with no quoting or escaping added.
			parserResult.Append(mdxString.String);
		}

		public void Visit(Tuple tupleObject)
		{
			// Parentheses are written unless the tuple has exactly one element, so a single member
			// prints bare while an empty tuple prints "(", a line break, and ")".
			if (tupleObject.ExpressionList.Count != 1)
			{
				parserResult.Append("(");
			}
			if (tupleObject.ExpressionList.Count > 0)
			{
				appendNewLineToOutput(1);
				_seperator = ", ";
				Visit(tupleObject.ExpressionList);
				appendNewLineToOutput(-1);
			}
			if (tupleObject.ExpressionList.Count != 1)
			{
				parserResult.Append(")");
			}
		}

		public void Visit(UpdateCellCalculationStatement updateCellCalculationStatementObject)
		{
			// The data set list and the AS expression each sit on their own line one level under
			// their keywords; the property list, when present, follows directly.
			parserResult.Append("UPDATE CELL CALCULATION ");
			_seperator = string.Empty;
			Visit(updateCellCalculationStatementObject.CalculationName);
			parserResult.Append(" FOR");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(updateCellCalculationStatementObject.DataSetList);
			appendNewLineToOutput(-1);
			parserResult.Append("AS");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(updateCellCalculationStatementObject.AsExpression);
			appendNewLineToOutput(-1);
			if (updateCellCalculationStatementObject.PropertyList != null)
			{
				_seperator = string.Empty;
				Visit(updateCellCalculationStatementObject.PropertyList);
			}
		}

		public void Visit(UpdateClauseStatement updateClauseStatementObject)
		{
			// This follows the same layout as UpdateCellCalculationStatement, with the arguments
			// printed after "UPDATE ".
			parserResult.Append("UPDATE ");
			_seperator = string.Empty;
			Visit(updateClauseStatementObject.Arguments);
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(updateClauseStatementObject.DataSetList);
			appendNewLineToOutput(-1);
			parserResult.Append("AS");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(updateClauseStatementObject.AsExpression);
			appendNewLineToOutput(-1);
			if (updateClauseStatementObject.PropertyList != null)
			{
				_seperator = string.Empty;
				Visit(updateClauseStatementObject.PropertyList);
			}
		}

		public void Visit(UpdateCubeClause updateCubeClauseObject)
		{
			_seperator = string.Empty;
			// ".VALUE " is written only when ValueTokenPresent is true, followed by "= " and the
			// new value; an attribute, when present, goes on an indented line.
			Visit(updateCubeClauseObject.TupleExpression);
			if (updateCubeClauseObject.ValueTokenPresent)
			{
				parserResult.Append(".VALUE ");
			}
			parserResult.Append("= ");
			_seperator = string.Empty;
			Visit(updateCubeClauseObject.NewValue);
			if (updateCubeClauseObject.Attribute != null)
			{
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(updateCubeClauseObject.Attribute);
				appendNewLineToOutput(-1);
			}
		}

		public void Visit(UpdateCubeStatement updateCubeStatementObject)
		{
			// "CUBE " is optional. SET sits one level under the tuple and the update clauses two
			// levels under it, and the final -2 break returns to the starting depth.
			parserResult.Append("UPDATE ");
			if (updateCubeStatementObject.CubeTokenPresent)
			{
				parserResult.Append("CUBE ");
			}
			_seperator = string.Empty;
			Visit(updateCubeStatementObject.TupleExpression);

			appendNewLineToOutput(1);
			parserResult.Append("SET");
			appendNewLineToOutput(1);
			_seperator = string.Empty;
			Visit(updateCubeStatementObject.UpdateClauseList);
			appendNewLineToOutput(-2);
		}

		public void Visit(UpdateMemberStatement updateMemberStatementObject)
		{
			parserResult.Append("UPDATE MEMBER  ");
			parserResult.Append(updateMemberStatementObject.CubeName);
			parserResult.Append(".");
			parserResult.Append(updateMemberStatementObject.MemberName);
			parserResult.Append(" AS ");
			// The member expression is visited with the separator left by the previous visit, and
			// the optional properties follow on an indented line starting with ",".
			Visit(updateMemberStatementObject.MemberExpression);

			if (updateMemberStatementObject.Properties != null)
			{
				appendNewLineToOutput(1);
				parserResult.Append(",");
				_seperator = string.Empty;
				Visit(updateMemberStatementObject.Properties);
				appendNewLineToOutput(-1);
			}
		}

		public void Visit(WhenStatement whenStatementObject)
		{
			// The condition and the result are each visited with comma plus line break as their
			// separator, around " THEN ".
			parserResult.Append("WHEN ");
			_seperator = ", ";
			Visit(whenStatementObject.Condition);
			parserResult.Append(" THEN ");
			_seperator = ", ";
			Visit(whenStatementObject.Result);
		}

		public void Visit(WhenStatementList whenStatementListObject)
		{
			// Each WHEN clause goes on its own line.
			_seperator = "newline";
			Visit(whenStatementListObject.ExpressionList);
		}

		public void Visit(WithCellCalculationStatement withCellCalculationStatementObject)
		{
			// FOR and AS go on one line indented under WITH. Properties, when present, take an
			// extra indented line; the calculation name then comes last, on the block's line,
			// before the final -1 returns to WITH's depth.
			parserResult.Append("WITH");
			appendNewLineToOutput(1);
			parserResult.Append("FOR ");
			_seperator = string.Empty;
			Visit(withCellCalculationStatementObject.SetExpression);
			parserResult.Append(" AS ");
			_seperator = string.Empty;
			Visit(withCellCalculationStatementObject.AsExpression);
			if (withCellCalculationStatementObject.PropertyList != null)
			{
				appendNewLineToOutput(1);
				_seperator = string.Empty;
				Visit(withCellCalculationStatementObject.PropertyList);
				appendNewLineToOutput(-1);
			}
			else
			{
				appendNewLineToOutput(0);
			}
			_seperator = string.Empty;
			Visit(withCellCalculationStatementObject.CalculationName);
			appendNewLineToOutput(-1);
		}

		public void Visit(WithExpression withExpressionObject)
		{
			// The expression type, such as a keyword stored on the object, is written followed by
			// a space, then the name and " AS " query. Properties follow after a comma only when
			// the list is non-empty.
			parserResult.Append(withExpressionObject.ExpressionType + " ");
			_seperator = ", ";
			Visit(withExpressionObject.Name);
			parserResult.Append(" AS ");
			_seperator = ", ";
			Visit(withExpressionObject.WithStatementQuery);
			appendNewLineToOutput(0);

			// In both branches the definition ends with a line break at unchanged depth, which
			// separates consecutive WITH definitions.
			if (withExpressionObject.Properties != null && withExpressionObject.Properties.ExpressionList.Count > 0)
			{
				parserResult.Append(",");
				Visit(withExpressionObject.Properties);
			}
			appendNewLineToOutput(0);
		}

		private void appendNewLineToOutput(int indentationAdjustmentObject)
		{
			// The depth is adjusted before the line break is written, so +1 indents the line that
			// follows, while -1 lets a closing token start at the outer depth. For example, depth
			// 1 with +1 writes "\n\t\t". A depth of zero or below writes no tabs.
			_indentation = _indentation + indentationAdjustmentObject;
			parserResult.Append("\n");
			for (int i = 0; i < _indentation; i++)
			{
				parserResult.Append("\t");
			}
		}
	}
}
