// Small working replacement for WixToolset.Dtf.Compression.Cab (not served), written from this code base's callers:
// a cabinet file in the MS-CAB format. Packing stores the files in one folder without compression (type 0);
// unpacking reads cabinets whose folders are stored that way and refuses compressed ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WixToolset.Dtf.Compression.Cab
{
    public class CabInfo
    {
        private const int HeaderSize = 36;
        private const int FolderSize = 8;
        private const int MaxBlockSize = 0x8000;
        private const ushort NameIsUtf8 = 0x80;

        public CabInfo(string path)
        {
            FullName = Path.GetFullPath(path);
        }

        public string FullName { get; }

        public string Name => Path.GetFileName(FullName);

        /// <summary>
        /// Packs each source file (relative to sourceDirectory) into the cabinet under the name at the same index of
        /// fileNames.
        /// </summary>
        public void PackFiles(string sourceDirectory, IList<string> sourceFileNames, IList<string> fileNames)
        {
            var contents = new List<byte[]>();
            var names = new List<byte[]>();
            var times = new List<DateTime>();
            for (var i = 0; i < sourceFileNames.Count; i++)
            {
                var sourcePath = Path.Combine(sourceDirectory ?? "", sourceFileNames[i]);
                contents.Add(File.ReadAllBytes(sourcePath));
                times.Add(File.GetLastWriteTime(sourcePath));
                names.Add(Encoding.UTF8.GetBytes((fileNames?[i] ?? sourceFileNames[i]) + "\0"));
            }

            var data = new MemoryStream();
            foreach (var content in contents)
                data.Write(content, 0, content.Length);
            var folderData = data.ToArray();
            var blockCount = (folderData.Length + MaxBlockSize - 1) / MaxBlockSize;

            var filesOffset = HeaderSize + FolderSize;
            var filesSize = 0;
            foreach (var name in names)
                filesSize += 16 + name.Length;
            var dataOffset = filesOffset + filesSize;
            var cabinetSize = dataOffset + blockCount * 8 + folderData.Length;

            using (var writer = new BinaryWriter(File.Create(FullName)))
            {
                writer.Write(Encoding.ASCII.GetBytes("MSCF"));
                writer.Write(0u);
                writer.Write((uint)cabinetSize);
                writer.Write(0u);
                writer.Write((uint)filesOffset);
                writer.Write(0u);
                writer.Write((byte)3);
                writer.Write((byte)1);
                writer.Write((ushort)1);
                writer.Write((ushort)contents.Count);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write((ushort)0);

                writer.Write((uint)dataOffset);
                writer.Write((ushort)blockCount);
                writer.Write((ushort)0);

                var offsetInFolder = 0u;
                for (var i = 0; i < contents.Count; i++)
                {
                    writer.Write((uint)contents[i].Length);
                    writer.Write(offsetInFolder);
                    writer.Write((ushort)0);
                    writer.Write(DosDate(times[i]));
                    writer.Write(DosTime(times[i]));
                    writer.Write((ushort)(0x20 | NameIsUtf8));
                    writer.Write(names[i]);
                    offsetInFolder += (uint)contents[i].Length;
                }

                for (var offset = 0; offset < folderData.Length; offset += MaxBlockSize)
                {
                    var length = Math.Min(MaxBlockSize, folderData.Length - offset);
                    writer.Write(0u);
                    writer.Write((ushort)length);
                    writer.Write((ushort)length);
                    writer.Write(folderData, offset, length);
                }
            }
        }

        /// <summary>Writes every file of the cabinet into destDirectory, made when missing.</summary>
        public void Unpack(string destDirectory)
        {
            var cabinet = File.ReadAllBytes(FullName);
            if (cabinet.Length < HeaderSize || Encoding.ASCII.GetString(cabinet, 0, 4) != "MSCF")
                throw new InvalidDataException("Not a cabinet file: " + FullName);

            var filesOffset = BitConverter.ToInt32(cabinet, 16);
            var folderCount = BitConverter.ToUInt16(cabinet, 26);
            var fileCount = BitConverter.ToUInt16(cabinet, 28);
            var flags = BitConverter.ToUInt16(cabinet, 30);
            var position = HeaderSize;
            var headerReserve = 0;
            var folderReserve = 0;
            var dataReserve = 0;
            if ((flags & 0x0004) != 0)
            {
                headerReserve = BitConverter.ToUInt16(cabinet, position);
                folderReserve = cabinet[position + 2];
                dataReserve = cabinet[position + 3];
                position += 4 + headerReserve;
            }
            if ((flags & 0x0001) != 0) position = SkipString(cabinet, SkipString(cabinet, position));
            if ((flags & 0x0002) != 0) position = SkipString(cabinet, SkipString(cabinet, position));

            var folders = new byte[folderCount][];
            for (var i = 0; i < folderCount; i++, position += FolderSize + folderReserve)
            {
                var dataStart = BitConverter.ToInt32(cabinet, position);
                var blockCount = BitConverter.ToUInt16(cabinet, position + 4);
                var compression = BitConverter.ToUInt16(cabinet, position + 6);
                if ((compression & 0x000F) != 0)
                    throw new NotSupportedException("Compressed cabinet folders are not supported: " + FullName);
                folders[i] = ReadStoredFolder(cabinet, dataStart, blockCount, dataReserve);
            }

            Directory.CreateDirectory(destDirectory);
            position = filesOffset;
            for (var i = 0; i < fileCount; i++)
            {
                var size = BitConverter.ToInt32(cabinet, position);
                var offsetInFolder = BitConverter.ToInt32(cabinet, position + 4);
                var folderIndex = BitConverter.ToUInt16(cabinet, position + 8);
                var attributes = BitConverter.ToUInt16(cabinet, position + 14);
                var nameEnd = Array.IndexOf(cabinet, (byte)0, position + 16);
                var encoding = (attributes & NameIsUtf8) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(28591);
                var name = encoding.GetString(cabinet, position + 16, nameEnd - position - 16);
                position = nameEnd + 1;

                var target = Path.Combine(destDirectory, name.Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Files unpacked here keep the time of extraction and get no attributes from the
                // cabinet, unlike Dtf, which gives each extracted file the date and attributes
                // stored for it in the cabinet.
                using (var output = File.Create(target))
                    output.Write(folders[folderIndex], offsetInFolder, size);
            }
        }

        private static byte[] ReadStoredFolder(byte[] cabinet, int position, int blockCount, int dataReserve)
        {
            var data = new MemoryStream();
            for (var block = 0; block < blockCount; block++)
            {
                var length = BitConverter.ToUInt16(cabinet, position + 4);
                position += 8 + dataReserve;
                data.Write(cabinet, position, length);
                position += length;
            }
            return data.ToArray();
        }

        private static int SkipString(byte[] cabinet, int position) => Array.IndexOf(cabinet, (byte)0, position) + 1;

        private static ushort DosDate(DateTime time) => (ushort)(((time.Year - 1980) << 9) | (time.Month << 5) | time.Day);

        private static ushort DosTime(DateTime time) => (ushort)((time.Hour << 11) | (time.Minute << 5) | (time.Second / 2));
    }
}
