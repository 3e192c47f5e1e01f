/*
 * Models SQL column data types whose equality combines the runtime type with parameters defined by
 * each subclass, and finds a shared type for two types by walking each side's list of compatible
 * types. Subclasses supply the parameter comparison, the compatible list, and optional merge and
 * holding rules, and GetCommonDataType and IsCompatibleFor build on those hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;

namespace ObmeDor.SqlGraph.DataTypes
{
    public abstract class DataType
    {
        /// <summary>
        /// Compares only runtime types and ignores the parameters that Equals also checks.
        /// </summary>
        public bool TypeEquals(DataType other)
        {
            if (other == null) return false;
            return GetType() == other.GetType();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj == null) return false;
            if (GetType() != obj.GetType()) return false;
            return DataTypeParameterEquals((DataType)obj);
        }

        public static bool operator ==(DataType left, DataType right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return false;
            if (left.GetType() != right.GetType()) return false;
            return left.DataTypeParameterEquals(right);
        }

        public static bool operator !=(DataType left, DataType right)
        {
            return !(left == right);
        }

        /// <summary>
        /// A constant hash makes equal instances hash alike whatever parameters subclasses compare.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        protected abstract bool DataTypeParameterEquals(DataType other);

        public abstract Type SystemType { get; }
        public abstract bool RequiresCollation();
        
        public DataType GetCommonDataType(DataType secondDataType)
        {
            var firstDataTypes = CompatibleDataTypes().ToList();
            var secondDataTypes = secondDataType.CompatibleDataTypes().ToList();

            // The order of this side's list sets priority: the first entry whose runtime type also
            // appears on the other side wins, and the other side's matching entry is merged with
            // it.
            foreach (var firstType in firstDataTypes)
            {
                var secondType = secondDataTypes.FirstOrDefault(t => t.GetType() == firstType.GetType());

                if (secondType != null)
                {
                    return secondType.MergeWithSameType(firstType);
                }
            }

            throw new IncompatibleDataTypeConversionException("Can not find a compatible datatype for {0} and {1}".FormatWithSafe(GetType(), secondDataType.GetType()));
        }

        protected abstract IEnumerable<DataType> CompatibleDataTypes();

        public abstract string FriendlyName { get; }

        public bool IsCompatibleFor(DataType other)
        {
            // True when this type can hold any entry of the other type's compatible list, which by
            // default means a runtime type match.
            return other.CompatibleDataTypes().Any(CanHold);
        }

        protected virtual bool CanHold(DataType other)
        {
            return TypeEquals(other);
        }

        protected virtual DataType MergeWithSameType(DataType otherType)
        {
            return this;
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
