/*
 * Static facade over one Autofac ContainerBuilder and the container built from it. Callers
 * register types or instances, each call returning a RegistrationBuilder for chaining options,
 * then call Build; Resolve reads only the built container, so later registrations stay invisible
 * until Build runs again. Clean starts a fresh builder and disposes the old container.
 */
using Autofac;
using Autofac.Builder;
using System;

namespace Common
{
    public static class ServiceContainer
    {
        static ServiceContainer()
        {
            _builder = new ContainerBuilder();
        }

        private static ContainerBuilder _builder;
        private static IContainer _container;

        public static IContainer Container { get { return _container; } }
        public static ContainerBuilder ContainerBuilder { get { return _builder; } }

        public static void Clean()
        {
            // Random is registered here but not in the static constructor, so it resolves only
            // when Clean ran before Build.
            _builder = new ContainerBuilder();
            _builder.RegisterType<Random>();

            // The field still points at the disposed container until Build replaces it.
            if (_container != null)
                _container.Dispose();
        }

        public static RegistrationBuilder<T> RegisterInstance<T>(T instance) where T : class
        {
            return new RegistrationBuilder<T>(_builder.RegisterInstance<T>(instance));
        }

        public static RegistrationBuilder<T> RegisterInstance<T>(T instance, string key) where T : class
        {
            return new RegistrationBuilder<T>(_builder.RegisterInstance<T>(instance).Keyed<T>(key));
        }

        public static void Build()
        {
            _container = _builder.Build();
        }

        public static T Resolve<T>() where T : class
        {
            // Throws if Build has not run, since _container is still null.
            return _container.Resolve<T>();
        }

        public static T Resolve<T>(string key) where T : class
        {
            return _container.ResolveKeyed<T>(key);
        }

        public static RegistrationBuilder<T> RegisterType<T>() where T : class
        {
            return new RegistrationBuilder<T>(_builder.RegisterType<T>());
        }

        public static RegistrationBuilder<T> RegisterType<T>(T instance) where T : class
        {
            // Registers the given object as an instance, exposed as T.
            return new RegistrationBuilder<T>(_builder.RegisterInstance<T>(instance).As<T>());
        }
    }

    /// <summary>
    /// Wraps an Autofac registration; each method applies to it and returns this for chaining.
    /// </summary>
    public class RegistrationBuilder<T>
    {
        private IRegistrationBuilder<T, IConcreteActivatorData, SingleRegistrationStyle> _registrationBuilder;

        internal RegistrationBuilder(IRegistrationBuilder<T, IConcreteActivatorData, SingleRegistrationStyle> registrationBuilder)
        {
            _registrationBuilder = registrationBuilder;
        }

        public RegistrationBuilder<T> SingleInstance()
        {
            _registrationBuilder.SingleInstance();
            return this;
        }

        public RegistrationBuilder<T> As<TBase>()
        {
            _registrationBuilder.As<TBase>();
            return this;
        }
    }
}
