// Stand-in for Zenject's DiContainer: Bind/To/ToSelf/AsSingle/Resolve, handing on to
// Microsoft.Extensions.DependencyInjection.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Zenject
{
    public class DiContainer
    {
        private readonly IServiceCollection _services = new ServiceCollection();
        private IServiceProvider _provider;

        public ConcreteBinder Bind<TContract>() => new ConcreteBinder(this, typeof(TContract));

        /// <summary>
        /// The first Resolve builds the provider from the bindings made so far.
        /// </summary>
        public TContract Resolve<TContract>()
        {
            _provider ??= _services.BuildServiceProvider();
            return _provider.GetRequiredService<TContract>();
        }

        public class ConcreteBinder
        {
            private readonly DiContainer _container;
            private readonly Type _contract;
            private Type _concrete;

            internal ConcreteBinder(DiContainer container, Type contract)
            {
                _container = container;
                _contract = contract;
                _concrete = contract;
            }

            public ConcreteBinder To<TConcrete>() where TConcrete : class
            {
                _concrete = typeof(TConcrete);
                return this;
            }

            public ConcreteBinder ToSelf() => this;

            /// <summary>
            /// One instance for every consumer of the contract within this container.
            /// </summary>
            public void AsSingle()
            {
                _container._services.AddSingleton(_contract, _concrete);
            }
        }
    }
}
