// Stand-in for the engine's component model and component manager: shared instances, factories
// under ids and named system instances, as the engine registers them. Host stand-in only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace _3S.CoDeSys.Core.ComponentModel
{
    public interface IDependencyInjectable
    {
        void InjectionComplete();
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class InjectSingleInstanceAttribute : Attribute
    {
        public bool Shared { get; set; }
        public bool Optional { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class InjectSpecificInstanceAttribute : Attribute
    {
        public InjectSpecificInstanceAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
        public bool Optional { get; set; }
    }

    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }

    public interface ISingleInstanceProvider<T>
    {
        T Create();
    }

    public class ComponentModel
    {
        private readonly List<object> sharedInstances = new List<object>();
        private readonly Dictionary<string, Func<object>> factories = new Dictionary<string, Func<object>>(StringComparer.OrdinalIgnoreCase);

        public static ComponentModel Singleton { get; } = new ComponentModel();

        public void RegisterShared(object instance)
        {
            sharedInstances.Add(instance);
        }

        /// <summary>
        /// Each Create of a provider for this id calls the factory anew.
        /// </summary>
        public void RegisterFactory(string id, Func<object> factory)
        {
            factories[id] = factory;
        }

        /// <summary>
        /// Fills each attributed provider property of the target, then calls InjectionComplete.
        /// An optional instance that nothing registered gets a provider that gives null.
        /// </summary>
        public void InjectDependencies(object target, Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var single = property.GetCustomAttribute<InjectSingleInstanceAttribute>();
                var specific = property.GetCustomAttribute<InjectSpecificInstanceAttribute>();
                if (single == null && specific == null)
                    continue;

                Type instanceType = property.PropertyType.GetGenericArguments()[0];
                object provider;
                if (single != null)
                {
                    object instance = sharedInstances.FirstOrDefault(instanceType.IsInstanceOfType);
                    if (instance == null && !single.Optional)
                        throw new InvalidOperationException("No shared instance of " + instanceType + " is registered.");
                    provider = Activator.CreateInstance(typeof(SharedProvider<>).MakeGenericType(instanceType), instance);
                }
                else
                {
                    if (!factories.ContainsKey(specific.Id) && !specific.Optional)
                        throw new InvalidOperationException("No instance " + specific.Id + " is registered.");
                    provider = Activator.CreateInstance(typeof(FactoryProvider<>).MakeGenericType(instanceType), this, specific.Id);
                }
                property.SetValue(target, provider);
            }
            ((IDependencyInjectable)target).InjectionComplete();
        }

        private class SharedProvider<T> : ISharedSingleInstanceProvider<T>
        {
            public SharedProvider(object instance)
            {
                Value = (T)instance;
            }

            public T Value { get; private set; }
        }

        private class FactoryProvider<T> : ISingleInstanceProvider<T>
        {
            private readonly ComponentModel model;
            private readonly string id;

            public FactoryProvider(ComponentModel model, string id)
            {
                this.model = model;
                this.id = id;
            }

            public T Create()
            {
                Func<object> factory;
                return model.factories.TryGetValue(id, out factory) ? (T)factory() : default(T);
            }
        }
    }
}

namespace _3S.CoDeSys.Core.Components
{
    public class ComponentManager
    {
        public static ComponentManager Singleton { get; } = new ComponentManager();

        public InstanceFactory InstanceFactory { get; } = new InstanceFactory();
    }

    public class InstanceFactory
    {
        private readonly Dictionary<string, object> systemInstances = new Dictionary<string, object>();

        public void RegisterSystemInstance(string name, object instance)
        {
            systemInstances[name] = instance;
        }

        public bool IsSystemInstanceAvailable(string name)
        {
            return systemInstances.ContainsKey(name);
        }

        public object GetSystemInstance(string name)
        {
            object instance;
            systemInstances.TryGetValue(name, out instance);
            return instance;
        }
    }
}
