/*
 * Holds one group of step operations in a list that starts empty.
 */
namespace ObmeDor.SerializationModel;

public class SStepOperationGroup
{
    public IList<SStepOperation> StepOperations { get; set; } = new List<SStepOperation>();
}
