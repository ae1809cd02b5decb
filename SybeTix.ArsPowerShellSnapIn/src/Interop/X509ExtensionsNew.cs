/*
 * Holds decoded name constraints and alternative names, together with the X509Extension subclass
 * that produces them. NameConstraintsExtension keeps the raw extension bytes and decodes them on
 * the first read of NameConstraints: CAPI.DecodeObject turns them into a native
 * CERT_NAME_CONSTRAINTS_INFO block, each permitted and excluded subtree is copied out and its base
 * name converted by X509Utils.DecodeAlternativeNameEntry, and the results are stored as read-only
 * GeneralSubtree and NameConstraints objects. AltName is a name type and string pair; KeyStatus is
 * a plain pair of flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal class GeneralSubtree : IGeneralSubtree
    {
        private readonly IAlternativeName baseName;
        private readonly UInt32 minimum;
        /// <summary>
        /// Null when the subtree sets no maximum; Minimum, being non-nullable, always has a value.
        /// </summary>
        private readonly UInt32? maximum;

        public GeneralSubtree(IAlternativeName baseName, UInt32 minimum, UInt32? maximum)
        {
            this.baseName = baseName;
            this.maximum = maximum;
            this.minimum = minimum;
        }

        public IAlternativeName Base { get { return baseName; } }

        public UInt32 Minimum { get { return minimum; } }

        public UInt32? Maximum { get { return maximum; } }
    }

    internal class NameConstraints : INameConstraints
    {
        private readonly IGeneralSubtree[] permitted;
        private readonly IGeneralSubtree[] excluded;

        public NameConstraints(IGeneralSubtree[] permitted, IGeneralSubtree[] excluded)
        {
            this.permitted = permitted;
            this.excluded = excluded;
        }

        public IGeneralSubtree[] Permitted { get { return permitted; } }

        public IGeneralSubtree[] Excluded { get { return excluded; } }
    }

    /// <summary>
    /// X509Extension wrapper for X509 name constraints extension
    /// </summary>
    public class NameConstraintsExtension : X509Extension
    {
        public NameConstraintsExtension(System.Security.Cryptography.AsnEncodedData data, Boolean critical)
            : base(data.Oid, data.RawData, critical)
        { }

        /// <summary>
        /// Set only after a successful decode, so a failed decode throws again on the next read
        /// instead of caching an empty result.
        /// </summary>
        bool decoded;
        INameConstraints nameConstraints;

        public INameConstraints NameConstraints
        {
            get
            {
                if (!decoded)
                    DecodeExtension();
                return nameConstraints;
            }
        }

        private void DecodeExtension()
        {
            UInt32 length;
            SafeLocalAllocHandle pvStructInfo;
            // On failure the last Win32 error becomes a CryptographicException and nothing is
            // cached.
            if (!CAPI.DecodeObject(new IntPtr(55), RawData, out pvStructInfo, out length))
                throw new System.Security.Cryptography.CryptographicException(Marshal.GetLastWin32Error());

            var nameConstraintsInfo = (CAPIBase.CERT_NAME_CONSTRAINTS_INFO)
                                       Marshal.PtrToStructure(pvStructInfo.DangerousGetHandle(), typeof(CAPIBase.CERT_NAME_CONSTRAINTS_INFO));

            List<IGeneralSubtree> permittedSubtrees = new List<IGeneralSubtree>();

            for (int i = 0; i < nameConstraintsInfo.cPermittedSubtree; i++)
            {
                // Entries sit back to back, so entry i is at the array start plus i times the
                // marshaled struct size; with a 32-byte struct, entry 2 starts 64 bytes in. The
                // sum is done in long so a 64-bit address is not truncated.
                IntPtr entryPtr = new IntPtr((long)nameConstraintsInfo.rgPermittedSubtree + i * Marshal.SizeOf(typeof(CAPIBase.CERT_GENERAL_SUBTREE)));
                var subtree = (CAPIBase.CERT_GENERAL_SUBTREE)Marshal.PtrToStructure(entryPtr, typeof(CAPIBase.CERT_GENERAL_SUBTREE));
                IAlternativeName baseName = X509Utils.DecodeAlternativeNameEntry(ref subtree.Base);
                // fMaximum flags whether dwMaximum is present; when it is zero the maximum becomes
                // null instead of dwMaximum's value.
                UInt32? maximum = subtree.fMaximum != 0 ? (UInt32?)subtree.dwMaximum : (UInt32?)null;

                permittedSubtrees.Add(new GeneralSubtree(baseName, subtree.dwMinimum, maximum));
            }

            List<IGeneralSubtree> excludedSubtrees = new List<IGeneralSubtree>();

            // Same walk as the permitted list, over the excluded array.
            for (int i = 0; i < nameConstraintsInfo.cExcludedSubtree; i++)
            {
                IntPtr entryPtr = new IntPtr((long)nameConstraintsInfo.rgExcludedSubtree + i * Marshal.SizeOf(typeof(CAPIBase.CERT_GENERAL_SUBTREE)));
                var subtree = (CAPIBase.CERT_GENERAL_SUBTREE)Marshal.PtrToStructure(entryPtr, typeof(CAPIBase.CERT_GENERAL_SUBTREE));
                IAlternativeName baseName = X509Utils.DecodeAlternativeNameEntry(ref subtree.Base);
                UInt32? maximum = subtree.fMaximum != 0 ? (UInt32?)subtree.dwMaximum : (UInt32?)null;

                excludedSubtrees.Add(new GeneralSubtree(baseName, subtree.dwMinimum, maximum));
            }

            nameConstraints = new NameConstraints(permittedSubtrees.ToArray(), excludedSubtrees.ToArray());
            decoded = true;
            // Freed last because both loops read through pointers held in the decoded structure.
            pvStructInfo.Dispose();
        }
    }

    /// <summary>
    /// Class for getting key status
    /// </summary>
    public class KeyStatus
    {
        /// <summary>
        /// Indicates key protected from usage if access rule exists for it
        /// </summary>
        public Boolean Protected;

        /// <summary>
        /// Indicates or assigns key usage control.
        /// </summary>
        public Boolean Exportable;
    }

    /// <summary>
    /// Implementation of IAlternativeName
    /// </summary>
    internal class AltName : IAlternativeName
    {
        private readonly AltNameType nameType;
        private readonly String name;

        public AltName(AltNameType nameType, string name)
        {
            this.nameType = nameType;
            this.name = name;
        }

        public AltNameType NameType { get { return nameType; } }

        public String Name { get { return name; } }

        public override string ToString()
        {
            // Formats as type=name using the enum's ToString, so a type that prints as X with name
            // a gives X=a.
            return String.Format("{0}={1}", nameType, name);
        }
    }
}
