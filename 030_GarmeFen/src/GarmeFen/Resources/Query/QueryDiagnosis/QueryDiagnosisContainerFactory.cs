/*
 * Builds diagnosis containers whose validator lists suit each kind of input: set lists, calculated
 * members, MDX queries and bare cube definitions. Each list starts with structural, schema and
 * reference checks, and where a connection is given it ends with validators that execute against
 * the cube. Container chooses between QueryValidator, which also receives the root parts, and
 * QueryDiagnosisContainer, depending on ResourceSwitch.NewQueryValidator.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	/// <summary>
	/// Registered through Autofac as one shared instance under IQueryDiagnosisContainerFactory. The
	/// class keeps no fields.
	/// </summary>
	[SingleInstance(As = [ typeof(IQueryDiagnosisContainerFactory) ])]
	public class QueryDiagnosisContainerFactory : IQueryDiagnosisContainerFactory
	{
		public IQueryDiagnosisContainer ForSetList(SetList setList, ICubeConnectionInfo connectionInfo)
		{
			// Order matters: with QueryDiagnosisContainer, the first validator that returns a
			// diagnosis for a part ends the checking of that part.
			List<QueryDiagnosisValidator> validators = new List<QueryDiagnosisValidator>(5)
			{
				new SimpleContainerQueryPartValidator(),
				new SchemaQueryPartValidator(CubeDefinitionFactory.GetCubeDef(connectionInfo)),
				new ResourceReferenceExistsValidator(),
				new TemplateInstanceValidator(),
				new SetListExecutionValidator(connectionInfo, setList)
			};

			return Container(setList.Sets, validators);
		}


		public IQueryDiagnosisContainer ForPelvazoCalculatedMember(PelvazoCalculatedMember pelvazoCalculatedMember, ICubeConnectionInfo connectionInfo)
		{
			List<QueryDiagnosisValidator> validators = new List<QueryDiagnosisValidator>(5)
			{
				new SimpleContainerQueryPartValidator(),
				new SchemaQueryPartValidator(CubeDefinitionFactory.GetCubeDef(connectionInfo)),
				new ResourceReferenceExistsValidator(),
				new TemplateInstanceValidator(),
				new PelvazoCalculatedMemberQueryPartExecutionValidator(connectionInfo, pelvazoCalculatedMember)
			};

			// The roots are the formula's components rather than the calculated member itself.
			return Container(pelvazoCalculatedMember.Formula.Components, validators);
		}


		public IQueryDiagnosisContainer ForQuery(IMdxQuery query, ICubeConnectionInfo connectionInfo, bool forPercolatingDynamicDimensionality)
		{
			// Capacity 3 covers the shared validators. One or two query-specific validators are
			// appended below, and a query of none of the three types keeps only the shared ones.
			List<QueryDiagnosisValidator> validators = new List<QueryDiagnosisValidator>(3)
			{
				new SimpleContainerQueryPartValidator(),
				new SchemaQueryPartValidator(CubeDefinitionFactory.GetCubeDef(connectionInfo)),
				new ResourceReferenceExistsValidator()
			};

			if (query is SetListQuery setListQuery)
			{
				validators.Add(new SetListQueryExecutionValidator(connectionInfo, setListQuery, forPercolatingDynamicDimensionality));
			}
			else if (query is AnalysisQuery analysisQuery)
			{
				// CellCalculationValidator runs ahead of the general execution validator. Once it
				// marks a calculation valid, the container skips the later validator for that
				// part.
				validators.Add(new CellCalculationValidator(connectionInfo, analysisQuery));
				validators.Add(new AnalysisQueryPartExecutionValidator(connectionInfo, analysisQuery, forPercolatingDynamicDimensionality));
			}
			else if (query is SlicerQuery slicerQuery)
			{
				// A slicer query is executed as a set list through its Layers.
				validators.Add(new SetListExecutionValidator(connectionInfo, slicerQuery.Layers));
			}

			IQueryDiagnosisContainer container = Container(query.QueryParts, validators);

			if (query is CalculatedMemberQuery calculatedMemberQuery)
			{
				// Lets the walk descend into the calculated member this query instantiates, while
				// other named sets and calculated members stay unvisited.
				container.RecurseOnExternalQueryPartContainerGuid = calculatedMemberQuery.CalcMemberInstanceGuid;
			}

			return container;
		}


		public IQueryDiagnosisContainer ForResourceValidation(ICubeDefinition cubeDef)
		{
			// There are no root parts and no execution checks; only schema existence and resource
			// references are tested.
			return Container(
				[ ],
				new List<QueryDiagnosisValidator>()
				{
					new SchemaQueryPartValidator(cubeDef),
					new ResourceReferenceExistsValidator()
				}
			);
		}


		private static IQueryDiagnosisContainer Container(IEnumerable<IQueryPart> rootQueryParts, IEnumerable<QueryDiagnosisValidator> validators)
		{
			if (ResourceSwitch.NewQueryValidator.Enabled)
			{
				return new QueryValidator(rootQueryParts, validators);
			}
			else
			{
				return new QueryDiagnosisContainer(validators);
			}
		}
	}
}
