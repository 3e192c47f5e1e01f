/*
 * Holds one style entry: a key paired with its value as a string, which can also be built from a
 * second key.
 */
using System;
using System.Linq.Expressions;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables.Styling
{
    public class PivotTableStyle
    {
        #region F/P

        private QualifiedNameKey _key;
        private string _val;

        public PivotTableStyle(QualifiedNameKey key, string value)
        {
            this._key = key;
            this._val = value;
        }
        /// <summary>
        /// The second key's Value goes through SurroundWith(SurroundType.Single) before it is
        /// stored as the string value.
        /// </summary>
        public PivotTableStyle(QualifiedNameKey key, QualifiedNameKey value)
            : this(key, value.Value.SurroundWith(SurroundType.Single))
        {
        }

        public QualifiedNameKey Key { get { return this._key; } }
        public string Value { get { return this._val; } }
        #endregion //F/P

        public override string ToString()
        {
            // A key whose Value is "Color" with value "Red" prints as "[Color: Red]".
            return "[" + this.Key.Value + ": " + this.Value + "]";
        }
    }
}
