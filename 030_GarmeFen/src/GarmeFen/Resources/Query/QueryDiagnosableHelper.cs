/*
 * Runs resource-validation diagnosis per accessible cube connection. The query parts are grouped
 * once by connection key. Each connection then gets a fresh container built from its own cube
 * definition, which diagnoses only the parts under its key. All results go into one list in
 * connection order, and parts whose key matches no accessible connection are never diagnosed.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Query {
    public static class QueryDiagnosableHelper {
        public static IEnumerable<QueryPartDiagnosis> DiagnoseConnections(
            this IEnumerable<ICubeConnectionInfo> accessibleConnections, IEnumerable<ConnectionQueryPart> queryPartsByConnection) {
                
            List<QueryPartDiagnosis> diagnoses = [];

            ILookup<ConnectionKey, ConnectionQueryPart> queryPartLookup = queryPartsByConnection.GroupByConnection();

            foreach(ICubeConnectionInfo connection in accessibleConnections) {
                IQueryDiagnosisContainer diagnosisContainer = QueryDiagnosisContainer
                    .ForResourceValidation(CubeDefinitionFactory.GetCubeDef(connection));
                
                diagnosisContainer.DoNotRecurseOnReferenceTemplates = true;
                
                // A lookup returns an empty sequence for a missing key, so a connection with no
                // matching parts is still diagnosed, just with no input.
                IEnumerable<IQueryPart> queryParts = queryPartLookup[connection.Key()].QueryParts();
                    
                diagnosisContainer.Diagnose(queryParts);
                diagnoses.AddRange(diagnosisContainer.Diagnoses);
            }

            return diagnoses;
        }
    }
}
