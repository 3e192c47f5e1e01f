// Small working replacement for PeNet (not served), written from this code base's callers: views over a PE file's
// bytes. Offsets follow the PE format: the optional header follows the 4-byte signature and 20-byte file header;
// its data directories start at offset 96 (PE32) or 112 (PE32+).
using System;

namespace PeNet.Structures
{
    public abstract class AbstractStructure
    {
        protected AbstractStructure(byte[] buff, int offset)
        {
            Buff = buff;
            Offset = offset;
        }

        protected byte[] Buff { get; }

        protected int Offset { get; }

        protected ushort ReadUShort(int at) => BitConverter.ToUInt16(Buff, Offset + at);

        protected uint ReadUInt(int at) => BitConverter.ToUInt32(Buff, Offset + at);

        protected void WriteUInt(int at, uint value) => Array.Copy(BitConverter.GetBytes(value), 0, Buff, Offset + at, 4);
    }

    public class IMAGE_NT_HEADERS : AbstractStructure
    {
        public IMAGE_NT_HEADERS(byte[] buff, int offset) : base(buff, offset)
        {
            OptionalHeader = new IMAGE_OPTIONAL_HEADER(buff, offset + 24);
        }

        public IMAGE_OPTIONAL_HEADER OptionalHeader { get; }
    }

    public class IMAGE_OPTIONAL_HEADER : AbstractStructure
    {
        private const ushort Pe32PlusMagic = 0x20B;

        public IMAGE_OPTIONAL_HEADER(byte[] buff, int offset) : base(buff, offset)
        {
            var is64Bit = Magic == Pe32PlusMagic;
            var count = (int)Math.Min(ReadUInt(is64Bit ? 108 : 92), 16);
            var directoriesOffset = offset + (is64Bit ? 112 : 96);
            DataDirectory = new IMAGE_DATA_DIRECTORY[count];
            for (var i = 0; i < count; i++)
                DataDirectory[i] = new IMAGE_DATA_DIRECTORY(buff, directoriesOffset + 8 * i);
        }

        private ushort Magic => ReadUShort(0);

        public IMAGE_DATA_DIRECTORY[] DataDirectory { get; }
    }

    public class IMAGE_DATA_DIRECTORY : AbstractStructure
    {
        public IMAGE_DATA_DIRECTORY(byte[] buff, int offset) : base(buff, offset)
        {
        }

        public uint VirtualAddress
        {
            get => ReadUInt(0);
            set => WriteUInt(0, value);
        }

        public uint Size
        {
            get => ReadUInt(4);
            set => WriteUInt(4, value);
        }
    }

    /// <summary>The header of a certificate table entry; dwLength counts the header too.</summary>
    public class WIN_CERTIFICATE : AbstractStructure
    {
        public WIN_CERTIFICATE(byte[] buff, int offset) : base(buff, offset)
        {
        }

        public uint dwLength
        {
            get => ReadUInt(0);
            set => WriteUInt(0, value);
        }
    }
}
