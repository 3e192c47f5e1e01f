/*
 * Objects that report validation diagnoses, using containers from a supplied factory.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.Diagnosis
{
    public interface IDiagnosable
    {
        IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory);
    }
}
