/*
 * Shows each input certificate of the record through the interop certificate display and then
 * writes it to the pipeline. Nothing is modified, and the state passes through untouched.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using Parameters;
    using Powershell;

    internal class EditCertificateCommand : StatelessCommand
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public EditCertificateCommand(ICertificateInteropService interop,
            ICertificateConfigurationService configService, IHostServices host)
        {
            this.interop = interop;
            this.configService = configService;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            var certList = configService.GetInputCertificates(ctx);

            // Display and output alternate per certificate, so the next certificate is shown only
            // after the previous one has been displayed and written.
            foreach (var cert in certList)
            {
                interop.DisplayCertificate(cert.CertificateData);
                host.WriteObject(new X509CertificateUI(cert));
            }

            return state;
        }
    }
}
