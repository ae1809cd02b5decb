/*
 * Declares four factory contracts whose Create methods return a SearchResult, policy information,
 * a control or compliance information; only IArsControlCreate takes an argument, a name.
 */
using System.Xml.Serialization;

namespace SybeTixServer {
    public interface ISearchResultCreate {
        SearchResult Create();
    }

    public interface IArsEffectivePolicyInformationCreate {
        ArsEffectivePolicyInformation Create();
    }

    public interface IArsControlCreate {
        ArsControl Create(string name);
    }

    public interface IArsPolicyComplianceInformationCreate {
        ArsPolicyComplianceInformation Create();
    }
}
