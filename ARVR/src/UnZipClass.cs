/*
 * Walks the archive's entries once, creating each entry's folder before writing its file into it.
 */
using System.IO;
using System.IO.Compression;

/// <summary>
/// 解压 zip
/// </summary>
public class UnZipClass
{
    /// <summary>
    /// 把 zipFile 解压到 folder，保留 zip 里的文件夹，已有的文件被覆盖
    /// </summary>
    public void UnZipDirectory(string zipFile, string folder)
    {
        using (ZipArchive zip = ZipFile.OpenRead(zipFile))
        {
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                string path = Path.Combine(folder, entry.FullName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Entries with an empty Name are folder entries; the line above has already
                // created their directory, and they have no file to write.
                if (entry.Name != string.Empty)
                {
                    entry.ExtractToFile(path, true);
                }
            }
        }
    }
}
