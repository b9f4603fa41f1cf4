// Stand-in for Autofac.Extras.CommonServiceLocator (NuGet package not served here):
// AutofacServiceLocator, the CommonServiceLocator 2.0.5 IServiceLocator that resolves through an
// Autofac container.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autofac.Extras.CommonServiceLocator
{
    public class AutofacServiceLocator : global::CommonServiceLocator.ServiceLocatorImplBase
    {
        private readonly IComponentContext container;

        public AutofacServiceLocator(IComponentContext container)
        {
            // A null container is stored as given here, whereas Autofac's AutofacServiceLocator
            // throws ArgumentNullException for it.
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return key == null ? container.Resolve(serviceType) : container.ResolveNamed(key, serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return ((IEnumerable<object>)container.Resolve(enumerableType)).ToList();
        }
    }
}
