/*
 * Declares converting one IDirectoryAttribute into an untyped output value, with
 * ISearchPreferences able to shape the result.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IOutputValueBuilder
    {
        object GetOutputValue(IDirectoryAttribute attribute, ISearchPreferences searchPreferences);
    }
}
