using System;
using System.IO;
using System.IO.Compression;

namespace Agilent.Vee.FileUtils {
/// <summary>A compressing stream over one of the engine's files.</summary>
internal class VeeZipStream {
    internal VeeZipStream(Stream stream, CompressionMode mode) {
        throw new NotImplementedException("issue 15");
    }

    static internal bool IsValidVeeZipHeader(byte[] header) { throw new NotImplementedException("issue 15"); }
    internal int Read(byte[] buffer, int offset, int count) { throw new NotImplementedException("issue 15"); }
    internal void Write(byte[] buffer, int offset, int count) { throw new NotImplementedException("issue 15"); }
    internal void Flush() { throw new NotImplementedException("issue 15"); }
    internal void Close() { throw new NotImplementedException("issue 15"); }
}
}
