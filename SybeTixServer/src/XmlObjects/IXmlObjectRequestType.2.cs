/*
 * A contract exposing a request type name as a get-only string.
 */
namespace SybeTixServer.XmlObjects {
    public interface IXmlObjectRequestType {
        string RequestType { get; }
    }
}
