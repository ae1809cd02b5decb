/*
 * Resolve returns a service of type T, and BuildUp fills dependencies into an object that already
 * exists.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IServiceLocator
    {
        T Resolve<T>();
        T BuildUp<T>(T obj);
        object BuildUp(System.Type type, object obj);
    }
}
