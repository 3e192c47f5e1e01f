/*
 * Reads a WAD archive from a stream: a fixed header, a directory of named lumps, and raw lump
 * bytes that are passed through a processor chosen by the header's encoding flags. The
 * WadFileReader constructor parses the header and the whole directory up front. Later lookups by
 * name seek the shared reader to a lump's offset, so every read moves the same stream position.
 * LoadObject builds on LoadResource by deserializing the processed bytes. The two structs define
 * the on-disk layout and can also write themselves back in the same field order.
 */
#region Using Declarations

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Pelvazo.IO.Processors;
using Pelvazo.Serialization;

#endregion

namespace Pelvazo.IO.WadFile
{
  public class WadFileReader
    : WadFile
  {

    #region Fields

    private BinaryReader _reader;
    private PelvazoWadHeader _header;

    #endregion

    #region Constructors

    public WadFileReader(Stream stream)
    {
      if (stream == null)
        throw new ArgumentNullException("stream");

      _stream = stream;
      _reader = new BinaryReader(_stream);
      // The header is read from the stream's current position, not from its start.
      _header = new PelvazoWadHeader(_reader);
      if (! _header.IsValid())
        throw new InvalidDataException("Not a recognized file format.");
      // After validation, seek to the directory and read cLumps consecutive 16-byte entries; a
      // header with 3 lumps and offset 29 reads bytes 29 to 76.
      _reader.BaseStream.Seek(_header.lDirectoryOffset, SeekOrigin.Begin);
      for (long l = 0; l < _header.cLumps; l++)
        _directory.Add(new PelvazoWadDirectoryEntry(_reader));
      _processor = CreateProcessor(_header.nResourceEncoding);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Each set flag adds one step, Decompressor first and then DataUnsigner; with no flags set the
    /// composite is empty. The Encrypted flag makes the constructor throw.
    /// </summary>
    private static IProcessor CreateProcessor(ResourceEncodings encoding)
    {
      var processor = new CompositeProcessor();
      if ((encoding & ResourceEncodings.Compressed) == ResourceEncodings.Compressed)
        processor.Add(new Decompressor());
      if ((encoding & ResourceEncodings.Signed) == ResourceEncodings.Signed)
        processor.Add(new DataUnsigner());
      if ((encoding & ResourceEncodings.Encrypted) == ResourceEncodings.Encrypted)
        throw new NotImplementedException();
      return processor;
    }

    #endregion

    #region Public Methods

    public @Guid FileId
    {
      // Rebuilds the identifier from the 16 GUID bytes read from the header.
      get { return new @Guid(_header.rgbGuid); }
    }

    public byte[] LoadResource(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name",
                                        "Parameter is null or empty");

      // A name that is not exactly 8 characters makes CreateSentinel throw
      // ArgumentOutOfRangeException before any search happens.
      var entry = FindDirectoryEntry(name);
      // An entry whose hash code equals that of a fresh sentinel for the same name is treated as
      // the appended sentinel, so the lookup counts as missing.
      if (entry.GetHashCode() == CreateSentinel(name)
                                               .GetHashCode())
      {
        throw new FileNotFoundException("Resource not found.",
                                        name);
      }
      _reader.BaseStream.Seek(entry.lLumpOffset, SeekOrigin.Begin);
      // ReadBytes returns fewer bytes than requested if the stream ends before the lump does.
      var data = _reader.ReadBytes((int)entry.lLumpSize);
      return _processor.Do(data);
    }

    public object LoadObject(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name",
                                        "Parameter is null or empty");

      // Deserialization goes through KnownTypeBinder, which is given the type names recorded in
      // the stored data.
      var binFormatter = new BinaryFormatter
      {
        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
        Binder = new KnownTypeBinder()
      };
      using (var memStream = new MemoryStream(LoadResource(name)))
        return binFormatter.Deserialize(memStream);
    }

    #endregion

    #region Private Methods

    private static PelvazoWadDirectoryEntry CreateSentinel(string name)
    {
      return new PelvazoWadDirectoryEntry
      {
        lLumpSize = 0,
        lLumpOffset = 0,
        Name = name
      };
    }

    /// <summary>
    /// Linear search with a sentinel: appending an entry with the searched name guarantees the loop
    /// stops without a bounds check. The sentinel is removed again before returning, so the
    /// directory is unchanged afterward.
    /// </summary>
    private PelvazoWadDirectoryEntry FindDirectoryEntry(string name)
    {
      var it = 0;
      _directory.Add(CreateSentinel(name));

      while (name != _directory[it].Name)
        it++;
      var result = _directory[it];
      _directory.RemoveAt(_directory.Count - 1);

      return result;
    }

    public ReadOnlyCollection<string> FindMatchingDirectoryEntries(string pattern)
    {
      if (string.IsNullOrEmpty(pattern)) throw new ArgumentNullException("pattern", "Parameter is null or empty");
      var lMatchingNames = new List<string>();
      foreach (var entry in _directory)
        if (Regex.IsMatch(entry.Name, pattern)) lMatchingNames.Add(entry.Name);
      return new ReadOnlyCollection<string>(lMatchingNames);
    }

    #endregion

    #region Overrides

    protected override void CustomDispose()
    {
      // Closing the BinaryReader also closes the underlying stream.
      _reader.Close();
    }

    #endregion
  }

  ///<summary>The master header of a WAD file, present only once at the beginning of the file.</summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential,
    Pack = 1)]
  internal struct PelvazoWadHeader
  {
    ///<summary>The four-character string "ZWAD".</summary>
    public char[] rgcHeader;
    ///<summary>The 16-byte file GUID assigned to the WAD file.</summary>
    public byte[] rgbGuid;
    ///<summary>The number of assets in the WAD file.</summary>
    public UInt32 cLumps;
    ///<summary>The offset in bytes from the beginning of the WAD file at which the directory starts.</summary>
    public UInt32 lDirectoryOffset;
    ///<summary>Bit-field of <see cref="ResourceEncodings"/>.</summary>
    public ResourceEncodings nResourceEncoding;
    ///<summary>The size of this structure in bytes.</summary>
    [NonSerialized]
    public const UInt32 SizeOf = 29;

    #region Constructors

    /// <summary>
    /// Builds a header for new output with a fresh GUID; the lump count and directory offset start
    /// at zero.
    /// </summary>
    public PelvazoWadHeader(ResourceEncodings encoding)
    {
      rgcHeader = "ZWAD".ToCharArray();
      rgbGuid = @Guid.NewGuid()
                     .ToByteArray();
      nResourceEncoding = encoding;
      cLumps = 0;
      lDirectoryOffset = 0;
    }

    public PelvazoWadHeader(BinaryReader reader)
    {
      // The fields are read in the same order that Save writes them: 4 + 16 + 4 + 4 + 1 = 29
      // bytes, which matches SizeOf when the characters are single-byte.
      rgcHeader = reader.ReadChars(4);
      rgbGuid = reader.ReadBytes(16);
      cLumps = reader.ReadUInt32();
      lDirectoryOffset = reader.ReadUInt32();
      nResourceEncoding = (ResourceEncodings)reader.ReadByte();
    }

    #endregion

    #region Public Methods

    public bool IsValid()
    {
      var test = new string(rgcHeader);
      // Only an exact "ZWAD" signature is accepted.
      return test == "ZWAD";
    }

    public void Save(BinaryWriter writer)
    {
      writer.Write(rgcHeader);
      writer.Write(rgbGuid);
      writer.Write(cLumps);
      writer.Write(lDirectoryOffset);
      writer.Write((byte)nResourceEncoding);
    }

    #endregion
  }

  ///<summary>A directory entry in a WAD file. There will be one entry per asset in an archive.</summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential,
    Pack = 1)]
  internal struct PelvazoWadDirectoryEntry
  {
    ///<summary>UInt32 location from the beginning of the file at which the asset lies.</summary>
    public UInt32 lLumpOffset;
    ///<summary>The size in bytes of the asset.</summary>
    public UInt32 lLumpSize;
    ///<summary>The name assigned by the developer to the asset.</summary>
    public char[] rgcName;
    ///<summary>The size of this structure in bytes.</summary>
    [NonSerialized]
    public const UInt32 SizeOf = 16;

    #region  Properties

    public string Name
    {
      get { return new string(rgcName); }
      set
      {
        // The exact-length rule keeps rgcName at the 8 characters that the 16-byte entry layout
        // reserves for it.
        if (value.Length != 8)
        {
          throw new ArgumentOutOfRangeException("value",
                                                "Name must be exactly 8 characters long.");
        }
        else
          rgcName = value.ToCharArray();
      }
    }

    #endregion

    #region  Constructors

    /// <summary>
    /// Reads offset, size and name in the same order that Save writes them.
    /// </summary>
    public PelvazoWadDirectoryEntry(BinaryReader reader)
    {
      lLumpOffset = reader.ReadUInt32();
      lLumpSize = reader.ReadUInt32();
      rgcName = reader.ReadChars(8);
    }

    #endregion

    public void Save(BinaryWriter writer)
    {
      writer.Write(lLumpOffset);
      writer.Write(lLumpSize);
      writer.Write(rgcName);
    }
  }
}
