namespace MediaEngine.Utils
{
    /// <summary>
    /// What ZipUtil.ZipDirectory does with a file, as chosen by a ProcessFileDelegate.
    /// </summary>
    public enum ProceesFileMode
    {
        Skip,
        CopyFile,
        Truncate,
        Proceed
    }
}
