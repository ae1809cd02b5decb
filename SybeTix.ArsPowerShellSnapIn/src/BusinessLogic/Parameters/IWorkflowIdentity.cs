namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides input value that contains a workflow identity.
    /// </summary>
    public interface IWorkflowIdentity  
    {
        /// <summary>
        /// The workflow identifier as given on the command line.
        /// </summary>
        string ID { get; }
    }
}
