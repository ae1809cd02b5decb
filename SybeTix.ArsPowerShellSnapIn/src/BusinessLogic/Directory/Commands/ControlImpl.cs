namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    /// <summary>
    /// A request control given by name and value, as the -Control hashtable holds them.
    /// </summary>
    public class ControlImpl : IControl
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
