/*
 * Errors when a structure script lies on a dependency cycle. Validate runs the cycle detector from
 * this script alone, keeps only the cycles that include it and stores them in _dependencyCycles.
 * MessageArguments lists every node name from those cycles, so Validate must run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class StructureScriptHasNoDependencyCyclesValidationRule : IValidationRule
    {
        private readonly IStructureScript structureScript;
        /// <summary>
        /// This is null until Validate runs. It is materialized with ToList, so the message reuses
        /// the same cycles without running detection again.
        /// </summary>
        private IEnumerable<DependencyCycle<IStructureScript>> _dependencyCycles;

        public StructureScriptHasNoDependencyCyclesValidationRule(IValidationContext validationContext, IStructureScript structureScript)
        {
            this.structureScript = structureScript;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.StructureScriptHasCyclicDependency;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // Flattens all kept cycles into one quoted, delimited list. A node on two cycles
                // appears twice: cycles {A, B} and {A, C} give A, B, A, C.
                return new StringFormatArguments(_dependencyCycles.SelectMany(dc => dc.Nodes)
                                                                  .Select(n => ValidationCodeText.Identifier_Quotes.FormatWith(n.Name))
                                                                  .Join(ValidationCodeText.Identifier_Delimiter));
            }
        }

        public bool? Validate()
        {
            // Detection may reach cycles further along the dependencies that do not pass through
            // this script. The Where drops those, so each script reports only its own cycles.
            _dependencyCycles = new DependencyCycleDetector().DetectDependencyCycles(structureScript.ToEnumerable())
                                                             .Where(dc => dc.Nodes.Contains(structureScript))
                                                             .ToList();
            return _dependencyCycles.None();
        }
    }
}
