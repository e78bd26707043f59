/*
 * Shows the monitored alarm and telemetry collections of a sprayer configuration and keeps compass
 * and speed values in step with a vehicle-guide controller. The constructor takes the eight full
 * and summarised collections from the configuration's device monitor and hooks into change events.
 * Two handlers on the controller's PropertyChanged turn sensor and angle changes into the visible
 * speed, the compass rotation and the angle label. Continuous telemetry collections added later
 * get a fixed legend. Commands close the compass menu with a cancel or a confirm result, and
 * toggle whether flags are shown.
 */
#pragma warning disable CS1591
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Infraestrutura.Dependency;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer.Util;
#pragma warning restore CS1591

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH
{
	/// <summary>
	/// Property setters in this class assign values without raising PropertyChanged themselves.
	/// </summary>
	public class ConteudoCentralNavegacaoPonteHGuiaViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged
	{


		#region Constructor

		/// <summary>
		/// Every dependency is stored before any handler is attached, so the handlers can always
		/// read ConfiguracaoSprayer and the vehicle-guide controller.
		/// </summary>
		public ConteudoCentralNavegacaoPonteHGuiaViewModel(PulverizacaoPonteHVeiculoGuia configuracaoSprayer,
			ModeloAplicacaoControladorPulverizacaoPonteH modeloAplicacaoControladorPonteH,
			ModeloAplicacaoControladorPulverizacaoNenhum modeloAplicacaoControladorPulverizacaoNenhum,
			ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculoGuia,
			Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter)
		{
			ConfiguracaoSprayer = configuracaoSprayer;
			ModeloAplicacaoControladorPulverizacaoPonteH = modeloAplicacaoControladorPonteH;
			ModeloAplicacaoControladorPulverizacaoNenhum = modeloAplicacaoControladorPulverizacaoNenhum;
			ModeloAplicacaoControladorVeiculoGuia = modeloAplicacaoControladorVeiculoGuia;

			this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;

			// These eight get-only properties are read from the monitor once, here, so they keep
			// referring to the collections the monitor exposed at construction.
			ColecaoDeColecaoApontamentoAlarme = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoApontamentoAlarme;
			ColecaoDeColecaoTelemetriaPontual = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaPontual;
			ColecaoDeColecaoTelemetriaIntermitente = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaIntermitente;
			ColecaoDeColecaoTelemetriaContinua = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaContinua;

			ColecaoDeColecaoApontamentoAlarmeResumido = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoApontamentoAlarmeResumido;
			ColecaoDeColecaoTelemetriaPontualResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaPontualResumida;
			ColecaoDeColecaoTelemetriaIntermitenteResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaIntermitenteResumida;
			ColecaoDeColecaoTelemetriaContinuaResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaContinuaResumida;

			// Only the full continuous telemetry collection is watched, so only its items get a
			// legend assigned by this class.
			ColecaoDeColecaoTelemetriaContinua.CollectionChanged += ColecaoDeColecaoTelemetriaContinuaOnCollectionChanged;

			// Both handlers run on every property change of the controller. Each one filters by
			// property name: the first reacts to Sensores, the second to TiroRetoAngle.
			ModeloAplicacaoControladorVeiculoGuia.PropertyChanged += ModeloAplicacaoControladorVeiculoGuiaPropertyChanged;
			ModeloAplicacaoControladorVeiculoGuia.PropertyChanged += ModoAplicacaoControladorVeiculoGuiaAnguloPropertyChanged;

			// Both compass commands run on the main cell loop and are marked concurrent. They
			// differ only in the value they pass when they close the compass.
			ComandoCancelarBussola = new SynchronizedCommand(() => FuncaoCancelarBussola(),
				synchronizationBehavior: SynchronizationBehavior.SynchronizeWithMainCellLoop,
				isConcurrent: true);

			ComandoConfirmarBussola = new SynchronizedCommand(() => FuncaoConfirmarBussola(),
				synchronizationBehavior: SynchronizationBehavior.SynchronizeWithMainCellLoop,
				isConcurrent: true);

			// Hides or shows the flags that the vehicle controller marked.
			ComandoOcultarExibirBandeira = new SynchronizedCommand(() => BandeirasVisiveis = !BandeirasVisiveis);
		}

		#endregion

		#region Fields
#pragma warning disable CS0169, CS0649

		private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

		/// <summary>
		/// Each added continuous telemetry collection receives this same legend instance, so they
		/// all share one fill and outline.
		/// </summary>
		private Solribex.Mathematics.Model.Drawing.LegendWithPaint legendaTelemetriaContinua = new LegendaFixa(new Color(80, 0, 80, 0), new Paint(0f, Colors.Black, true));

		private Solribex.Mathematics.Model.Drawing.LegendWithPaint legendaTelemetriaContinuaResumida = new LegendaFixa(new Color(80, 0, 100, 0), new Paint(0f, Colors.Black, true));

		#endregion

		#region Properties


		/// <summary>
		/// Shape calculado pela kdTree
		/// </summary>
		public ShapeMap ShapeMapKdTree { get; set; }


		public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme { get; }
		public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual { get; }
		public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente { get; }
		public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua { get; }

		public ObservableCollection<ColecaoApontamentoAlarmeResumido> ColecaoDeColecaoApontamentoAlarmeResumido { get; }
		public ObservableCollection<ColecaoTelemetriaPontualResumida> ColecaoDeColecaoTelemetriaPontualResumida { get; }
		public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> ColecaoDeColecaoTelemetriaIntermitenteResumida { get; }
		public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida { get; }

		public SynchronizedCommand ComandoCancelarBussola { get; set; }

		public SynchronizedCommand ComandoConfirmarBussola { get; set; }

		public SynchronizedCommand ComandoOcultarExibirBandeira { get; set; }

		/// <summary>
		/// Starts true, so the first run of ComandoOcultarExibirBandeira hides the flags and the
		/// second shows them again.
		/// </summary>
		public bool BandeirasVisiveis { get; set; } = true;

		public NavigationController NavigationController { get; private set; }

		public SeletorPulverizacaoPonteHVeiculoGuia SeletorPulverizacaoPonteHVeiculoGuia { get; set; }

		public PulverizacaoPonteHVeiculoGuia ConfiguracaoSprayer { get; set; }

		public ModeloAplicacaoControladorPulverizacaoPonteH ModeloAplicacaoControladorPulverizacaoPonteH { get; }
		public ModeloAplicacaoControladorPulverizacaoNenhum ModeloAplicacaoControladorPulverizacaoNenhum { get; }

		public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia { get; set; }

		#region Menus
		public bool MenuVistaAbre { get; set; } = true;

		public bool MenuVistaFecha { get; set; }

		public bool MenuRealinhamento { get; set; }

		public bool MenuBussola { get; set; } = false;

		/// <summary>
		/// Holds the negated heading, so a heading of 30 gives a rotation of -30 and the compass
		/// turns against the vehicle.
		/// </summary>
		public double RotacaoBussola { get; set; }

		/// <summary>
		/// Zero unless the measured speed is at least 1.0, so 0.6 shows 0 and 3.2 shows 3.2.
		/// </summary>
		public float VelocidadeVisivel { get; set; }

		public float AnguloBussola { get; set; }

		public float AnguloBussolaLabel { get; set; }

		public bool MenuNovoBordadura { get; set; }

#pragma warning restore CS0169, CS0649
		#endregion
		#endregion

		#region Methods

		/// <summary>
		/// Only a Sensores change with a controller present updates the speed and the compass.
		/// Other property names fall through and change nothing.
		/// </summary>
		void ModeloAplicacaoControladorVeiculoGuiaPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
			{
				return;
			}

			if (e.PropertyName != string.Empty)
			{
				if (e.PropertyName == nameof(ModeloAplicacaoControladorVeiculoGuia.Sensores))
				{
					// The pattern variable has the same name as the property. From here on it
					// refers to the sender, so the heading is read from the object that raised the
					// event.
					if (!(sender is ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia))
					{
						return;
					}

					// Speed comes from the sprayer configuration's controller, not from the
					// sender. A missing value or one below 1.0 gives 0. NaN also gives 0, because
					// a comparison with NaN is false and is negated here.
					VelocidadeVisivel = ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Sensores.Velocidade is null || !(ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Sensores.Velocidade.Value.Value >= 1.0f) ? 0.0f :
						                      ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Sensores.Velocidade.Value.Value;

					// Without a heading, RotacaoBussola keeps its last value instead of being
					// reset.
					if (ModeloAplicacaoControladorVeiculoGuia.Sensores.Heading.HasValue)
					{
						RotacaoBussola = -ModeloAplicacaoControladorVeiculoGuia.Sensores.Heading.Value.Value;
					}
				}
			}
		}

		/// <summary>
		/// Ignores events once the collection is empty, for example right after it has been
		/// cleared. Only Add is handled, so an item put in through Replace keeps whatever legend it
		/// already had.
		/// </summary>
		void ColecaoDeColecaoTelemetriaContinuaOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (ColecaoDeColecaoTelemetriaContinua.Count == 0)
			{
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Every item in the Add batch gets the legend, whether one collection or
					// several were added at once.
					foreach (ColecaoTelemetriaContinua item in e.NewItems)
					{
						item.Legenda = legendaTelemetriaContinua;
					}

					break;
				
			}
		}

		/// <summary>
		/// Copies TiroRetoAngle from the sender into AnguloBussolaLabel. The same name shadowing as
		/// in the sensor handler applies, and AnguloBussola is not changed here.
		/// </summary>
		void ModoAplicacaoControladorVeiculoGuiaAnguloPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
			{
				return;
			}

			if (e.PropertyName != string.Empty)
			{
				if (e.PropertyName == nameof(ModeloAplicacaoControladorVeiculoGuia.TiroRetoAngle))
				{
					if (!(sender is ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia))
					{
						return;
					}

					AnguloBussolaLabel = ModeloAplicacaoControladorVeiculoGuia.TiroRetoAngle;
					
				}
			}
		}

		/// <summary>
		/// The menu flag is cleared before the controller is told to close its straight-line
		/// compass with false, the cancel result.
		/// </summary>
		void FuncaoCancelarBussola()
		{
			MenuBussola = false;
			ModeloAplicacaoControladorVeiculoGuia.ComandoFecharBussolaTiroRecto.Execute(false);
		}

		/// <summary>
		/// Same steps as cancelling, except the controller receives true, so the chosen angle is
		/// confirmed rather than discarded.
		/// </summary>
		void FuncaoConfirmarBussola()
		{
			MenuBussola = false;
			ModeloAplicacaoControladorVeiculoGuia.ComandoFecharBussolaTiroRecto.Execute(true);
		}

		#endregion

		#region Implementation of IModeloApresentacaoConteudoPrincipal

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion


	}
}
