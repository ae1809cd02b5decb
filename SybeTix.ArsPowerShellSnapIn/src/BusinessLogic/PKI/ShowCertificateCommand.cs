/*
 * Writes the string form of each input certificate's native object to the pipeline for one record,
 * without touching any store; with no input certificates nothing is written and the state is
 * returned unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal class ShowCertificateCommand : StatelessCommand
    {
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public ShowCertificateCommand(ICertificateConfigurationService configService, IHostServices host)
        {
            this.configService = configService;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
           
            var certificates = configService.GetInputCertificates(recordParameters);
            foreach (var cert in certificates)
            {
                // Output is text, not a certificate object, so later pipeline stages receive
                // strings.
                host.WriteObject(cert.NativeObject.ToString());
            }


            return state;
        }


    }
}
