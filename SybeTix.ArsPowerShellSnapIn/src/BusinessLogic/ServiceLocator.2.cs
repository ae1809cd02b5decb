/*
 * Exposes a Unity container through the locator interface: Resolve returns an instance of a
 * registered type, and each BuildUp overload injects dependencies into an object that already
 * exists and returns the result.
 */
using System;
using Microsoft.Practices.Unity;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ServiceLocator : IServiceLocator
    {
        private readonly IUnityContainer container;

        public ServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public T BuildUp<T>(T obj)
        {
            return container.BuildUp(obj);
        }

        public object BuildUp(Type type, object obj)
        {
            return container.BuildUp(type, obj);
        }
    }
}
