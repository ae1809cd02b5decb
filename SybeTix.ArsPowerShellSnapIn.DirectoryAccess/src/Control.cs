/*
 * Name strings kept as constants so every caller spells them alike; being const, they are compiled
 * into each calling assembly, so a change needs those callers rebuilt. ObjectDN is the
 * two-character string "11", not a number.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class Control
    {
        public const string AllowApproval = "AllowApproval";
        public const string OperationID = "OperationID";
        public const string OperationStatus = "OperationStatus";
        public const string ObjectDN = "11";
        public const string GetIndirectMembership = "IndirectMembership-GetData";
        public const string GetInheritedOwnership = "OwnershipExpansion-InheritedOwnership";
        public const string GetPrimaryGroupMembership = "PrimaryGroup-GetData";
        public const string GetPendingMembership = "ScheduledLink-GetPending";
        public const string GetSecondaryOwnership = "OwnershipExpansion-SecondaryOwners";
        public const string GetStartEndTime = "ScheduledLink-GetStartEndTime";
        public const string GetRecycledObjects = "ShowRecycledObjects";
    }
}
