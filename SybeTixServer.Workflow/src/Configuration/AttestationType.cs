/*
 * Attestation kinds; group membership, valued 1, is the only one.
 */
namespace SybeTixServer.Workflow.Configuration
{
    public enum AttestationType
    {
        GroupMembership = 1
    }
}
