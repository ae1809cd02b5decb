/*
 * Holds a multi-value page size of 100 as a const, which callers compile in, so changing it needs
 * them rebuilt.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public static class Settings
    {
        public const int MultiValuePageSize = 100;
    }
}
