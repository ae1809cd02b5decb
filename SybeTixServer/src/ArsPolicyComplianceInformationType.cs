/*
 * Severity and audit categories for policy compliance information, with Undef first.
 */
namespace SybeTixServer
{
    public enum ArsPolicyComplianceInformationType
    {
        Undef,
        Error,
        Information,
        Warning,
        SuccessAudit,
        FailureAudit
    }
}
