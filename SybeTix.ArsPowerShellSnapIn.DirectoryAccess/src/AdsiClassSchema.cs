/*
 * Wraps an ADSI schema class object and exposes its name and attribute lists, reading the CN
 * differently per server type. Create picks ArsClassSchema for a ServerType.ActiveRoles directory
 * and LdapClassSchema for any other. Both subclasses share the base's single COM reference, which
 * Dispose or the finalizer releases once.
 */
using System;
using System.Runtime.InteropServices;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public abstract class AdsiClassSchema : IClassSchema, IDisposable
	{
		private readonly Interop.ActiveDs.IADsClass _iadsClass;

		private bool _disposed = false;


		protected AdsiClassSchema(Interop.ActiveDs.IADsClass iadsClass)
		{
			_iadsClass = iadsClass;
		}

		protected Interop.ActiveDs.IADsClass AdsClass
		{
			get { return _iadsClass; }
		}

		/// <summary>
		/// Ownership of iadsClass passes to the returned object, whose Dispose releases it.
		/// </summary>
		public static AdsiClassSchema Create(IDirectory directory, Interop.ActiveDs.IADsClass iadsClass)
		{
			if (directory.ServerType == ServerType.ActiveRoles)
			{
				return new ArsClassSchema(iadsClass);
			}

			return new LdapClassSchema(iadsClass);
		}

		~AdsiClassSchema()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			Marshal.FinalReleaseComObject(_iadsClass);

			_disposed = true;
			GC.SuppressFinalize(this);
		}


		public abstract string CN { get; }

		public string Name
		{
			get { return _iadsClass.Name; }
		}

		public string[] MandatoryAttributes
		{
			// QConvert.ToStringArray turns the property-list value that ADSI returns into a string
			// array; each access reads the COM object again.
			get { return QConvert.ToStringArray(_iadsClass.MandatoryProperties); }
		}

		public string[] OptionalAttributes
		{
			get { return QConvert.ToStringArray(_iadsClass.OptionalProperties); }
		}

		public string[] NamingAttributes
		{
			get { return QConvert.ToStringArray(_iadsClass.NamingProperties); }
		}
	}

	internal class ArsClassSchema : AdsiClassSchema
	{
		internal ArsClassSchema(Interop.ActiveDs.IADsClass iadsClass)
			: base(iadsClass)
		{
		}

		public override string CN
		{
			get
			{
				// The CN comes from the EDM class interface, so this cast requires the wrapped
				// object to also implement IEDMClass.
				var edmScheme = (Interop.ArsAdsi.IEDMClass)AdsClass;
				return edmScheme.SchemaObjectCN;
			}
		}
	}

	internal class LdapClassSchema : AdsiClassSchema
	{
		internal LdapClassSchema(Interop.ActiveDs.IADsClass iadsClass)
			: base(iadsClass)
		{
			Interop.ActiveDs.IADs iads = iadsClass;
			// GetInfo loads the schema object's attributes into the ADSI property cache during
			// construction, so the later Get("cn") in CN can be answered from it.
			iads.GetInfo();

		}

		public override string CN
		{
			get
			{
				Interop.ActiveDs.IADs iads = (Interop.ActiveDs.IADs) AdsClass;
				return (string)iads.Get("cn");
			}
		}
	}
}
