/*
 * Picks the attribute scope query implementation by server type. ServerType.ActiveRoles gets
 * ArsAttributeScopeQuery, and every other type gets AdAttributeScopeQuery built on the given
 * attribute reader.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ
{
    using DirectoryAccess;

    public class ASQFactory
    {
        public static IAttributeScopeQuery Create(IDirectory directory, IMultiValueAttributeReader attributeReader)
        {
            var serverType = directory.ServerType;
            
            if (serverType != ServerType.ActiveRoles)
            {
                return new AdAttributeScopeQuery(attributeReader);
            }

            return new ArsAttributeScopeQuery();
        }
    }    
}
