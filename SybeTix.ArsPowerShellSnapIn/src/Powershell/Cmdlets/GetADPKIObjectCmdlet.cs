/*
 * Looks up PKI objects in the configuration partition of an Active Directory forest, one lookup
 * per requested container type. For each type, a helper builds a search root distinguished name,
 * an object class and, for NTAuthCA, a name filter. These values are handed to the command
 * resolved as "Object.Get". The forest's configuration DN is read once per pipeline record, before
 * the loop.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using System;
using System.Management.Automation;
namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
        [Cmdlet(VerbsCommon.Get, "QADPKIObject")]
        public class GetADPKIObjectCmdlet : ConnectionAwareCmdlet
        {
            /// <summary>
            /// Maps a container type to its search parameters by prefixing the configuration DN.
            /// For RootCA with "CN=Configuration,DC=example,DC=com", the root becomes
            /// "CN=Certification Authorities,CN=Public Key
            /// Services,CN=Services,CN=Configuration,DC=example,DC=com" and the type is
            /// certificationAuthority. Any value not handled in the switch throws
            /// ArgumentException.
            /// </summary>
            private static IParameterCollection GetPKIObjectParameters(PKIContainerType containerType, string configurationDN)
            {
                string container;
                string type;
                var result = new ParameterCollection();
                switch (containerType)
                {
                    case PKIContainerType.NTAuthCA:
                        container = "CN=Public Key Services,CN=Services," + configurationDN;
                        type = "certificationAuthority";
                        // NTAuthCA searches the Public Key Services container itself and narrows
                        // the results to objects with this name.
                        result.Set(BusinessLogic.ParameterId.Name, "NTAuthCertificates");
                            break;
                    case PKIContainerType.RootCA:
                        container = "CN=Certification Authorities,CN=Public Key Services,CN=Services," + configurationDN;
                        type = "certificationAuthority";
                        break;
                    case PKIContainerType.SubCA:
                        container = "CN=AIA,CN=Public Key Services,CN=Services," + configurationDN;
                        type = "certificationAuthority";
                        break;
                    case PKIContainerType.CDP:
                        container = "CN=CDP,CN=Public Key Services,CN=Services," + configurationDN;
                        type = "cRLDistributionPoint";
                        break;
                    default:
                        throw new ArgumentException("Invalid ContainerType");
                }
                result.Set(BusinessLogic.ParameterId.SearchRoot, IdentityParameter.FromDN(container));
                result.Set(BusinessLogic.ParameterId.Type, type);
                return result;
            }
            [ValidateNotNullOrEmpty]
            [Parameter(Mandatory = true, ValueFromPipeline = true, Position = 0)]
            public PKIContainerType[] Container { get; set; }

            [ValidateNotNullOrEmpty]
            [Parameter(ValueFromPipelineByPropertyName = true)]
            public string Forest { get; set; }
           
            protected override void ProcessRecord()
            {
                var container = GetContainer();
                var dirinfo = container.Resolve<BusinessLogic.IDirectoryInfo>();
                var command = container.Resolve<BusinessLogic.ICommand>("Object.Get");
                var parameters = new ParameterCollection();
                // Forest is optional, so this call can receive null.
                var configurationDN = dirinfo.GetForestConfigurationDN(Forest);
                foreach (var value in Container)
                {
                    var param = GetPKIObjectParameters(value, configurationDN);
                    // The same command instance runs a full begin, process and end cycle for each
                    // container type: the built parameters go to BeginProcessing, while
                    // ProcessRecord always gets the same empty collection created above.
                    command.BeginProcessing(param);
                    command.ProcessRecord(parameters);
                    command.EndProcessing();
                }
            }
        }
}
