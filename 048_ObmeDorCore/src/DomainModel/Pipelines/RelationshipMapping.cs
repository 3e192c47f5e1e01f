/*
 * A foreign-key-to-primary-key column pair that carries a Guid id and an optional original source
 * column mapping.
 */
using System.Diagnostics;

namespace ObmeDor.Core.DomainModel.Pipelines;

[DebuggerDisplay("{ForeignKey.Name} -> {PrimaryKey.Name}")]
public partial class RelationshipMapping : ICubeRelationshipMapping
{
	/// <summary>
	/// Passes null for the original source column mapping.
	/// </summary>
	public RelationshipMapping(ILocalColumnReference foreignKey, IRemoteColumnReference primaryKey)
		: this(foreignKey, primaryKey, null)
	{
	}

	/// <summary>
	/// Chains to the four-argument constructor with a fresh Guid and null, then sets the original
	/// mapping, so every instance built this way gets a new id.
	/// </summary>
	public RelationshipMapping(ILocalColumnReference foreignKey, IRemoteColumnReference primaryKey,
		ISourceColumnMapping originalSourceColumnMapping)
		: this(foreignKey, primaryKey, Guid.NewGuid(), null)
	{
		OriginalSourceColumnMapping = originalSourceColumnMapping;
	}

	public ILocalColumnReference ForeignKey { get; set; }
	public IRemoteColumnReference PrimaryKey { get; set; }
	public ISourceColumnMapping OriginalSourceColumnMapping { get; set; }
	public Guid Id { get; }
}
