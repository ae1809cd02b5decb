/*
 * Adds a settable LastName and PhoneNumber to the common properties.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IPersonClass : ICommonProperties
    {
        string LastName { get; set; }
        string PhoneNumber { get; set; }
    }
}
