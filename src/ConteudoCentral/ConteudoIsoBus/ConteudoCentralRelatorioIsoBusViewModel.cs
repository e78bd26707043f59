/*
 * Loads the telemetry records of the currently selected job from a message bus and exposes them as
 * observable collections for a report screen that binds through INotifyPropertyChanged. Each
 * public Obter method reads the device, job and application identities from the shared
 * ConfiguracaoSprayer, sends one query over the bus, awaits the reply and, on success, replaces
 * the contents of one collection with a single wrapper object built from the returned items. Each
 * of these methods touches only its own collection, so they can be called in any order. Each
 * returns true only when the bus reply is an error and false otherwise, including when no job is
 * selected.
 */
#region using

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;

#endregion

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus
{
    /// <summary>
    /// View model for the report content area; besides the loaded telemetry it carries two menu
    /// flags and a command, and raises PropertyChanged itself from every property setter.
    /// </summary>
    public class ConteudoCentralRelatorioIsoBusViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged
    {
        #region Dependencies

        /// <summary>
        /// Bus that carries every query this class sends; it is assigned once in the constructor
        /// and used by all five Obter methods.
        /// </summary>
        private readonly Bus bus;

        #endregion

        #region Private Fields

        /// <summary>
        /// Starts as true while its counterpart menuVistaFecha starts as false; nothing in this
        /// class changes one flag when the other is set, so a caller that wants them opposite must
        /// set both.
        /// </summary>
        private bool menuVistaAbre = true;

        #endregion
        private bool menuVistaFecha;

        /// <summary>
        /// Shared configuration that every query reads its identities from; an Obter method
        /// dereferences it and its ModeloAplicacaoControladorPulverizacao without a null check, so
        /// it has to be set before any load.
        /// </summary>
        private ConfiguracaoSprayer configuracaoSprayer;

        /// <summary>
        /// Each telemetry collection below holds at most one element after a load, because every
        /// Obter method clears it and then adds a single wrapper over all returned items.
        /// </summary>
        private ObservableCollection<ColecaoTelemetriaContinua> telemetriasContinuas;

        private ObservableCollection<ColecaoTelemetriaContinuaResumida> telemetriasContinuasResumidas;

        private ObservableCollection<ColecaoTelemetriaIntermitente> telemetriasIntermitentes;

        private ObservableCollection<ColecaoTelemetriaIntermitenteResumida> telemetriasIntermitentesResumidas;

        private ObservableCollection<ColecaoTelemetriaPontual> telemetriasPontuais;

        private ObservableCollection<ColecaoTelemetriaPontualResumida> telemetriasPontuaisResumidas;

        public ConteudoCentralRelatorioIsoBusViewModel(
            Bus bus,
            ConfiguracaoSprayer configuracaoSprayer)
        {
            // The bus and configuration are stored as given, with no null check.
            this.bus = bus;

            this.ConfiguracaoSprayer = configuracaoSprayer;
            // All six collections are created up front, so bindings and the Obter methods never
            // see a null collection even before the first load.
            this.TelemetriasContinuas = new ObservableCollection<ColecaoTelemetriaContinua>();
            this.TelemetriasContinuasResumidas = new ObservableCollection<ColecaoTelemetriaContinuaResumida>();
            this.TelemetriasIntermitentes = new ObservableCollection<ColecaoTelemetriaIntermitente>();
            this.TelemetriasIntermitentesResumidas =
                new ObservableCollection<ColecaoTelemetriaIntermitenteResumida>();
            this.TelemetriasPontuais = new ObservableCollection<ColecaoTelemetriaPontual>();
            this.TelemetriasPontuaisResumidas = new ObservableCollection<ColecaoTelemetriaPontualResumida>();

            // The command runs AbrirRelatorioControladorGeo, with the synchronization mode chosen
            // by SynchronizationBehavior.Synchronized.
            this.BotaoAbrirRelatorioControladorGeo =
                new SynchronizedCommand(this.AbrirRelatorioControladorGeo, SynchronizationBehavior.Synchronized);
        }

        /// <summary>
        /// Raised by OnPropertyChanged whenever a setter stores a value that differs from the
        /// current one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => this.configuracaoSprayer;
            set
            {
                // The static object.Equals handles null on either side, so assigning null once
                // stores it and raises the event, while assigning null again does nothing.
                if (Equals(this.configuracaoSprayer, value))
                {
                    return;
                }

                this.configuracaoSprayer = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ConfiguracaoSprayer)));
            }
        }

        public SynchronizedCommand BotaoAbrirRelatorioControladorGeo { get; }

        /// <summary>
        /// Excluded from the weaver's automatic notification because the setter below already
        /// raises PropertyChanged; without the attribute the change could be announced twice.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        public bool MenuVistaAbre
        {
            get => this.menuVistaAbre;
            set
            {
                if (this.menuVistaAbre == value)
                {
                    return;
                }

                this.menuVistaAbre = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.MenuVistaAbre)));
            }
        }

        /// <summary>
        /// Same pattern as MenuVistaAbre: manual notification, with the equality check suppressing
        /// events for unchanged values.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        public bool MenuVistaFecha
        {
            get => this.menuVistaFecha;
            set
            {
                if (this.menuVistaFecha == value)
                {
                    return;
                }

                this.menuVistaFecha = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.MenuVistaFecha)));
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can swap the collection instance;
        /// doing so raises PropertyChanged, while the Obter methods instead mutate the existing
        /// instance, which raises the collection's own change events.
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaContinua> TelemetriasContinuas
        {
            get => this.telemetriasContinuas;
            internal set
            {
                // For collections Equals falls back to reference identity, so assigning the same
                // instance is ignored but a new, even empty, instance is always announced.
                if (Equals(this.TelemetriasContinuas, value))
                {
                    return;
                }

                this.telemetriasContinuas = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.TelemetriasContinuas)));
            }
        }

        public ObservableCollection<ColecaoTelemetriaContinuaResumida> TelemetriasContinuasResumidas
        {
            get => this.telemetriasContinuasResumidas;
            internal set
            {
                if (Equals(this.TelemetriasContinuasResumidas, value))
                {
                    return;
                }

                this.telemetriasContinuasResumidas = value;
                this.OnPropertyChanged(
                    new PropertyChangedEventArgs(nameof(this.TelemetriasContinuasResumidas)));
            }
        }

        public ObservableCollection<ColecaoTelemetriaIntermitente> TelemetriasIntermitentes
        {
            get => this.telemetriasIntermitentes;
            internal set
            {
                if (Equals(this.TelemetriasIntermitentes, value))
                {
                    return;
                }

                this.telemetriasIntermitentes = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.TelemetriasIntermitentes)));
            }
        }

        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida>
            TelemetriasIntermitentesResumidas
        {
            get => this.telemetriasIntermitentesResumidas;
            internal set
            {
                if (Equals(this.TelemetriasIntermitentesResumidas, value))
                {
                    return;
                }

                this.telemetriasIntermitentesResumidas = value;
                this.OnPropertyChanged(
                    new PropertyChangedEventArgs(nameof(this.TelemetriasIntermitentesResumidas)));
            }
        }

        public ObservableCollection<ColecaoTelemetriaPontual> TelemetriasPontuais
        {
            get => this.telemetriasPontuais;
            internal set
            {
                if (Equals(this.TelemetriasPontuais, value))
                {
                    return;
                }

                this.telemetriasPontuais = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.TelemetriasPontuais)));
            }
        }

        public ObservableCollection<ColecaoTelemetriaPontualResumida> TelemetriasPontuaisResumidas
        {
            get => this.telemetriasPontuaisResumidas;
            internal set
            {
                if (Equals(this.TelemetriasPontuaisResumidas, value))
                {
                    return;
                }

                this.telemetriasPontuaisResumidas = value;
                this.OnPropertyChanged(
                    new PropertyChangedEventArgs(nameof(this.TelemetriasPontuaisResumidas)));
            }
        }

        /// <summary>
        /// Loads the summarized continuous telemetry and turns each item into a geometric record
        /// whose width is the sum of all section widths of the current controller's work session.
        /// </summary>
        public async Task<bool> ObterTelemetriasContinuasResumidas()
        {
            // Without a selected job nothing is sent, the collection keeps its previous contents
            // and false is returned, the same value as a successful load.
            if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null)
            {
                // The query carries the device identity of the current session and a
                // job-per-application identity combining the selected job with the controller's
                // application type; the remaining arguments are the fixed values 0, int.MaxValue
                // and false.
                var comandoObterTelemetrias =
                    new ObterTodasTelemetriasContinuaResumidaPorTrabalhoPorAplicacao(
                            this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo
                               .Identidade.IdentidadeDispositivo,
                            new Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
                               .IdentidadeTrabalhoPorAplicacao(
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao
                                       .TrabalhoSelecionado.Identidade,
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade
                                       .IdentidadeTipoControlador.IdentidadeTipoAplicacao),
                            0,
                            int.MaxValue,
                            false);
                // The reply is awaited, so the collection updates below run after the await
                // resumes.
                var retornoObterTelemetrias =
                    await this.bus.Send(comandoObterTelemetrias).WithSync();
                // An error reply returns true immediately and leaves the collection as it was.
                if (retornoObterTelemetrias.IsError)
                {
                    return retornoObterTelemetrias.IsError;
                }

                // If no value can be read from a non-error reply, the collection is left unchanged
                // and the method ends by returning false.
                if (retornoObterTelemetrias.TryGetValue(out var paginaResultado, out var _))
                {
                    // With no controller there is no section width to use, so the collection is
                    // not cleared and keeps whatever an earlier load put there.
                    if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Controlador != null)
                    {
                        // Total width is the plain sum of each section's Largura.Value; for
                        // example sections of 6, 6 and 6 give 18, which is passed below as 18
                        // metres, and an empty section list gives 0.
                        var largura = this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Controlador
                           .ConfiguracaoControlador.SessaoDeTrabalho.Secoes.Select(s => s.Largura.Value).Sum();

                        // Cleared before refilling so a repeated load replaces rather than
                        // appends; an empty result therefore leaves the collection empty.
                        this.TelemetriasContinuasResumidas.Clear();
                        // The wrapper is only created when the page has items, so the collection
                        // never holds an empty wrapper.
                        if (paginaResultado.Itens.Any())
                        {
                            // Items are copied out of the page's span into an array, each is
                            // converted by the factory with the same total width, and the list of
                            // results is wrapped as one element.
                            this.TelemetriasContinuasResumidas.Add(
                                new ColecaoTelemetriaContinuaResumida(
                                    paginaResultado.Itens.Span.ToArray()
                                       .Select(x => FabricaTelemetriaContinuaResumidaGeometrica.CriarTelemetriaContinuaResumidaGeometria(x, new Mathematics.Model.Dimensions.Length.Metre(largura)))
                                       .ToList()));
                        }
                    }
                }

                // Reached only for non-error replies, so this always returns false.
                return retornoObterTelemetrias.IsError;
            }

            return false;
        }

        /// <summary>
        /// Loads the full intermittent telemetry of the selected job; same flow as the summarized
        /// continuous load, but without the controller check or any per-item conversion.
        /// </summary>
        public async Task<bool> ObterTelemetriasIntermitentes()
        {
            if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null)
            {
                var comandoObterTelemetrias =
                    new ObterTodasTelemetriasIntermitentePorTrabalhoPorAplicacao(
                            this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo
                               .Identidade.IdentidadeDispositivo,
                            new Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
                               .IdentidadeTrabalhoPorAplicacao(
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao
                                       .TrabalhoSelecionado.Identidade,
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade
                                       .IdentidadeTipoControlador.IdentidadeTipoAplicacao),
                            0,
                            int.MaxValue,
                            false);
                var retornoObterTelemetrias =
                    await this.bus.Send(comandoObterTelemetrias).WithSync();
                if (retornoObterTelemetrias.IsError)
                {
                    return retornoObterTelemetrias.IsError;
                }

                if (retornoObterTelemetrias.TryGetValue(out var paginaResultado, out var _))
                {
                    // Cleared before adding so each load replaces the previous result; an empty
                    // page leaves the collection empty.
                    this.TelemetriasIntermitentes.Clear();
                    if (paginaResultado.Itens.Any())
                    {
                        // All returned items are copied into an array and wrapped as the
                        // collection's single element.
                        this.TelemetriasIntermitentes.Add(
                            new ColecaoTelemetriaIntermitente(
                                paginaResultado.Itens.ToArray()));
                    }
                }

                // Non-error path, so the value returned here is false.
                return retornoObterTelemetrias.IsError;
            }

            return false;
        }

        /// <summary>
        /// Loads the summarized intermittent telemetry of the selected job using the same guard,
        /// query arguments and error handling as the other loads.
        /// </summary>
        public async Task<bool> ObterTelemetriasIntermitentesResumidas()
        {
            if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null)
            {
                var comandoObterTelemetrias =
                    new ObterTodasTelemetriasIntermitenteResumidaPorTrabalhoPorAplicacao(
                            this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo
                               .Identidade.IdentidadeDispositivo,
                            new Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
                               .IdentidadeTrabalhoPorAplicacao(
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao
                                       .TrabalhoSelecionado.Identidade,
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade
                                       .IdentidadeTipoControlador.IdentidadeTipoAplicacao),
                            0,
                            int.MaxValue,
                            false);
                var retornoObterTelemetrias =
                    await this.bus.Send(comandoObterTelemetrias).WithSync();
                if (retornoObterTelemetrias.IsError)
                {
                    return retornoObterTelemetrias.IsError;
                }

                if (retornoObterTelemetrias.TryGetValue(out var paginaResultado, out var _))
                {
                    // Refilled from scratch on every successful reply so stale entries from a
                    // previous job do not remain.
                    this.TelemetriasIntermitentesResumidas.Clear();
                    if (paginaResultado.Itens.Any())
                    {
                        // The page items are handed to the wrapper as an enumerable rather than
                        // copied into an array first.
                        this.TelemetriasIntermitentesResumidas.Add(
                            new ColecaoTelemetriaIntermitenteResumida(
                                paginaResultado.Itens.ToEnumerable()));
                    }
                }

                return retornoObterTelemetrias.IsError;
            }

            return false;
        }

        /// <summary>
        /// Loads the point telemetry of the selected job; true signals an error reply, false covers
        /// success, a missing value and no selected job alike.
        /// </summary>
        public async Task<bool> ObterTelemetriasPontuais()
        {
            if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null)
            {
                var comandoObterTelemetrias =
                    new ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao(
                            this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo
                               .Identidade.IdentidadeDispositivo,
                            new Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
                               .IdentidadeTrabalhoPorAplicacao(
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao
                                       .TrabalhoSelecionado.Identidade,
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade
                                       .IdentidadeTipoControlador.IdentidadeTipoAplicacao),
                            0,
                            int.MaxValue,
                            false);
                var retornoObterTelemetrias =
                    await this.bus.Send(comandoObterTelemetrias).WithSync();
                if (retornoObterTelemetrias.IsError)
                {
                    return retornoObterTelemetrias.IsError;
                }

                if (retornoObterTelemetrias.TryGetValue(out var paginaResultado, out var _))
                {
                    // Clear then conditional add keeps the collection at zero or one element.
                    this.TelemetriasPontuais.Clear();
                    if (paginaResultado.Itens.Any())
                    {
                        this.TelemetriasPontuais.Add(
                            new ColecaoTelemetriaPontual(
                                paginaResultado.Itens.ToEnumerable()));
                    }
                }

                return retornoObterTelemetrias.IsError;
            }

            return false;
        }

        /// <summary>
        /// Loads the summarized point telemetry of the selected job following the same steps as
        /// ObterTelemetriasPontuais.
        /// </summary>
        public async Task<bool> ObterTelemetriasPontuaisResumidas()
        {
            if (this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.TrabalhoSelecionado != null)
            {
                var comandoObterTelemetrias =
                    new ObterTodasTelemetriasPontualResumidaPorTrabalhoPorAplicacao(
                            this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.SessaoDoDispositivo
                               .Identidade.IdentidadeDispositivo,
                            new Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
                               .IdentidadeTrabalhoPorAplicacao(
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao
                                       .TrabalhoSelecionado.Identidade,
                                    this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Identidade
                                       .IdentidadeTipoControlador.IdentidadeTipoAplicacao),
                            0,
                            int.MaxValue,
                            false);
                var retornoObterTelemetrias =
                    await this.bus.Send(comandoObterTelemetrias).WithSync();
                if (retornoObterTelemetrias.IsError)
                {
                    return retornoObterTelemetrias.IsError;
                }

                if (retornoObterTelemetrias.TryGetValue(out var paginaResultado, out var _))
                {
                    // Previous contents are dropped only once a readable reply has arrived, so an
                    // error reply keeps the last shown data.
                    this.TelemetriasPontuaisResumidas.Clear();
                    if (paginaResultado.Itens.Any())
                    {
                        this.TelemetriasPontuaisResumidas.Add(
                            new ColecaoTelemetriaPontualResumida(
                                paginaResultado.Itens.ToEnumerable()));
                    }
                }

                return retornoObterTelemetrias.IsError;
            }

            return false;
        }

        /// <summary>
        /// Target of BotaoAbrirRelatorioControladorGeo; invoking the command runs this method.
        /// </summary>
        private void AbrirRelatorioControladorGeo()
        {
        }

        /// <summary>
        /// Single place where change notifications are raised; every setter routes through it after
        /// storing its new value.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional call makes raising safe when no view has subscribed yet, and
            // handlers run on the thread that performed the assignment.
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }

}
