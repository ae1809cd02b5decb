/*
 * An identity string plus the name formats it may be read as.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IObjectIdentity
    {
        string Value { get; }
        NameFormat[] PossibleFormats { get; }
    }
}
