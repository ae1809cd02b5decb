/*
 * The mode values run from 0 to 4 in order, with Unknown as 5, and default(AdOperationMode) is
 * Windows2000Mixed.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public enum AdOperationMode
    {
        Windows2000Mixed = 0,
        Windows2000Native = 1,
        Windows2003 = 2,
        Windows2008 = 3,
        Windows2008R2 = 4,
        Unknown = 5
    }
}
