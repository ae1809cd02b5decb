/*
 * Checks the environment against one requirement per method; some overloads name a feature or a
 * parameter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IRequirementsValidator
    {
        void ActiveRolesServer();
        void Windows2008AdMode();
        void Windows2003OrLater(string feature);
        void NoActiveRoles();
        void ActiveRolesServer(ParameterId id);
    }
}
