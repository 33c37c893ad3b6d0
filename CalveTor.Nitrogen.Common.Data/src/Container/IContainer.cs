/*
 * Declares the dependency container contract that Container implements: resolving shared, keyed or
 * fresh instances, checking registrations and created instances, and registering types,
 * interface-to-class mappings or factories, optionally creating the instance at once.
 */
using System;

namespace CalveTor.Nitrogen.Common.Data.Container
{
    public interface IContainer
    {
        T Resolve<T>() where T : class;

        T Resolve<T>(string instanceKey) where T : class;

        T ResolveNew<T>() where T : class;

        bool IsRegistered<T>() where T : class;

        void Register<T>() where T : class;

        void Register<TInterface, TClass>() where TInterface : class
                                            where TClass : class, TInterface;

        /// <summary>
        /// The Once variants skip registration when the type, or for the pair the interface, is
        /// already registered.
        /// </summary>
        void RegisterOnce<T>() where T : class;

        void RegisterOnce<TInterface, TClass>() where TInterface : class
                                                       where TClass : class, TInterface;

        void Register<T>(bool createInstanceImmediately) where T : class;

        void Register<TInterface, TClass>(bool createInstanceImmediately) where TInterface : class
                                                                           where TClass : class, TInterface;

        bool ContainsCreated<T>();


        void Register<T>(Func<T> factory) where T : class;

        void Register<T>(Func<T> factory, bool createInstanceImmediately) where T : class;
    }
}
