/*
 * Builds the IPublishLocation for one CAContainerType and publish configuration.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    public interface IPublishLocationFactory
    {
        IPublishLocation GetLocation(
            CAContainerType caContainerType,
            IPublishConfig config);
    }
}
