/*
 * Holds a site name and a project name as plain settable strings.
 */
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel;

public class STableauOptions
{
    public string SiteName { get; set; }
    public string ProjectName { get; set; }
}
