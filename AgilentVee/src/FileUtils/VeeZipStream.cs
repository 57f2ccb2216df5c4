using System;
using System.IO;
using System.IO.Compression;

namespace Agilent.Vee.FileUtils {
/// <summary>
/// A compressing stream over one of the engine's files: the header that marks a compressed file,
/// then the data, deflated.
/// </summary>
internal class VeeZipStream {

    // What a compressed file begins with.
    static private readonly byte[] s_header = { (byte)'V', (byte)'E', (byte)'E', (byte)'Z', 1 };

    private readonly Stream m_file;
    private readonly DeflateStream m_deflate;

    /// <summary>Writes the header when compressing; reads and checks it when decompressing.</summary>
    internal VeeZipStream(Stream stream, CompressionMode mode) {
        m_file = stream;
        if (mode == CompressionMode.Compress) {
            stream.Write(s_header, 0, s_header.Length);
        }
        else {
            byte[] header = new byte[s_header.Length];
            if (stream.Read(header, 0, header.Length) != header.Length || !IsValidVeeZipHeader(header)) {
                throw new InvalidDataException("The file is not a compressed program file.");
            }
        }
        m_deflate = new DeflateStream(stream, mode, true);
    }

    static internal bool IsValidVeeZipHeader(byte[] header) {
        if (header.Length < s_header.Length) {
            return false;
        }
        for (int i = 0; i < s_header.Length; i++) {
            if (header[i] != s_header[i]) {
                return false;
            }
        }
        return true;
    }

    internal int Read(byte[] buffer, int offset, int count) {
        return m_deflate.Read(buffer, offset, count);
    }

    internal void Write(byte[] buffer, int offset, int count) {
        m_deflate.Write(buffer, offset, count);
    }

    internal void Flush() {
        m_deflate.Flush();
    }

    /// <summary>Ends the compressed data and closes the file.</summary>
    internal void Close() {
        m_deflate.Close();
        m_file.Close();
    }
}
}
