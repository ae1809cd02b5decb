/*
 * Wraps an ADSI schema property to report its syntax name, releasing the COM object once through
 * Dispose, which the finalizer also calls if Dispose was never run.
 */
using System;
using System.Runtime.InteropServices;
using Interop.ActiveDs;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess {
	public class AdsiAttributeSchema : IAttributeSchema, IDisposable {
		private readonly IADsProperty _iadsProperty;
		private bool _disposed;

		public AdsiAttributeSchema(IADsProperty iadsProperty) {
			_iadsProperty = iadsProperty;
		}

		~AdsiAttributeSchema() {
			Dispose();
		}

		public void Dispose() {
			if (_disposed)
				return;

			Marshal.FinalReleaseComObject(_iadsProperty);
			_disposed = true;
			GC.SuppressFinalize(this);
		}

		public string Syntax {
			get { return _iadsProperty.Syntax; }
		}
	}
}
