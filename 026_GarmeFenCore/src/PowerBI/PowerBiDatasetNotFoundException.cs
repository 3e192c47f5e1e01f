using System;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// Exception thrown when a Power BI dataset is not found.
    /// </summary>
    public class PowerBiDatasetNotFoundException : Exception
    {
        /// <summary>
        /// Creates a new <see cref="PowerBiDatasetNotFoundException"/> instance.
        /// </summary>
        /// <param name="datasetId">The ID of the dataset that could not be found.</param>
        public PowerBiDatasetNotFoundException(string datasetId)
            : base($"Dataset with ID '{datasetId}' not found")
        { }
    }
}
