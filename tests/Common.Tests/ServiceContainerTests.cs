/*
 * Tests the static ServiceContainer: registrations are collected, Build turns them into a
 * Container, and Resolve reads from it; Clean drops the registrations so the next Build starts
 * from scratch. Because the container is shared across the process, the test calls Clean first.
 */
using System;
using Autofac;
using Xunit;

namespace Common.Tests
{
    public class ServiceContainerTests
    {
        public interface IService { }

        public class Service : IService { }

        [Fact]
        public void RegistrationsResolveAfterBuildAndCleanStartsOver()
        {
            ServiceContainer.Clean();
            // SingleInstance makes both IService resolutions return the same object; the two
            // registered instances are told apart by the "keyed" key.
            ServiceContainer.RegisterType<Service>().As<IService>().SingleInstance();
            var keyed = new Service();
            ServiceContainer.RegisterInstance(keyed, "keyed");
            var plain = new Service();
            ServiceContainer.RegisterInstance(plain);
            ServiceContainer.Build();

            var single = ServiceContainer.Resolve<IService>();
            Assert.IsType<Service>(single);
            Assert.Same(single, ServiceContainer.Resolve<IService>());
            Assert.Same(keyed, ServiceContainer.Resolve<Service>("keyed"));
            Assert.Same(plain, ServiceContainer.Resolve<Service>());

            ServiceContainer.Clean();
            ServiceContainer.Build();
            // After Clean, Random still resolves although this test never registers it, while the
            // IService registration is gone.
            Assert.NotNull(ServiceContainer.Resolve<Random>());
            Assert.False(ServiceContainer.Container.IsRegistered<IService>());
        }
    }
}
