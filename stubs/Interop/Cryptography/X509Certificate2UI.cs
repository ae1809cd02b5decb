// Stand-in for System.Security.Cryptography.X509Certificates.X509Certificate2UI (the Windows certificate dialog): writes the certificate's fields to the console.
using System;

namespace System.Security.Cryptography.X509Certificates
{
    public static class X509Certificate2UI
    {
        public static void DisplayCertificate(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            Console.Out.WriteLine(certificate.ToString(true));
        }
    }
}
