using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Solribex.Aplicacao.Irrigacao.Irrigation.Core.ViewModel.ComponenteIrrigacao;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.PopUp;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Infraestrutura.Dependency;
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Infrastructure
{
    public class SprayerCoreContainerBuilder : ImmutableContainerBuilder
    {
        public SprayerCoreContainerBuilder()
			: base(GetBuilders())
        {
        }
        private static IEnumerable<ContainerBuilder> GetBuilders()
        {
			yield return new ViewModelsContainerBuilder();
			yield return new LocalServicesContainerBuilder();
		}
			private sealed class LocalServicesContainerBuilder : ImmutableContainerBuilder
			{
				public LocalServicesContainerBuilder()
					: base(GetContainerRegistrations().WithAbstractions())
				{
				}
				private static IEnumerable<ContainerRegistration> GetContainerRegistrations()
				{
					yield return CreateSingleton<Works.ServicoRelogio>();
				}
			}
			private sealed class ViewModelsContainerBuilder : ImmutableContainerBuilder
			{
				public ViewModelsContainerBuilder()
					: base(GetContainerRegistrations().WithAbstractions())
				{
				}
		private static IEnumerable<ContainerRegistration> GetContainerRegistrations()
        {
			yield return CreateSingleton<RootViewModel>();
			yield return CreateSingleton<ModeloApresentacaoPrincipal>();
			yield return CreateSingleton<ConteudoCentralConfiguracaoIsoBusViewModel>();
			yield return CreateSingleton<ConteudoCentralOperacaoIsoBusViewModel>();
			yield return CreateSingleton<ConteudoCentralNavegacaoIsoBusViewModel>();
			yield return CreateSingleton<ConteudoCentralRelatorioIsoBusViewModel>();
			yield return CreateSingleton<ConteudoCentralNavegacao2ViewModel>();
			yield return CreateSingleton<ConteudoCentralConfiguracaoPonteHViewModel>();
			yield return CreateSingleton<ConteudoCentralOperacaoPonteHViewModel>();
			yield return CreateSingleton<ConteudoCentralNavegacaoPonteHGuiaViewModel>();
			yield return CreateSingleton<ConteudoCentralConfiguracaoTransistorViewModel>();
			yield return CreateSingleton<ConteudoCentralOperacaoTransistorViewModel>();
			yield return CreateSingleton<ConteudoCentralNavegacaoTransistorViewModel>();
			yield return CreateSingleton<ConteudoCentralRelatorioTransistorViewModel>();
			yield return CreateSingleton<CalcularPulsosFluxometroComandoViewModel>();
			yield return CreateSingleton<ConfiguracaoAvancadaDeControleViewModel>();
			yield return CreateSingleton<ConfiguracaoAvancadaDeValvulaViewModel>();
			yield return CreateSingleton<ConfiguracaoDeEnderecoAtuadorViewModel>();
			yield return CreateSingleton<ConfiguracaoDeEnderecoDoComandoViewModel>();
			yield return CreateSingleton<ConfiguracaoDeInstalacaoViewModel>();
			yield return CreateSingleton<ConfiguracaoEnderecoSensorDePressaoViewModel>();
			yield return CreateSingleton<ConfiguracaoSensorPressaoViewModel>();
			yield return CreateSingleton<ConfigurarBotoeiraDeTrabalhoViewModel>();
			yield return CreateSingleton<ConfigurarGuiaDeNavegacaoViewModel>();
			yield return CreateSingleton<ConfigurarProdutoViewModel>();
			yield return CreateSingleton<ConfigurarSecoesViewModel>();
			yield return CreateSingleton<ConfigurarTanqueViewModel>();
			yield return CreateSingleton<ConfiguracaoGpsSprayerViewModel>();
			yield return CreateSingleton<ConfigurarVelocidadeSimulacaoStartViewModel>();
			yield return CreateSingleton<DistanciaEntreGpsEaAplicacaoViewModel>();
			yield return CreateSingleton<DistanciaEntreGpsEaSecaoCentralViewModel>();
			yield return CreateSingleton<DoseTeoricaViewModel>();
			yield return CreateSingleton<EncherTanqueViewModel>();
			yield return CreateSingleton<FaixaDeErroDoComandoViewModel>();
			yield return CreateSingleton<InerciaDoCorteDasSecoesViewModel>();
			yield return CreateSingleton<InerciaDoCorteDeSecaoAtuadorViewModel>();
			yield return CreateSingleton<LarguraDasSecoesViewModel>();
			yield return CreateSingleton<PulsosFluxometroDoComandoViewModel>();
			yield return CreateSingleton<SprayerViewModel>();
			yield return CreateSingleton<AcionamentoManualDoComandoViewModel>();
			yield return CreateSingleton<EnderecoDaEletronicaViewModel>();
			yield return CreateSingleton<InformacaoDoGpsViewModel>();
			yield return CreateSingleton<InformacaoDoSistemaViewModel>();
			yield return CreateSingleton<TesteDeCalibracaoDoComandoInformacaoViewModel>();
			yield return CreateSingleton<TesteDeCalibracaoDoComandoViewModel>();
			yield return CreateTransient<ModeloApresentacaoAvisoSistema>();
			yield return CreateSingleton<NodoPulverizacaoViewModel>();
			yield return CreateSingleton<NodoTanquePulverizacaoViewModel>();
			yield return CreateSingleton<SeletorPulverizacaoPonteHVeiculoGuia>();
			yield return CreateSingleton<SeletorPulverizacaoTransistor>();
			yield return CreateSingleton<SeletorPulverizacaoIsoBus>();
			yield return CreateSingleton<SeletorPulverizacaoPonteHVeiculoNenhum>();
			yield return CreateSingleton<SeletorPulverizacaoTransistorVeiculoGuia>();
			yield return CreateSingleton<SeletorPulverizacaoIsoBusVeiculoGuia>();
			yield return CreateSingleton<PaginaListaDeLinhasCurvaPopUpViewModel>();
			yield return CreateSingleton<PaginaListaDeLinhasRetaPopUpViewModel>();
		}
				}
	}
}
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Atuadores
{
	[PropertyChanged.DoNotNotify]
	public class Atuador : INotifyPropertyChanged
	{
				public Atuador(int numeroAtuador, EstadosDoBotao estado)
		{
			NumeroAtuador = numeroAtuador;
			Estado = estado;
		}
		public int NumeroAtuador
		{
			get => numeroAtuador;
			set
			{
				if (numeroAtuador == value) return;
				numeroAtuador = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.NumeroAtuador);
			}
		}
		public EstadosDoBotao Estado
		{
			get => estado;
			set
			{
				if (estado == value) return;
				estado = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.Estado);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int numeroAtuador;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EstadosDoBotao estado;
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		#region Implementation of INotifyPropertyChanged
		[GeneratedCode("PropertyChanged.Fody", "3.4.1.0")]
		[DebuggerNonUserCode]
protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			this.PropertyChanged?.Invoke(this, eventArgs);
		}
		#endregion
	}
}
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[GeneratedCode("PropertyChanged.Fody", "3.4.1.0")]
	[DebuggerNonUserCode]
	internal static class PropertyChangedEventArgsCache
	{
		internal static readonly PropertyChangedEventArgs AnguloBussola = new PropertyChangedEventArgs("AnguloBussola");
		internal static readonly PropertyChangedEventArgs AnguloBussolaLabel = new PropertyChangedEventArgs("AnguloBussolaLabel");
		internal static readonly PropertyChangedEventArgs ComandoCancelarBussola = new PropertyChangedEventArgs("ComandoCancelarBussola");
		internal static readonly PropertyChangedEventArgs ComandoConfirmarBussola = new PropertyChangedEventArgs("ComandoConfirmarBussola");
		internal static readonly PropertyChangedEventArgs ComandoOcultarExibirBandeira = new PropertyChangedEventArgs("ComandoOcultarExibirBandeira");
		internal static readonly PropertyChangedEventArgs ConfiguracaoSprayer = new PropertyChangedEventArgs("ConfiguracaoSprayer");
		internal static readonly PropertyChangedEventArgs DataAtual = new PropertyChangedEventArgs("DataAtual");
		internal static readonly PropertyChangedEventArgs Estado = new PropertyChangedEventArgs("Estado");
		internal static readonly PropertyChangedEventArgs MenuBussola = new PropertyChangedEventArgs("MenuBussola");
		internal static readonly PropertyChangedEventArgs MenuNovoBordadura = new PropertyChangedEventArgs("MenuNovoBordadura");
		internal static readonly PropertyChangedEventArgs MenuRealinhamento = new PropertyChangedEventArgs("MenuRealinhamento");
		internal static readonly PropertyChangedEventArgs MenuVistaAbre = new PropertyChangedEventArgs("MenuVistaAbre");
		internal static readonly PropertyChangedEventArgs MenuVistaFecha = new PropertyChangedEventArgs("MenuVistaFecha");
		internal static readonly PropertyChangedEventArgs ModeloAplicacaoControladorVeiculoGuia = new PropertyChangedEventArgs("ModeloAplicacaoControladorVeiculoGuia");
		internal static readonly PropertyChangedEventArgs NavigationController = new PropertyChangedEventArgs("NavigationController");
		internal static readonly PropertyChangedEventArgs NumeroAtuador = new PropertyChangedEventArgs("NumeroAtuador");
		internal static readonly PropertyChangedEventArgs RotacaoBussola = new PropertyChangedEventArgs("RotacaoBussola");
		internal static readonly PropertyChangedEventArgs SeletorPulverizacaoPonteHVeiculoGuia = new PropertyChangedEventArgs("SeletorPulverizacaoPonteHVeiculoGuia");
		internal static readonly PropertyChangedEventArgs SeletorPulverizacaoTransistorVeiculoGuia = new PropertyChangedEventArgs("SeletorPulverizacaoTransistorVeiculoGuia");
		internal static readonly PropertyChangedEventArgs ShapeMapKdTree = new PropertyChangedEventArgs("ShapeMapKdTree");
		internal static readonly PropertyChangedEventArgs SprayerViewModel = new PropertyChangedEventArgs("SprayerViewModel");
		internal static readonly PropertyChangedEventArgs TelemetriasContinuas = new PropertyChangedEventArgs("TelemetriasContinuas");
		internal static readonly PropertyChangedEventArgs TelemetriasContinuasResumidas = new PropertyChangedEventArgs("TelemetriasContinuasResumidas");
		internal static readonly PropertyChangedEventArgs TelemetriasIntermitentes = new PropertyChangedEventArgs("TelemetriasIntermitentes");
		internal static readonly PropertyChangedEventArgs TelemetriasIntermitentesResumidas = new PropertyChangedEventArgs("TelemetriasIntermitentesResumidas");
		internal static readonly PropertyChangedEventArgs TelemetriasPontuais = new PropertyChangedEventArgs("TelemetriasPontuais");
		internal static readonly PropertyChangedEventArgs TelemetriasPontuaisResumidas = new PropertyChangedEventArgs("TelemetriasPontuaisResumidas");
		internal static readonly PropertyChangedEventArgs VelocidadeVisivel = new PropertyChangedEventArgs("VelocidadeVisivel");
	}
}
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas
{
	public enum EnumEstadosSprayer
	{
		Normal = 0,
		Desabilitado = 1,
		Habilitado = 2,
		Novo = 3
	}
	public enum EnumTiposDeTelas : byte
	{
		Configuracao = 0,
		Operacao = 1,
		Navegacao = 2,
		Relatorio = 3
	}
}
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados
{
	public enum EnumTelaRoot : byte
	{
		Configuracao = 0,
		Operacao = 1,
		Navegacao = 2,
		Relatorio = 3,
		Navegacao2 = 4
	}
	public enum EnumTipoControlador
	{
		ComandoSemRetornoCalibrado = 0,
		ComandoComRetornoCalibrado = 1,
		Simulacao = 2
	}
	public enum EstadosDasSecoes
	{
		Selecionado = 0,
		NaoSelecionado = 1
	}
	public enum EstadosDoBotao
	{
		Normal = 0,
		Pressionado = 1,
		Desabilitado = 2,
		Atencao = 3,
		Erro = 4
	}
	public enum EstadosDoTesteDeCalibracao
	{
		Parado = 0,
		Estabilizando = 1,
		ColetaLiberada = 2,
		CalcularPulsos = 3,
		Erro = 4
	}
	public enum TipoDeBotoeira
	{
		Switch = 0,
		BotoeiraAnalógica = 1,
		BotoeiraCAN = 2
	}
}
