/*
 * Process-wide service locator over a MEF CompositionContainer. Initiate must run before any use
 * of Instance, which throws until then. Later Initiate calls are ignored, even when they pass a
 * different container. Typed lookups go straight to the container, and keyed lookups are not
 * supported.
 */
namespace Evleria.Quavolio.SearchPlugin.Services.Mef
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.Reflection;
    using CommonServiceLocator;

    public class MefServiceLocator : IServiceLocator
    {
        private readonly CompositionContainer container;

        private readonly MethodInfo getAllInstances;

        private readonly MethodInfo getInstance;

        private static volatile object singletonLock = new object();

        private static MefServiceLocator instance = null;

        public static MefServiceLocator Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new InvalidOperationException("MEFServiceLocator not initialized");
                }
                return instance;
            }
        }

        public static void Initiate(CompositionContainer container)
        {
            // Double-checked: this unlocked test returns quickly once the instance is set, and the
            // repeat inside the lock stops two racing threads from both building one.
            if (instance != null)
            {
                // Double init is a noop, we assume that the container
                // is always the same, we don't want to dispose it
                return;
            }

            // Ensure the Singleton is created once
            lock (singletonLock)
            {
                if (instance != null)
                {
                    return;
                }
                
                // It's important to make the singleton immediately available,
                // because it will be needed by the Client during construction.
                instance = new MefServiceLocator(container);
            }
        }
        
        private MefServiceLocator(CompositionContainer container)
        {
            this.container = container;
            this.getAllInstances = this.GetType().GetMethod("GetAllInstances", Type.EmptyTypes);
            this.getInstance = this.GetType().GetMethod("GetInstance", Type.EmptyTypes);
            instance = this;
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return (IEnumerable<object>)this.getAllInstances.MakeGenericMethod(serviceType).Invoke(this, null);
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            // Returns an empty sequence when nothing exports TService.
            return this.container.GetExportedValues<TService>();
        }
        public object GetInstance(Type serviceType)
        {
            return this.getInstance.MakeGenericMethod(serviceType).Invoke(this, null);
        }

        public object GetInstance(Type serviceType, string key)
        {
            // Keyed lookups always throw, so callers must use the overloads without a key.
            throw new NotSupportedException();
        }

        public TService GetInstance<TService>()
        {
            // Resolves exactly one export; MEF throws when there are none or several.
            return this.container.GetExport<TService>().Value;
        }

        public TService GetInstance<TService>(string key)
        {
            throw new NotSupportedException();
        }

        public object GetService(Type serviceType)
        {
            return GetInstance(serviceType);
        }
    }
}
