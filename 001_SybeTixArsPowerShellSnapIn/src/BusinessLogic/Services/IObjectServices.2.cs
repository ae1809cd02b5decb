namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IObjectServices
    {
        string GetObjectDomainDN(IObjectCache cache);
    }
}
