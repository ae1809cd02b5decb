namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    /// <summary>
    /// The numbers may be stored or compared, so do not renumber them.
    /// </summary>
    public enum ServerType
    {
        ActiveDirectory = 0,
        ActiveRoles = 1,
        Adam = 2,
    }
}
