/*
 * DC is another name for DomainController; both equal 2.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public enum ComputerRole
    {
        Undefined = 0,
        Member = 1,
        DomainController = 2,
        DC = 2
    }
}
