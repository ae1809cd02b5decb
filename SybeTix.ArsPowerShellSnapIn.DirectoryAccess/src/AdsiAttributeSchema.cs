/*
 * Wraps an ADSI schema property object to expose its syntax, and owns that COM reference. Dispose
 * releases it once, guarded by the _disposed flag, and the finalizer runs the same path if Dispose
 * was never called.
 */
using System;
using System.Runtime.InteropServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiAttributeSchema : IAttributeSchema, IDisposable
	{
		private readonly Interop.ActiveDs.IADsProperty _iadsProperty;

		private bool _disposed = false;


		public AdsiAttributeSchema(Interop.ActiveDs.IADsProperty iadsProperty)
		{
			_iadsProperty = iadsProperty;
		}

		~AdsiAttributeSchema()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			Marshal.FinalReleaseComObject(_iadsProperty);
			
			_disposed = true;
			GC.SuppressFinalize(this);
		}


		public string Syntax
		{
			get { return _iadsProperty.Syntax; }
		}
	}
}
