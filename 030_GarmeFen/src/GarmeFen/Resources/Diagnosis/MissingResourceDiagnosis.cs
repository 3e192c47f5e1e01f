/*
 * Turns resource references into diagnoses, one for each reference whose target does not exist,
 * each tagged with the relationship describing how the reference is held. The message helper
 * formats the missing-reference error text with the reference name.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Pelvazo.Query.Diagnosis;
using Pelvazo.Text;

using GarmeFen.Core.Resources;



namespace GarmeFen.Resources.Diagnosis
    {
    public partial class MissingResourceDiagnosis : ResourceDiagnosis
        {
        public static IEnumerable<MissingResourceDiagnosis> Diagnose(IEnumerable<IResourceReference> references, MissingResourceRelationship relationship)
            {
            // Lazily evaluated: every enumeration re-checks ResourceExists and creates new
            // diagnosis objects, and existing references produce nothing.
            return references.Where(rr => !rr.ResourceExists).Select(rr => new MissingResourceDiagnosis(rr, relationship));
            }

        public IResourceReference ResourceReference
            {
            get;
            private set;
            }

        public MissingResourceRelationship Relationship
            {
            get;
            private set;
            }

        private static string GetAdvancedMessage(String referenceName)
            {
            // For example, a reference name of Sales is inserted into the localized
            // missing-reference message.
            return ResourceDiagnosisText.Error_MissingResourceReference.FormatWith(referenceName);
            }
        }
    }
