// Stand-in for the host framework's dependency registrations. Each registration is handed on
// to Microsoft.Extensions.DependencyInjection; Factory<T> resolves from the same container.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Solribex.Framework.Infraestrutura.DependencyInversion
{
    public abstract class ContainerBuilder
    {
        public abstract void Registrar(IServiceCollection servicos);
    }

    public sealed class ContainerRegistration
    {
        public ContainerRegistration(Type tipo, ServiceLifetime duracao, bool comAbstracoes = false)
        {
            Tipo = tipo;
            Duracao = duracao;
            ComAbstracoes = comAbstracoes;
        }

        public Type Tipo { get; }
        public ServiceLifetime Duracao { get; }
        public bool ComAbstracoes { get; }

        public void Registrar(IServiceCollection servicos)
        {
            servicos.Add(new ServiceDescriptor(Tipo, Tipo, Duracao));
            if (!ComAbstracoes) return;
            foreach (var abstracao in Tipo.GetInterfaces().Where(i => !i.IsGenericType || !i.ContainsGenericParameters))
                servicos.Add(new ServiceDescriptor(abstracao, sp => sp.GetRequiredService(Tipo), Duracao));
        }
    }

    public class ImmutableContainerBuilder : ContainerBuilder
    {
        private readonly List<ContainerBuilder> construtores = new List<ContainerBuilder>();
        private readonly List<ContainerRegistration> registros = new List<ContainerRegistration>();

        public ImmutableContainerBuilder(IEnumerable<ContainerBuilder> builders) => construtores.AddRange(builders);

        public ImmutableContainerBuilder(IEnumerable<ContainerRegistration> registrations) => registros.AddRange(registrations);

        protected static ContainerRegistration CreateSingleton<T>() => new ContainerRegistration(typeof(T), ServiceLifetime.Singleton);

        protected static ContainerRegistration CreateTransient<T>() => new ContainerRegistration(typeof(T), ServiceLifetime.Transient);

        public override void Registrar(IServiceCollection servicos)
        {
            foreach (var construtor in construtores) construtor.Registrar(servicos);
            foreach (var registro in registros) registro.Registrar(servicos);
        }
    }
}

namespace Solribex.Infraestrutura.Dependency
{
    using Solribex.Framework.Infraestrutura.DependencyInversion;

    public static class ContainerRegistrationExtensions
    {
        /// <summary>Also registers each type under the interfaces it implements.</summary>
        public static IEnumerable<ContainerRegistration> WithAbstractions(this IEnumerable<ContainerRegistration> registrations)
            => registrations.Select(r => new ContainerRegistration(r.Tipo, r.Duracao, true));
    }
}

namespace Solribex.Presentation.View
{
    /// <summary>Creates a T from the container each time it is asked.</summary>
    public sealed class Factory<T>
    {
        private readonly IServiceProvider servicos;

        public Factory(IServiceProvider servicos) => this.servicos = servicos;

        public T Create() => servicos.GetRequiredService<T>();
    }
}
