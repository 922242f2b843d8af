namespace MediaEngine.Utils
{
    /// <summary>
    /// Which registry roots RegistrySettings.Read looks in: the current user only, or the current
    /// user first and then the local machine.
    /// </summary>
    public enum RegistryRootKey
    {
        CurrentUserOnly,
        CurrentUserOrLocalMashine
    }
}
