/*
 * A single parameterless check on whether the model is tabular.
 */
namespace ObmeDor.Core.DomainModel
{
    public interface ITabularModelJudge
    {
        bool IsTabular();
    }
}
