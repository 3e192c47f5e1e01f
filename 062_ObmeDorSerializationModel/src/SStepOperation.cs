/*
 * Empty abstract base, whose subclasses fill the lists in SStepOperationGroup.
 */
namespace ObmeDor.SerializationModel;

public abstract class SStepOperation
{
}
