// Stand-in for Windows PowerShell's PSSnapIn, the base of a snap-in's installer class, which PowerShell 7 lacks (it imports modules instead).
namespace System.Management.Automation
{
    /// <summary>Describes a snap-in: its name, vendor, description and the format and type files it brings.</summary>
    public abstract class PSSnapIn
    {
        protected PSSnapIn()
        {
        }

        public abstract string Name { get; }

        public abstract string Vendor { get; }

        public virtual string VendorResource
        {
            get { return null; }
        }

        public abstract string Description { get; }

        public virtual string DescriptionResource
        {
            get { return null; }
        }

        public virtual string[] Formats
        {
            get { return null; }
        }

        public virtual string[] Types
        {
            get { return null; }
        }
    }
}
