namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using DirectoryAccess;
    using Services;

    /// <summary>
    /// Groups the directory services a command needs.
    /// </summary>
    public interface IEnvironment
    {
        IDirectory Directory { get; }
        IDirectoryInfo DirectoryInfo { get; }
        IDefaultSettings DefaultSettings { get; }
        IObjectCacheBuilder ObjectCacheBuilder { get; }
        IOutputObjectBuilder ObjectBuilder { get; }
    }
}
