// Stand-in for Ninject, which NuGet does not serve here: only the members the program calls
// (a kernel, Bind<T>().To<U>(), and resolving a type through its constructor).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel
    {
        IBindingToSyntax<T> Bind<T>();
        T Get<T>();
        object TryGet(Type service);
    }

    public interface IBindingToSyntax<T>
    {
        void To<TImplementation>() where TImplementation : T;
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Type> bindings = new Dictionary<Type, Type>();

        public IBindingToSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(this);
        }

        public T Get<T>()
        {
            object instance = TryGet(typeof(T));
            if (instance == null)
                throw new InvalidOperationException("No binding for " + typeof(T).FullName);
            return (T)instance;
        }

        /// <summary>
        /// A bound interface resolves to its implementation, a concrete class to itself; the
        /// constructor with the most parameters gets each parameter resolved the same way.
        /// Returns null for what cannot be resolved.
        /// </summary>
        public object TryGet(Type service)
        {
            Type implementation;
            if (!bindings.TryGetValue(service, out implementation))
            {
                if (service.IsInterface || service.IsAbstract || service.IsValueType || service == typeof(string))
                    return null;
                implementation = service;
            }
            var constructor = implementation.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return null;
            var arguments = new List<object>();
            foreach (var parameter in constructor.GetParameters())
            {
                object argument = TryGet(parameter.ParameterType);
                if (argument == null)
                    return null;
                arguments.Add(argument);
            }
            return constructor.Invoke(arguments.ToArray());
        }

        private class BindingSyntax<T> : IBindingToSyntax<T>
        {
            private readonly StandardKernel kernel;

            public BindingSyntax(StandardKernel kernel)
            {
                this.kernel = kernel;
            }

            public void To<TImplementation>() where TImplementation : T
            {
                kernel.bindings[typeof(T)] = typeof(TImplementation);
            }
        }
    }
}
