/*
 * Holds a row count, which is 0 until it is set.
 */
namespace ObmeDor.SerializationModel;

public class SPreviewSettings
{
    public int NumberOfRows { get; set; }
}
