/*
 * Exposes an operation filter's attribute names as a read-only collection.
 */
namespace SybeTixServer.Common.Services.Configuration
{
    public interface IOperationFilterAttributeNames
    {
        AttributeNameCollection AttributeNames { get; }
    }
}
