/*
 * Registers a PowerShell snap-in with the installer through RunInstaller and PSSnapIn, and defines
 * a deprovisioning status enum and a class of constant noun strings for cmdlet names. The snap-in
 * finds its format and type files at run time, next to the executing assembly, by building file
 * names from its Name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Management.Automation;
using System.Reflection;

/// <summary>
/// Indicates the deprovisioning status of an object.
/// </summary>
public enum ArsDeprovisonStatus : int
{
    /// <summary>
    /// Indicates that the object is not deprovisioned.
    /// </summary>
    NotDeprovisioned = 0,

    /// <summary>
    /// Indicates that the object was deprovisioned.
    /// </summary>
    DeprovisionSucceeded = 1,

    /// <summary>
    /// Indicates that deprovisioning of the object failed.
    /// </summary>
    DeprovisionFailed = 2
}

namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// This class holds the names to use for subnouns for cmdlets.
    /// </summary>
    public class CommonNouns
    {
        public const string AttributeValue = "AttributeValue";
        public const string Computer = "Computer";
        public const string Group = "Group";
        public const string GroupMember = "GroupMember";
        public const string MemberOf = "MemberOf";
        public const string ObjectAttributes = "ObjectAttributes";
        /// <summary>
        /// The string value, not the field name, is what cmdlet names use, so this noun is
        /// "Object"; the same holds for ATLink and OperationHistory below.
        /// </summary>
        public const string AdObject = "Object";
        public const string AdDeletedObject = "DeletedObject";
        public const string Service = "Service";
        public const string User = "User";
        public const string RootDSE = "RootDSE";
        public const string PasswordSettingsObject = "PasswordSettingsObject";
        public const string PsoAppliesTo = "PasswordSettingsObjectAppliesTo";
        public const string PSSnapinSettings = "PSSnapinSettings";
        public const string Permission = "Permission";
        public const string ObjectSecurity = "ObjectSecurity";
        public const string AccessTemplate = "AccessTemplate";
        public const string ATLink = "AccessTemplateLink";
        public const string OperationHistory = "Operation";
        public const string ApprovalTask = "ApprovalTask";
    }



    /// <summary>
    /// This class defines the snapin to register with PowerShell.
    /// </summary>
    [RunInstaller(true)]
    public class ArsPowerShellSnapIn : PSSnapIn
    {
        public override string Name
        {
            get { return "SybeTix.ADManagement"; }
        }
        public override string Vendor
        {
            get { return "Quest Software, Inc."; }
        }

        public override string VendorResource
        {
            // Joins Name and Vendor with a comma, the "base name,resource id" form PowerShell
            // reads from the resource properties.
            get { return this.Name + "," + this.Vendor; }
        }

        public override string Description
        {
            get { return "This Windows PowerShell snap-in contains cmdlets to manage Active Directory and Quest ActiveRoles Server."; }
        }

        public override string DescriptionResource
        {
            get { return this.Name + "," + this.Description; }
        }

        public override string[] Formats
        {
            // Shares GetFileNames with Types, so each property yields zero or one file.
            get { return this.GetFileNames("Format"); }
        }

        public override string[] Types
        {
            get { return this.GetFileNames("Types"); }
        }
        /// <summary>
        /// Builds the path as the executing assembly's folder plus Name, "." and the suffix, then
        /// ".ps1xml"; for example, the suffix "Format" gives Name + ".Format.ps1xml" beside the
        /// DLL.
        /// </summary>
        private string[] GetFileNames(string suffix)
        {
            string fileName = Assembly.GetExecutingAssembly().Location;
            fileName = Path.GetDirectoryName(fileName);
            fileName = Path.Combine(fileName, this.Name + String.Format(".{0}.ps1xml", suffix));

            // A missing file gives an empty array rather than null or a bad path, so the snap-in
            // still registers without that file.
            return File.Exists(fileName) ? new string[] { fileName } : new string[0];
        }
    }
}
