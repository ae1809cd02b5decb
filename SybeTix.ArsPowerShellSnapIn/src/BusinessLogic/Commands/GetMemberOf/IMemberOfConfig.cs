/*
 * Holds an object DN and a Nested flag for IMemberOfReader.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    public interface IMemberOfConfig
    {
        string ObjectDN { get; }
        bool Nested { get; }
    }
}
