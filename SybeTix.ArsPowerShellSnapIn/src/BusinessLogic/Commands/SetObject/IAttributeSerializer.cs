/*
 * Maps a serialized IAttribute to its deserialized form; the config, which carries a
 * DeserializeAttributes flag, is passed in with it.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IAttributeSerializer
    {
        IAttribute Deserialize(
            ISetObjectConfig config, IAttribute serializedAttribute);
    }
}
