/*
 * Delegate that resolves a persisted object from its Guid id.
 */
namespace GarmeFen.Core.Persistence;

public delegate IPersistedObject GetPersistedObject(System.Guid id);
