namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    /// <summary>
    /// A control given by name and value, as the commands build them.
    /// </summary>
    public class ControlImpl : IControl
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
