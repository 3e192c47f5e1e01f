using System;
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.Diagnosis
{
    /// <summary>
    /// Gathers diagnoses for query parts, formulas and queries.
    /// </summary>
    public interface IQueryDiagnosisContainer
    {
        /// <summary>
        /// Filled by the Diagnose overloads.
        /// </summary>
        IEnumerable<QueryPartDiagnosis> Diagnoses { get; }

        /// <summary>
        /// Determines whether an exception should be thrown if diagnoses are found. If query parts are already diagnosed no exception will be thrown.
        /// </summary>
        bool ThrowOnDiagnosisFailure { get; set; }

        /// <summary>
        /// Allows a diagnosis context to not recursively diagnose reference templates.
        /// </summary>
        bool DoNotRecurseOnReferenceTemplates { get; set; }

        /// <summary>
        /// Sets the diagnosis container to diagnose the Query parts contained in an external query part container
        /// </summary>
        Guid? RecurseOnExternalQueryPartContainerGuid { get; set; }

        /// <summary>
        /// One overload each for a single part, a list of parts, a formula and a whole query.
        /// </summary>
        void Diagnose(IQueryPart queryPart);

        void Diagnose(IEnumerable<IQueryPart> queryParts);

        void Diagnose(Formula formula);

        void Diagnose(IMdxQuery query);
    }
}
