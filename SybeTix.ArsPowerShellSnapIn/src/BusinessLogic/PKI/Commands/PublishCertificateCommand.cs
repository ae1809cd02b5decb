/*
 * Publishes or unpublishes certificates in the configured containers, depending on the config's
 * Publish flag. Each input certificate is confirmed through ShouldProcess with a message naming
 * the containers and the certificate. Only confirmed certificate authority certificates reach the
 * publisher. Every confirmed certificate is still echoed to the pipeline, with a warning for each
 * one that is not a CA.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using Parameters;
    using Powershell;

    internal class PublishCertificateCommand : StatelessCommand
    {
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;
        private readonly PKI.Publish.ICertificatePublisher publisher;

        public PublishCertificateCommand(ICertificateConfigurationService configService, IHostServices host, PKI.Publish.ICertificatePublisher publisher)
        {
            this.configService = configService;
            this.publisher = publisher;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state)
        {
            var ctx = parameters.Merge(record);
            var config = configService.GetPublishConfig(ctx);
            IEnumerable<ICertificate> certificates = configService.GetInputCertificates(ctx);

            // Joins the containers with commas; for example, containers A and B give "A,B", and no
            // containers give an empty string.
            string containersString = config.Containers.Aggregate("",
                (s, cont) => string.IsNullOrEmpty(s) ? cont.ToString() : s + "," + cont.ToString());

            string warningTemplate = config.Publish ? 
                                        StringTable.ShouldProcessWarningPublishCertificate : 
                                        StringTable.ShouldProcessWarningUnpublishCertificate;

            var preProcessed = certificates
                .Select(c => new { c, msg = string.Format(warningTemplate, containersString, c.ToShortString()) })
                .Where((a) =>  host.ShouldProcess(a.msg))
                .Select(a => a.c);

            // All prompts run here, once per certificate, before anything is published.
            var preProcessedList = preProcessed.ToList();

            // This is lazy over the confirmed list, so the publisher receives only CA certificates
            // and enumerating it prompts nothing. With three confirmed certificates of which one
            // is not a CA, two are published and three are written out, one with a warning.
            var filteredList = preProcessedList.Where(
                (ICertificate c) => c.CertificateAuthority);

            if (config.Publish)
            {
                publisher.Publish(filteredList, config);
            }
            else
            {
                publisher.Unpublish(filteredList, config);
            }

            foreach (var cert in preProcessedList)
            {
                host.WriteObject(new X509CertificateUI(cert));
                if (!cert.CertificateAuthority)
                {
                    host.WriteWarning(StringTable.WarningNotCACertificate);
                }
            }

            return state;
        }
    }
}
