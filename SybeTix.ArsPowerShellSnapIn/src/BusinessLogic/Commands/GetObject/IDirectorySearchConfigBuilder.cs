/*
 * Declares building an IDirectorySearchConfig from parameters and deriving new configs from an
 * existing one. The derived configs are a base-search variant for an object DN, an Asq variant for
 * an object DN and attribute, or one with an extra LdapFilter added. Each derivation takes the
 * initial config as its first argument.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using Parameters;

    public interface IDirectorySearchConfigBuilder
    {
        IDirectorySearchConfig CreateConfig(IParameterCollection parameters);

        IDirectorySearchConfig CreateBaseSearchConfig(IDirectorySearchConfig initialConfig, string objectDN);

        IDirectorySearchConfig CreateAsqSearchConfig(IDirectorySearchConfig initialConfig, string objectDN, string attribute);

        IDirectorySearchConfig AddFilter(IDirectorySearchConfig initialConfig, LdapFilter addFilter);
    }
}
