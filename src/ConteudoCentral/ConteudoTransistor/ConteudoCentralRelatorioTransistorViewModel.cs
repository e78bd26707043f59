/*
 * Loads telemetry records for the sprayer's selected job through a message bus and exposes them as
 * observable collections for a view to bind to. Each public Obter method reads the device
 * identity, the selected job and the application type from the shared ConfiguracaoSprayer, then
 * sends one query for a single telemetry kind. When the reply carries data, the method replaces
 * the contents of that kind's collection with one wrapper built from every returned item. The
 * methods share only the bus and the configuration, so they can run in any order, and each returns
 * true only when the bus reply is an error.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PropertyChanged;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Modelo.Consulta;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using System.Collections.ObjectModel;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor {
	/// <summary>
	/// Presentation model for the central report content; every query result lands in one of the
	/// six telemetry collections below.
	/// </summary>
	public class ConteudoCentralRelatorioTransistorViewModel :  IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged {
		#region Atributos

		/// <summary>
		/// Used by every Obter method to send its query and await the reply.
		/// </summary>
		private readonly Bus bus;

		#endregion

		#region Eventos

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Propriedades

		public ObservableCollection<Tuple<String, float, Color>> TempoOperacionalVeiculo { get; } = new ObservableCollection<Tuple<String, float, Color>>( );

		public ConfiguracaoSprayer ConfiguracaoSprayer { get; set; }

		public SynchronizedCommand BotaoAbrirRelatorioControladorGeo { get; }

		/// <summary>
		/// Starts true while MenuVistaFecha starts false, so the view begins in its open-menu
		/// state.
		/// </summary>
		public Boolean MenuVistaAbre { get; set; } = true;

		public Boolean MenuVistaFecha { get; set; }

		/// <summary>
		/// Each telemetry collection is created once in the constructor and later only cleared and
		/// refilled, so a view bound to it keeps the same instance; each holds at most one wrapper.
		/// </summary>
		public ObservableCollection<ColecaoTelemetriaContinua> TelemetriasContinuas { get; internal set; }
		public ObservableCollection<ColecaoTelemetriaContinuaResumida> TelemetriasContinuasResumidas { get; internal set; }
		public ObservableCollection<ColecaoTelemetriaIntermitente> TelemetriasIntermitentes { get; internal set; }
		public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> TelemetriasIntermitentesResumidas { get; internal set; }
		public ObservableCollection<ColecaoTelemetriaPontual> TelemetriasPontuais { get; internal set; }
		public ObservableCollection<ColecaoTelemetriaPontualResumida> TelemetriasPontuaisResumidas { get; internal set; }

		#endregion

		#region Construtores

		/// <summary>
		/// Both arguments are stored as given; every Obter method later dereferences the
		/// configuration's ModeloAplicacaoControladorPulverizacao chain.
		/// </summary>
		public ConteudoCentralRelatorioTransistorViewModel(
												Bus bus,
												 ConfiguracaoSprayer configuracaoSprayer

		) {
			this.bus = bus;

			ConfiguracaoSprayer = configuracaoSprayer;

			// The collections are created before any query runs, so Clear and Add in the Obter
			// methods always act on existing instances.
			TelemetriasContinuas = new ObservableCollection<ColecaoTelemetriaContinua>( );
			TelemetriasContinuasResumidas = new ObservableCollection<ColecaoTelemetriaContinuaResumida>( );
			TelemetriasIntermitentes = new ObservableCollection<ColecaoTelemetriaIntermitente>( );
			TelemetriasIntermitentesResumidas = new ObservableCollection<ColecaoTelemetriaIntermitenteResumida>( );
			TelemetriasPontuais = new ObservableCollection<ColecaoTelemetriaPontual>( );
			TelemetriasPontuaisResumidas = new ObservableCollection<ColecaoTelemetriaPontualResumida>( );

			BotaoAbrirRelatorioControladorGeo = new SynchronizedCommand( AbrirRelatorioControladorGeo );
		}

		#endregion

		/// <summary>
		/// Fetches the summarised continuous telemetry of the selected job and turns each record
		/// into geometry sized by the total width of the controller's work-session sections.
		/// </summary>
		public async Task<Boolean> ObterTelemetriasContinuasResumidas( ) {
			// With no selected job nothing is sent and false is returned, the same value as a
			// successful load, so a caller cannot tell the two apart from the result.
			if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null ) {
				// The query is keyed by device identity plus a pairing of job identity and
				// application type. The numeric arguments 0 and Int32.MaxValue span the full int
				// range, so the reply is read as a single page.
				var comandoObterTelemetrias = new ObterTodasTelemetriasContinuaResumidaPorTrabalhoPorAplicacao(
																				this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo.Identidade.IdentidadeDispositivo
																				, new IdentidadeTrabalhoPorAplicacao(
																					identidadeTrabalho: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado.Identidade
																					, identidadeTipoAplicacao: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao
																				)
																				, 0
																				, Int32.MaxValue
																				, buscarSessao: false );
				// The reply is awaited here, so the collection update below happens only after the
				// bus has answered.
				var retornoObterTelemetrias = await this.bus.Send( comandoObterTelemetrias ).WithSync( );

				// On an error the collection keeps its previous contents and true is returned.
				if ( retornoObterTelemetrias.IsError ) {
					return retornoObterTelemetrias.IsError;
				}
				// A reply that is not an error but yields no page leaves the collection untouched
				// and falls through to return false.
				if ( retornoObterTelemetrias.TryGetValue( out PaginaResultado<TelemetriaContinuaResumida> paginaResultado, out _ ) ) {
					// Without a controller no width can be computed, so the previous contents are
					// kept rather than cleared.
					if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Controlador != null ) {
						// Sums the width of every configured section; for example, sections of 3,
						// 3 and 6 give a largura of 12, passed to each record as Metre(12).
						var largura = this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Controlador.ConfiguracaoControlador.SessaoDeTrabalho.Secoes.Select(
											s => s.Largura.Value ).Sum( );
						// Clearing before adding keeps at most one wrapper in the collection, and
						// an empty page leaves it empty.
						TelemetriasContinuasResumidas.Clear( );
						if ( paginaResultado.Itens.Any( ) )
							TelemetriasContinuasResumidas.Add( new ColecaoTelemetriaContinuaResumida( paginaResultado.Itens.Span.ToArray( ).Select(
																						x =>
																								FabricaTelemetriaContinuaResumidaGeometrica.CriarTelemetriaContinuaResumidaGeometria(
																									x, new Metre( largura ) ) ).ToList( ) ) );
					}
				}

				// At this point the reply is not an error, so this always returns false.
				return retornoObterTelemetrias.IsError;
			}

			return false;
		}

		/// <summary>
		/// Same query flow for intermittent telemetry, without geometry conversion: the page items
		/// are copied to an array and handed to the wrapper as they are.
		/// </summary>
		public async Task<Boolean> ObterTelemetriasIntermitentes( ) {
			if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null ) {
				// Built from the same device, job and application-type values, with the same 0 to
				// Int32.MaxValue range as the other queries.
				var comandoObterTelemetrias = new ObterTodasTelemetriasIntermitentePorTrabalhoPorAplicacao(
																				this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo.Identidade.IdentidadeDispositivo
																				, new IdentidadeTrabalhoPorAplicacao(
																					identidadeTrabalho: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado.Identidade
																					, identidadeTipoAplicacao: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao
																				)
																				, 0
																				, Int32.MaxValue
																				, buscarSessao: false );
				var retornoObterTelemetrias = await this.bus.Send( comandoObterTelemetrias ).WithSync( );

				// An error return leaves TelemetriasIntermitentes as it was.
				if ( retornoObterTelemetrias.IsError ) {
					return retornoObterTelemetrias.IsError;
				}
				if ( retornoObterTelemetrias.TryGetValue( out PaginaResultado<TelemetriaIntermitente> paginaResultado, out _ ) ) {
					// Replaced only when a page value was obtained; an empty page clears the
					// collection and adds nothing.
					TelemetriasIntermitentes.Clear( );
					if ( paginaResultado.Itens.Any( ) )
						TelemetriasIntermitentes.Add( new ColecaoTelemetriaIntermitente( paginaResultado.Itens.ToArray( ) ) );
				}

				return retornoObterTelemetrias.IsError;
			}

			return false;
		}

		/// <summary>
		/// Loads summarised intermittent telemetry and wraps the page items in a single
		/// ColecaoTelemetriaIntermitenteResumida.
		/// </summary>
		public async Task<Boolean> ObterTelemetriasIntermitentesResumidas( ) {
			if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null ) {
				var comandoObterTelemetrias = new ObterTodasTelemetriasIntermitenteResumidaPorTrabalhoPorAplicacao(
																				this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo.Identidade.IdentidadeDispositivo
																				, new IdentidadeTrabalhoPorAplicacao(
																					identidadeTrabalho: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado.Identidade
																					, identidadeTipoAplicacao: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao
																				)
																				, 0
																				, Int32.MaxValue
																				, buscarSessao: false );
				var retornoObterTelemetrias = await this.bus.Send( comandoObterTelemetrias ).WithSync( );

				// Error replies skip the update and report true.
				if ( retornoObterTelemetrias.IsError ) {
					return retornoObterTelemetrias.IsError;
				}
				if ( retornoObterTelemetrias.TryGetValue( out PaginaResultado<TelemetriaIntermitenteResumida> paginaResultado, out _ ) ) {
					// Unlike the continuous summary, no controller check is needed here, so any
					// page value clears the old contents.
					TelemetriasIntermitentesResumidas.Clear( );
					if ( paginaResultado.Itens.Any( ) )
						TelemetriasIntermitentesResumidas.Add( new ColecaoTelemetriaIntermitenteResumida( paginaResultado.Itens.ToEnumerable( ) ) );
				}

				// Reached only for non-error replies, so this yields false.
				return retornoObterTelemetrias.IsError;
			}

			return false;
		}

		/// <summary>
		/// Loads point telemetry for the selected job, reusing the identity and range arguments of
		/// the other queries.
		/// </summary>
		public async Task<Boolean> ObterTelemetriasPontuais( ) {
			if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null ) {
				var comandoObterTelemetrias = new ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao(
																				this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo.Identidade.IdentidadeDispositivo
																				, new IdentidadeTrabalhoPorAplicacao(
																					identidadeTrabalho: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado.Identidade
																					, identidadeTipoAplicacao: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao
																				)
																				, 0
																				, Int32.MaxValue
																				, buscarSessao: false );
				var retornoObterTelemetrias = await this.bus.Send( comandoObterTelemetrias ).WithSync( );

				// Previous point data stays visible when the bus reports an error.
				if ( retornoObterTelemetrias.IsError ) {
					return retornoObterTelemetrias.IsError;
				}
				if ( retornoObterTelemetrias.TryGetValue( out PaginaResultado<TelemetriaPontual> paginaResultado, out _ ) ) {
					// Cleared before the optional Add, so a job whose query returns no records
					// shows an empty collection.
					TelemetriasPontuais.Clear( );
					if ( paginaResultado.Itens.Any( ) )
						TelemetriasPontuais.Add( new ColecaoTelemetriaPontual( paginaResultado.Itens.ToEnumerable( ) ) );
				}

				return retornoObterTelemetrias.IsError;
			}

			return false;
		}

		/// <summary>
		/// Loads summarised point telemetry and stores it as one ColecaoTelemetriaPontualResumida
		/// built from the page items.
		/// </summary>
		public async Task<Boolean> ObterTelemetriasPontuaisResumidas( ) {
			if ( this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null ) {
				var comandoObterTelemetrias = new ObterTodasTelemetriasPontualResumidaPorTrabalhoPorAplicacao(
																				this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo.Identidade.IdentidadeDispositivo
																				, new IdentidadeTrabalhoPorAplicacao(
																					identidadeTrabalho: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado.Identidade
																					, identidadeTipoAplicacao: this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao
																				)
																				, 0
																				, Int32.MaxValue
																				, buscarSessao: false );
				var retornoObterTelemetrias = await this.bus.Send( comandoObterTelemetrias ).WithSync( );

				// Returns true without touching TelemetriasPontuaisResumidas on an error reply.
				if ( retornoObterTelemetrias.IsError ) {
					return retornoObterTelemetrias.IsError;
				}
				if ( retornoObterTelemetrias.TryGetValue( out PaginaResultado<TelemetriaPontualResumida> paginaResultado, out _ ) ) {
					// At most one wrapper remains after this step, which holds every item of the
					// page.
					TelemetriasPontuaisResumidas.Clear( );
					if ( paginaResultado.Itens.Any( ) )
						TelemetriasPontuaisResumidas.Add( new ColecaoTelemetriaPontualResumida( paginaResultado.Itens.ToEnumerable( ) ) );
				}

				return retornoObterTelemetrias.IsError;
			}

			// No selected job: nothing is queried or changed, and false is returned.
			return false;
		}

		#region Metodos

		private void AbrirRelatorioControladorGeo( ) {
		}

		#endregion
	}
}
