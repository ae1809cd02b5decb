/*
 * Copies a directory class definition into a plain object built by Create from an IADsClass: its
 * name, its mandatory, optional and naming attribute lists, and its cn. Create picks the subclass
 * by server type, and the two subclasses differ only in where cn was read. The getters return the
 * stored array instances, not copies.
 */
using System.DirectoryServices;
using Interop.ActiveDs;
using Interop.ArsAdsi;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public abstract class AdsiClassSchema : IClassSchema
	{
		private readonly string name;
		private readonly string[] mandatoryAttributes;
		private readonly string[] optionalAttributes;
		private readonly string[] namingAttributes;

		protected AdsiClassSchema(string name, string[] mandatoryAttributes, string[] optionalAttributes, string[] namingAttributes)
		{
			this.name = name;
			this.namingAttributes = namingAttributes;
			this.optionalAttributes = optionalAttributes;
			this.mandatoryAttributes = mandatoryAttributes;

		}

		public static AdsiClassSchema Create(IDirectory directory, IADsClass iadsClass)
		{
			string name = iadsClass.Name;
		    string[] mandatoryAttributes = QConvert.ToStringArray(iadsClass.MandatoryProperties),
		        optionalAttributes = QConvert.ToStringArray(iadsClass.OptionalProperties),
		        namingAttributes = QConvert.ToStringArray(iadsClass.NamingProperties);

		    // For the server type that AdsiArsDirectory reports, cn comes from the IEDMClass
		    // interface, and the cast throws if that interface is absent. Every other type reads
		    // the "cn" attribute through IADs.Get.
		    if (ServerType.ActiveRoles == directory.ServerType)
			{
				var edmClass = (IEDMClass) iadsClass;
				string cn = edmClass.SchemaObjectCN;

				return new ArsClassSchema(name, mandatoryAttributes, optionalAttributes, namingAttributes, cn);
			}
			else
			{
				string cn = (string)iadsClass.Get("cn");

				return new LdapClassSchema(name, mandatoryAttributes, optionalAttributes, namingAttributes, cn);
			}
		}

		public abstract string CN { get; }

		/// <summary>
		/// The values are copied at Create and the schema object is released there, so nothing is left to release.
		/// </summary>
		public void Dispose()
		{
		}

		#region IClassSchema Members

		public string Name
		{
			get { return name; }
		}

		public string[] MandatoryAttributes
		{
			get { return mandatoryAttributes; }
		}

		public string[] OptionalAttributes
		{
			get { return optionalAttributes; }
		}

		public string[] NamingAttributes
		{
			get { return namingAttributes; }
		}

		#endregion
	}

	/// <summary>
	/// Holds the cn read from IEDMClass.SchemaObjectCN.
	/// </summary>
	class ArsClassSchema : AdsiClassSchema
	{
		private readonly string cn;

		internal ArsClassSchema(string name, string[] mandatoryAttributes, string[] optionalAttributes, string[] namingAttributes, string cn)
			: base(name, mandatoryAttributes, optionalAttributes, namingAttributes)
		{
			this.cn = cn;
		}

		public override string CN
		{
			get { return cn; }
		}
	}

	/// <summary>
	/// Holds the cn read from the class object's "cn" attribute.
	/// </summary>
	class LdapClassSchema : AdsiClassSchema
	{
		private readonly string cn;

		internal LdapClassSchema(string name, string[] mandatoryAttributes, string[] optionalAttributes, string[] namingAttributes, string cn)
			: base(name, mandatoryAttributes, optionalAttributes, namingAttributes)
		{
			this.cn = cn;
		}

		public override string CN
		{
			get { return cn; }
		}
	}
}
