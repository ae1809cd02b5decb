/*
 * Names the four ways an attribute change can be applied.
 */
namespace SybeTixServer
{
    public enum ArsAttributeOperation
    {
        Add,
        Delete,
        Replace,
        ServerDefault
    }
}
