/*
 * Read-only record of one request control: identifier, source, value and encrypted flag.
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
