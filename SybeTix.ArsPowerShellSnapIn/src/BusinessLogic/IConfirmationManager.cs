/*
 * Returns a yes or no answer before an object is created, changed or restored.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IConfirmationManager
    {
        bool ConfirmObjectCreation(string objectClass, string name, string parent);

        bool ConfirmObjectChange(string target);

        bool ConfirmObjectRestore(string target);
    }
}
