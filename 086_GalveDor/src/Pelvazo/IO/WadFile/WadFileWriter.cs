/*
 * Builds a WAD archive in memory and writes it out on dispose. Each saved resource goes through
 * the processor chain at once and is kept with a directory entry whose offset assumes the assets
 * follow the 29-byte header back to back. Save is reached only through Close or Dispose, and it
 * writes the header, then the assets, then the directory.
 */
#region Using Declarations

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Pelvazo.IO.Processors;
using GalveDor.Core.Processors;

#endregion

namespace Pelvazo.IO.WadFile
{
  public class WadFileWriter
    : WadFile
  {

    #region Fields

    private BinaryWriter _writer;
    private ResourceEncodings _nEncoding;
    private List<byte[]> _rawAssets = new List<byte[]>();
    /// <summary>
    /// This field is static, so every instance uses the provider passed to the most recent
    /// constructor. The static CreateProcessor reads it from here, which is why the constructor
    /// assigns it before building the chain.
    /// </summary>
    static IXmlPrivateKeyProvider _xmlPrivateKeyProvider;

    #endregion

    #region Properties

    public long FileSize
    {
      // Header, plus assets, plus 16 bytes per directory entry; for example, assets of 100 and 50
      // bytes give 29 + 150 + 32 = 211.
      get { return TotalAssetSize + PelvazoWadHeader.SizeOf + (_directory.Count* PelvazoWadDirectoryEntry.SizeOf); }
    }

    public UInt32 TotalAssetSize
    {
      get
      {
        UInt32 l = 0;
        foreach (var entry in _directory)
          l += entry.lLumpSize;
        return l;
      }
    }

    #endregion

    #region Constructors

    public WadFileWriter(Stream stream,
                         ResourceEncodings encodings, IXmlPrivateKeyProvider xmlPrivateKeyProvider)
    {
      if (stream == null)
        throw new ArgumentNullException("stream");

      _stream = stream;
      _writer = new BinaryWriter(_stream);
      _nEncoding = encodings;
		  _xmlPrivateKeyProvider = xmlPrivateKeyProvider;
      _processor = CreateProcessor(_nEncoding);
    }

    #endregion

    #region Private Methods

    private static IProcessor CreateProcessor(ResourceEncodings encoding)
    {
      var processor = new CompositeProcessor();
      // Signing runs before compression, so the signature covers the original bytes; the reader
      // undoes the two steps in reverse order.
      if ((encoding & ResourceEncodings.Signed) == ResourceEncodings.Signed)
        processor.Add(new DataSigner(_xmlPrivateKeyProvider));
      if ((encoding & ResourceEncodings.Compressed) == ResourceEncodings.Compressed)
        processor.Add(new Compressor());
      if ((encoding & ResourceEncodings.Encrypted) == ResourceEncodings.Encrypted)
        throw new NotImplementedException();
      return processor;
    }

    #endregion

    #region Public Methods

    public void SaveResource(byte[] rgbData,
                             string name)
    {
      if (rgbData == null)
        throw new ArgumentNullException("rgbData");
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name",
                                        "Parameter is null or empty");

      var processed = _processor.Do(rgbData);
      // The offset is computed before the entry is added, so it points just past the assets saved
      // earlier: the first asset goes at 29, and a second one after a 100-byte first asset goes at
      // 129.
      var entry = new PelvazoWadDirectoryEntry
      {
        lLumpSize = (uint)processed.Length,
        Name = name,
        lLumpOffset = PelvazoWadHeader.SizeOf + TotalAssetSize
      };
      _directory.Add(entry);
      _rawAssets.Add(processed);
    }

    public void SaveObject(object obj,
                           string name)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name",
                                        "Parameter is null or empty");

      var binFormatter = new BinaryFormatter
      {
        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
      };
      using (var memStream = new MemoryStream())
      {
        binFormatter.Serialize(memStream,
                               obj);
        SaveResource(memStream.ToArray(),
                     name);
      }
    }

    private void Save()
    {
      // The directory starts right after the last asset, and every header built here gets a new
      // GUID.
      var header = new PelvazoWadHeader(_nEncoding)
      {
        cLumps = (UInt32)_directory.Count,
        lDirectoryOffset = PelvazoWadHeader.SizeOf + TotalAssetSize
      };
      header.Save(_writer);
      foreach (var asset in _rawAssets)
        _writer.Write(asset,
                      0,
                      asset.Length);
      foreach (var entry in _directory)
        entry.Save(_writer);
    }

    #endregion

    #region Overrides

    protected override void CustomDispose()
    {
      Save();
      _writer.Close();
    }

    #endregion
  }
}
