using System;

namespace Agilent.Vee.FileUtils {
internal class ModernFileDialog {
    internal string ComputeRelativePath(string workingDir, string filePath) { throw new NotImplementedException("issue 15"); }
}
}
