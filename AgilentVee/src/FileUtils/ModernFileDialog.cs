using System;
using System.IO;

namespace Agilent.Vee.FileUtils {
internal class ModernFileDialog {
    /// <summary>
    /// The file's path relative to the folder, with ".." steps where the file lies elsewhere; the
    /// file's full path when the two share no folder but the root.
    /// </summary>
    internal string ComputeRelativePath(string workingDir, string filePath) {
        string[] dir = Path.GetFullPath(workingDir).TrimEnd(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
        string[] file = Path.GetFullPath(filePath).Split(Path.DirectorySeparatorChar);
        int common = 0;
        while (common < dir.Length && common < file.Length - 1 && dir[common] == file[common]) {
            common++;
        }
        if (common <= 1) {
            return Path.GetFullPath(filePath);
        }
        string relative = String.Empty;
        for (int i = common; i < dir.Length; i++) {
            relative += ".." + Path.DirectorySeparatorChar;
        }
        return relative + String.Join(Path.DirectorySeparatorChar.ToString(), file, common, file.Length - common);
    }
}
}
