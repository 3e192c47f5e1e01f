/*
 * Inflates a GZip byte array in memory by reading the decompression stream over the input in
 * 4096-byte chunks into an output memory stream.
 */
#region Using Declarations

using System.IO;
using System.IO.Compression;

#endregion

namespace Pelvazo.IO.Processors
{
  public class Decompressor
    : IProcessor
  {

    #region Fields

    private readonly CompressionLevel _compressionLevel;

    #endregion

    #region Constructors

    public Decompressor(CompressionLevel compressionLevel = CompressionLevel.Optimal)
    {
      _compressionLevel = compressionLevel;
    }

    #endregion

    #region Public Methods

    public byte[] Do(byte[] inputData)
    {
      using (var memStrmOutput = new MemoryStream())
      {
        using (var memStrmInput = new MemoryStream(inputData))
        using (var gzipStrm = new GZipStream(memStrmInput,
                                             CompressionMode.Decompress))
        {
          Pump(gzipStrm,
               memStrmOutput);
          // By this point Pump has read the GZip stream to its end, so ToArray returns the
          // complete decompressed data.
          return memStrmOutput.ToArray();
        }
      }
    }

    #endregion

    #region Private Methods

    private static void Pump(Stream input,
                             Stream output)
    {
      var buffer = new byte[4096];
      int read;
      // Only a Read result of 0 ends the loop, so a short read of fewer than 4096 bytes just
      // continues with the next chunk.
      while ((read = input.Read(buffer, 0, buffer.Length)) != 0)
        output.Write(buffer, 0, read);
    }

    #endregion
  }
}
