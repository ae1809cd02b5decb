/*
 * Publishes or unpublishes certificate revocation lists, chosen by the Publish flag of the
 * configuration built from the merged parameters and record. Each input CRL is confirmed through
 * the host with a message naming the CA containers. Only confirmed CRLs go to the publisher and
 * are then written to the pipeline, and the state comes back unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish;
using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Commands
{
    internal class PublishCRLCommand: StatelessCommand
    {
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;
        private readonly ICRLPublisher publisher;

        public PublishCRLCommand(ICertificateConfigurationService configService, IHostServices host, ICRLPublisher publisher)
        {
            this.configService = configService;
           
            this.publisher = publisher;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection recordParameters = parameters.Merge(record);
            IPublishConfig config = configService.GetPublishConfig(recordParameters);
           
            var crls = configService.GetInputCRL(recordParameters);

            // Comma-joins the CA names for the message, e.g. A and B fold as "" -> "A" -> "A,B";
            // with no names the result is an empty string.
            var containersString = config.CA.Aggregate("", (s, cont) => string.IsNullOrEmpty(s) ? cont : s + "," + cont);
            var template = config.Publish ? StringTable.ShouldProcessWarningPublishCRL : StringTable.ShouldProcessWarningUnpublishCRL;
            var filteredCrls =
                crls.Select(
                    crl =>
                    new
                        {
                            crl,
                            msg = string.Format(template, containersString, crl.ToShortString())
                        })
                    .Where(a => host.ShouldProcess(a.msg))                   
                    .Select(a => a.crl);        
            // Materializing runs each prompt once; otherwise the publisher call and the output
            // loop would each enumerate the lazy query again and ask the user again.
            filteredCrls = filteredCrls.ToList();
            if (config.Publish)
            {
                publisher.Publish(filteredCrls, config);
            }
            else
            {
                publisher.Unpublish(filteredCrls, config);    
            }
              

            // Output lists every confirmed CRL, not a result reported back by the publisher.
            foreach (var crl in filteredCrls)
            {
                host.WriteObject(new CertificateRevocationListUI(crl));
            }


            return state;
        }


    }
}
