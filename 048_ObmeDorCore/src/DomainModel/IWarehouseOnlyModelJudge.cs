/*
 * Answers one yes-or-no question: whether the model is warehouse-only.
 */
namespace ObmeDor.Core.DomainModel;

public interface IWarehouseOnlyModelJudge
{
    bool IsWarehouseOnly();    
}
