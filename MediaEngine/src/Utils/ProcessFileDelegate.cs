using System.IO;

namespace MediaEngine.Utils
{
    /// <summary>
    /// Chooses how ZipUtil.ZipDirectory adds a file to the archive.
    /// </summary>
    public delegate ProceesFileMode ProcessFileDelegate(FileInfo file);
}
