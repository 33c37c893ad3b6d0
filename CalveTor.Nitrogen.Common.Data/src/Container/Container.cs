/*
 * Wraps the MvvmLight SimpleIoc default container behind IContainer and exposes one shared wrapper
 * through Current. Every method forwards to SimpleIoc.Default, except the parameterless Service,
 * which goes through CommonServiceLocator's ServiceLocator.Current. Registrations made through any
 * Container instance therefore land in the same process-wide registry. Keyed lookups fall back to
 * the default instance when the key is null or empty.
 */
namespace CalveTor.Nitrogen.Common.Data.Container
{
    using System;

    using CommonServiceLocator;

    using GalaSoft.MvvmLight.Ioc;

    public class Container : IContainer
    {
        private static IContainer _singleInstance;
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Double-checked locking: once set, reads skip the lock, and the second null check inside
        /// the lock keeps two racing first callers from building two wrappers.
        /// </summary>
        public static IContainer Current
        {
            get
            {
                if (_singleInstance != null)
                    return _singleInstance;

                lock (_syncRoot)
                {
                    if (_singleInstance == null)
                        _singleInstance = new Container();
                }

                return _singleInstance;
            }
        }

        public static void Create()
        {
        }

        public T Resolve<T>() where T : class
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// A null or empty key resolves the default, unkeyed instance instead of a keyed one.
        /// </summary>
        public T Resolve<T>(string instanceKey)
            where T : class
        {
            if (string.IsNullOrEmpty(instanceKey))
                return SimpleIoc.Default.GetInstance<T>();

            return SimpleIoc.Default.GetInstance<T>(instanceKey);
        }

        /// <summary>
        /// A fresh GUID key makes SimpleIoc build a new instance on every call, and none of them is
        /// cached under its key.
        /// </summary>
        public T ResolveNew<T>() where T : class
        {
            return SimpleIoc.Default.GetInstanceWithoutCaching<T>(Guid.NewGuid().ToString("D"));
        }

        /// <summary>
        /// Depends on whatever locator provider ServiceLocator.Current has been given, rather than
        /// calling SimpleIoc directly like the keyed overload.
        /// </summary>
        public T Service<T>() where T : class
        {
            return ServiceLocator.Current.GetInstance<T>();
        }

        /// <summary>
        /// Behaves the same as Resolve with a key.
        /// </summary>
        public T Service<T>(string instanceKey) where T : class
        {
            if (string.IsNullOrEmpty(instanceKey))
                return SimpleIoc.Default.GetInstance<T>();

            return SimpleIoc.Default.GetInstance<T>(instanceKey);
        }

        public bool IsRegistered<T>() where T : class
        {
            return SimpleIoc.Default.IsRegistered<T>();
        }

        public void Register<T>()
            where T : class
        {
            SimpleIoc.Default.Register<T>();
        }

        public void Register<TInterface, TClass>() where TInterface : class
                                                   where TClass : class, TInterface
        {
            SimpleIoc.Default.Register<TInterface, TClass>();
        }

        /// <summary>
        /// Registers only when T has no registration yet, so repeated calls leave the first
        /// registration in place.
        /// </summary>
        public void RegisterOnce<T>()
            where T : class
        {
            if (!SimpleIoc.Default.IsRegistered<T>())
                SimpleIoc.Default.Register<T>();
        }

        /// <summary>
        /// Only TInterface is checked, so if it is already mapped to another class, that mapping
        /// stays and TClass is ignored.
        /// </summary>
        public void RegisterOnce<TInterface, TClass>()
            where TInterface : class
            where TClass : class, TInterface
        {
            if (!SimpleIoc.Default.IsRegistered<TInterface>())
                SimpleIoc.Default.Register<TInterface, TClass>();
        }

        /// <summary>
        /// Setting createInstanceImmediately to true has SimpleIoc build the instance during
        /// registration instead of on first resolve.
        /// </summary>
        public void Register<T>(bool createInstanceImmediately)
            where T : class
        {
            SimpleIoc.Default.Register<T>(createInstanceImmediately);
        }

        public void Register<TInterface, TClass>(bool createInstanceImmediately) where TInterface : class
                                                                                  where TClass : class, TInterface
        {
            SimpleIoc.Default.Register<TInterface, TClass>(createInstanceImmediately);
        }

        public bool ContainsCreated<T>()
        {
            return SimpleIoc.Default.ContainsCreated<T>();
        }

        public void Register<T>(Func<T> factory)
            where T : class
        {
            SimpleIoc.Default.Register(factory);
        }

        public void Register<T>(Func<T> factory, bool createInstanceImmediately)
            where T : class
        {
            SimpleIoc.Default.Register(factory, createInstanceImmediately);
        }
    }
}
