using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Bits of the userAccountControl attribute.
    /// </summary>
    [Flags]
    public enum AccountControlFlags
    {
        ADS_UF_TRUSTED_FOR_DELEGATION = 0x80000
    }
}
