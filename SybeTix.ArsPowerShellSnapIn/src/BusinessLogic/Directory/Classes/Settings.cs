/*
 * MultiValuePageSize is const, so its value of 100 is compiled into referencing code, and other
 * assemblies must be rebuilt to see a change.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public static class Settings
    {
        public const int MultiValuePageSize = 100;
    }
}
