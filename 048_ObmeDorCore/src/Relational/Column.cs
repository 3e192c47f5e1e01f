/*
 * Describes one relational column: an id, a database object name, a data type, an optional parent
 * column id and an optional tooltip override. Every constructor overload funnels into the
 * five-argument one and defaults to no parent and no tooltip. The overloads given only a name
 * derive the id from the database part of that name. Equality and hashing cover the id, both name
 * parts, the display-for-database flag and the data type, but not the parent id or the tooltip.
 * The clone methods first copy through CloneColumn and then change only the copy's private
 * setters, so this instance is left as it was.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Relational
{
    [DebuggerDisplay("{ColumnName} ({Id.Value})")]
    public class Column : IColumn
    {
        public Column(ColumnId id, [NotNull] IDatabaseObjectName name, [NotNull] DataType dataType, [CanBeNull] ColumnId parentColumnId, Maybe<TooltipOverride> tooltipOverride)
        {
            Id = id;
            TooltipOverride = tooltipOverride;
            DataType = dataType;
            Name = name;
            ParentColumnId = parentColumnId;
        }

        public Column([NotNull] DisplayName name, [NotNull] DataType dataType)
            : this((IDatabaseObjectName)new DatabaseObjectName(name), dataType)
        { }

        /// <summary>
        /// The id wraps the database part of the name, so two columns built from the same database
        /// name get equal ids.
        /// </summary>
        public Column([NotNull] IDatabaseObjectName name, [NotNull] DataType dataType)
            : this(id: new ColumnId(name.Database.Value), name, dataType, parentColumnId: null, Maybe.None<TooltipOverride>())
        { }

        public Column([NotNull] ColumnId id, [NotNull] DisplayName name, [NotNull] DataType dataType)
            : this(id, (IDatabaseObjectName)new DatabaseObjectName(name), dataType, parentColumnId: null, Maybe.None<TooltipOverride>()) { }

        public Column([NotNull] ColumnId id, [NotNull] IDatabaseObjectName name, [NotNull] DataType dataType)
            : this(id, name, dataType, parentColumnId: null, Maybe.None<TooltipOverride>()) { }

        public Column([NotNull] ColumnId id, [NotNull] IDatabaseObjectName name, [NotNull] DataType dataType, [CanBeNull] ColumnId parentColumnId)
            : this(id, name, dataType, parentColumnId, Maybe.None<TooltipOverride>()) { }

        /// <summary>
        /// Compares the same five values that GetHashCode combines. ParentColumnId and
        /// TooltipOverride are left out, so columns that differ only in those are equal.
        /// </summary>
        protected bool Equals(Column other)
        {
            return string.Equals(Id, other.Id) 
                && string.Equals(Name.Display, other.Name.Display) 
                && string.Equals(Name.Database, other.Name.Database)
                && Name.ShouldUseDisplayForDatabase == other.Name.ShouldUseDisplayForDatabase
                && Equals(DataType, other.DataType);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a Column never equals an instance of a
            // subclass, even with identical values.
            if (obj.GetType() != GetType()) return false;
            return Equals((Column)obj);
        }

        public override int GetHashCode()
        {
            // XORs the same values that Equals compares, so equal columns always produce equal
            // hashes.
            return Id.GetHashCodeSafe()
                ^ Name.Display.GetHashCodeSafe()
                ^ Name.Database.GetHashCodeSafe()
                ^ Name.ShouldUseDisplayForDatabase.GetHashCodeSafe()
                ^ DataType.GetHashCodeSafe();
        }

        public static bool operator ==(Column left, Column right)
        {
            // Static object.Equals returns true for two nulls and false for one null before it
            // calls the override, so both operators accept null operands.
            return Equals(left, right);
        }

        public static bool operator !=(Column left, Column right)
        {
            return !Equals(left, right);
        }

        public IColumn CloneAndUpdate([NotNull] ColumnUpdateOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            var clone = CloneColumn();
            // The name is always replaced by the current name's CloneAndUpdate result. Id, parent
            // id and tooltip carry over unchanged.
            clone.Name = Name.CloneAndUpdate(options.NameUpdateOptions);
            
            // A null DataType in the options keeps the original type.
            if (options.DataType != null)
            {
                clone.DataType = options.DataType; 
            }
            return clone;
        }

        public IColumn CloneWithNewId(ColumnId newId)
        {
            var clone = CloneColumn();
            // Id takes part in Equals, so the clone equals the original only when newId equals the
            // old id.
            clone.Id = newId;
            return clone;
        }

        Column CloneColumn()
        {
            // Passes the same Name and DataType instances rather than copies, so a clone shares
            // them until a clone method replaces them.
            return new Column(Id, Name, DataType, ParentColumnId, TooltipOverride);
        }
        
        public         IColumn              Clone()                      => CloneColumn();
        public ColumnId? ParentColumnId { get; }
        public Maybe<TooltipOverride> TooltipOverride { get; }
        public override string ToString()
        {
            return $"{Name.Database} ({DataType.GetType().Name})";
        }
        /// <summary>
        /// The private setter means only the clone methods change Id, and they do so only on fresh
        /// copies.
        /// </summary>
        public    ColumnId Id               { get; private set; }
        public    string   ColumnName       => Name.Database;
        public    DataType DataType         { get; private set; }
        /// <summary>
        /// Unlike Id and DataType, Name is publicly settable, so changing it after construction
        /// alters equality and the hash.
        /// </summary>
        public IDatabaseObjectName Name { get; set; }
    }
}
