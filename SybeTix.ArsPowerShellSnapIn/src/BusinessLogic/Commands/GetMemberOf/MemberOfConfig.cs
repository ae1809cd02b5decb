/*
 * Carries the DN whose group memberships are read and a flag saying whether nested memberships are
 * included.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    internal class MemberOfConfig : IMemberOfConfig
    {
        public string ObjectDN { get; internal set; }
        public bool Nested { get; internal set; }
    }
}
