/*
 * Schema description of one attribute, exposing only its syntax.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using Schema;

    public interface IAttributeInfo
    {
        ISyntax Syntax { get; }
    }
}
