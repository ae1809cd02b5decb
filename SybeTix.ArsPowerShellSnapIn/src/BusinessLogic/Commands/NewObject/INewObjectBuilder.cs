/*
 * Declares a two-step creation: GetOptions turns parameters into ICreationOptions, then Create
 * builds an IObjectCache from those options.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface INewObjectBuilder
    {
        ICreationOptions GetOptions(IParameterCollection parameters);
        IObjectCache Create(ICreationOptions options);
    }
}
