/*
 * Dictionary sort settings held as an immutable value: two flags are fixed at construction,
 * compared by value, and dispatched to a visitor's DictionarySort overload.
 */
namespace ObmeDor.SqlGraph {
    public class DictionarySort : ISortMethod {

        public DictionarySort(bool caseSensitive, bool accentSensitive) {
            CaseSensitive = caseSensitive;
            AccentSensitive = accentSensitive;
        }

        public bool CaseSensitive { get; }
        public bool AccentSensitive { get; }

        /// <summary>
        /// Passing this as a DictionarySort selects the visitor overload at compile time, so no
        /// type checks are needed.
        /// </summary>
        public T Accept<T>(ISortMethodVisitor<T> visitor) {
            return visitor.Accept(this);
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            else if (obj == null) {
                return false;
            }

            var asTypedObj = obj as DictionarySort;
            if (asTypedObj == null) {
                return false;
            }

            return InnerEquals(asTypedObj);
        }

        private bool InnerEquals(DictionarySort other) {
            return this.CaseSensitive == other.CaseSensitive
                && this.AccentSensitive == other.AccentSensitive;
        }

        public override int GetHashCode() {
            // Equal objects always hash alike, because Equals compares the same two flags.
            return CaseSensitive.GetHashCode() ^ AccentSensitive.GetHashCode();
        }
    }
}
