/*
 * Groups for classifying OIDs, internal to the assembly. AllGroups is fixed at 0 and the rest
 * count up from it: HashAlgorithm is 1 and Template is 9.
 */
using System;
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    /// <summary>
    /// Provides MSDN compatible OID groups.
    /// </summary>
    internal enum OidGroup
    {
        AllGroups = 0,
        HashAlgorithm,
        EncryptionAlgorithm,
        PublicKeyAlgorithm,
        SignatureAlgorithm,
        Attribute,
        ExtensionOrAttribute,
        EnhancedKeyUsage,
        Policy,
        Template
    }
}
