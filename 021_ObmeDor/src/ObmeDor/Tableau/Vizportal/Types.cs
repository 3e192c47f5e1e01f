/*
 * Holds the portal data-source record and the generic envelope sent to the portal API. Datasource
 * is immutable. Ordering and equality both go through the shared comparer, and hashing combines
 * the same four fields.
 */
using System;
using Newtonsoft.Json;

namespace ObmeDor.Tableau.Vizportal
{
    /// <summary>
    /// A data source as the portal API lists it; the portal refreshes data sources by this id.
    /// </summary>
    [Serializable]
    public sealed class Datasource : IComparable<Datasource>, IComparable
    {
        internal readonly int vy;
        internal readonly string vz;
        internal readonly string wa;
        internal readonly bool wc;

        public Datasource(int id, string name, string repositoryUrl, bool hasIncrementalExtract)
        {
            vy = id;
            vz = name;
            wa = repositoryUrl;
            wc = hasIncrementalExtract;
        }

        public int id => vy;
        public string name => vz;
        public string repositoryUrl => wa;
        public bool hasIncrementalExtract => wc;

        public int CompareTo(Datasource obj) => Combinators.DatasourceComparer.CompareDatasources(this, obj, null);

        /// <summary>
        /// Throws InvalidCastException for an argument that is not a Datasource. A null argument
        /// passes the cast and goes on to the comparer.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((Datasource)obj);

        /// <summary>
        /// Keep the comparer and GetHashCode in step: records that compare equal must hash alike.
        /// </summary>
        public override bool Equals(object obj) => obj is Datasource other && CompareTo(other) == 0;

        public override int GetHashCode() => (vy, vz, wa, wc).GetHashCode();
    }

    /// <summary>
    /// Body of a portal API call: {"method": ..., "params": ...}.
    /// </summary>
    public sealed class RequestModel<T>
    {
        public RequestModel(string method, T parameters)
        {
            this.method = method;
            @params = parameters;
        }

        /// <summary>
        /// The JsonProperty names fix the wire keys, so renaming the C# properties leaves the
        /// request body unchanged.
        /// </summary>
        [JsonProperty("method")]
        public string method { get; }

        [JsonProperty("params")]
        public T @params { get; }
    }
}
