/*
 * Registers the snap-in with PowerShell. RunInstaller lets installer tools find the class, and the
 * overrides return fixed name and description text. Formats and Types each look for a matching
 * .ps1xml file in the folder of the loaded assembly, and return an empty list when that file is
 * absent.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    using System;
    using System.IO;
    using System.Management.Automation;
    using System.ComponentModel;
    using System.Reflection;

    [RunInstaller(true)]
    public class ArsPowerShellSnapIn : PSSnapIn
    {
        public override string Name
        {
            get
            {
                return "SybeTix.ADManagement";
            }
        }

        public override string Vendor
        {
            get
            {
                return "Quest Software, Inc.";
            }
        }

        public override string VendorResource
        {
            get
            {
                return (Name + "," + Vendor);
            }
        }

        public override string Description
        {
            get
            {
                return "This Windows PowerShell snap-in contains cmdlets to manage Active Directory and Quest One ActiveRoles.";
            }
        }

        public override string DescriptionResource
        {
            get
            {
                // Joins Name and the whole Description sentence with a comma, as VendorResource
                // does with Vendor.
                return (Name + "," + Description);
            }
        }

        public override string[] Formats
        {
            get
            {
                return GetFileNames("Format");
            }
        }


        public override string[] Types
        {
            get
            {
                return GetFileNames("Types");
            }
        }

        /// <summary>
        /// Looks for Name.suffix.ps1xml beside the assembly, for example
        /// SybeTix.ADManagement.Format.ps1xml.
        /// </summary>
        private string[] GetFileNames(string suffix)
        {
            // Location is the assembly that holds this class, so the lookup follows wherever the
            // DLL was loaded from.
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            path = System.IO.Path.GetDirectoryName(path);
            path = System.IO.Path.Combine(path, Name + String.Format(".{0}.ps1xml", suffix));
            // A missing file gives an empty array rather than a path, so nothing is listed for
            // that kind.
            if (!System.IO.File.Exists(path))
            {
                return new string[0];
            }
            return new String[] { path };
        }
    }
}
