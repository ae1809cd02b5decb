/*
 * Exposes an operation filter's object class as a readable, writable string.
 */
namespace SybeTixServer.Common.Services.Configuration
{
    public interface IOperationFilterObjectClass
    {
        string ObjectClass { get; set; }
    }
}
