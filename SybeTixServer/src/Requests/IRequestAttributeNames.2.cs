/*
 * A contract exposing an ArsAttributeNameCollection through a get-only property.
 */
namespace SybeTixServer.Requests {
    public interface IRequestAttributeNames {
        ArsAttributeNameCollection AttributeNames { get; }
    }
}
