/*
 * Kinds of tokens, with Unknown as the zero value; members take sequential values from 0, so
 * inserting one in the middle renumbers every later member.
 */
namespace SybeTixServer
{
    public enum ArsTokenType
    {
        Unknown,
        WorkflowTarget,
        ActivityTarget,
        PrimaryOwner,
        SecondaryOwner,
        ParentOU,
        ParentDomain,
        Initiator,
        FoundObject,
        DestinationOU,
        ParameterObject,
        Text,
        Script,
        DateTime,
        AttributeName,
        Parameter,
        ApprovalRFI,
        SpecifiedDateTime,
        SpecifiedObject,
        AddedMembers,
        RemovedMembers,
        ModifiedProperties,
        SpecialSymbol,
        ActivityData
    }
}
