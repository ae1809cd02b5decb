/*
 * Describes one control of an operation request: its ID, source, value and encryption flag.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IControlInfo
    {
        string ID { get; }
        string Source { get; }
        string Value { get; }
        bool Encrypted { get; }
    }
}
