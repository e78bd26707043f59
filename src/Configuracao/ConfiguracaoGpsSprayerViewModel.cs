/*
 * Edits the GPS serial settings of the vehicle's application device: the serial port name, the
 * baud rate and the antenna type. On start it fills the port list from the serial port factory,
 * posting the update through the synchronization context. It also loads the stored parameters from
 * the repository, filling unset values with defaults. Confirm sends a close message built from the
 * stored values, then writes and saves the new selection. It then finalizes the controller and
 * waits for it to go null, sends an open message with the new values, and initializes the
 * controller and waits for it to return. Back only leaves the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Infraestrutura;
using Solribex.Framework.Infraestrutura.Native;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.DispositivoAplicativos;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfiguracaoGpsSprayerViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Both commands wrap the private handlers below and are disposed in Dispose before the
        /// base.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SerialPortFactory serialPortFactory;
        /// <summary>
        /// Captured at construction so the port list is always changed through this context, even
        /// when the scan runs elsewhere.
        /// </summary>
        private readonly SynchronizationContext synchronizatonContext;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TipoSensorPosicao tipoAntenaSelecionado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string parametroNomeDaPortaSerial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint baundrateSelecionado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<string> portasSeriaisDetectadas = new ObservableCollection<string>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DispositivoAplicativo<ParametrosAplicativoVeiculo> dispositivoAplicativo;

        [SuppressMessage("ReSharper", "HeapView.ObjectAllocation.Evident")]
        public ConfiguracaoGpsSprayerViewModel(
            SerialPortFactory serialPortFactory,
            Bus bus,
            MessageDialog messageDialog,
            SynchronizationContext synchronizatonContext,
            NavigationController navigationController,
            ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculo
            )
            : base(bus, messageDialog, navigationController)
        {
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            this.serialPortFactory = serialPortFactory;
            this.synchronizatonContext = synchronizatonContext;
            ModeloAplicacaoControladorVeiculo = modeloAplicacaoControladorVeiculo;
            // Eleven sensor types, in the order shown, offered for the antenna choice.
            ListaTipoSimulacao = new List<TipoSensorPosicao>
            {
                TipoSensorPosicao.VelocidadeRoda1,
                TipoSensorPosicao.VelocidadeRoda2,
                TipoSensorPosicao.LevantamentoPressao3p,
                TipoSensorPosicao.Gps2,
                TipoSensorPosicao.Gps3,
                TipoSensorPosicao.Gps4,
                TipoSensorPosicao.Tilt,
                TipoSensorPosicao.Fluxo1,
                TipoSensorPosicao.Fluxo2,
                TipoSensorPosicao.RpmMotor1,
                TipoSensorPosicao.RpmMotor2
            };
            // Baud rates offered; 115200 is also the default used when the stored value is unset.
            ListaBaudratePadrao = new List<uint>{
                9600, 14400, 19200, 38400, 57600, 115200, 230400
             };
        }

        public Type TipoSimulacaoType => typeof(TipoSensorPosicao);

        public IReadOnlyCollection<TipoSensorPosicao> ListaTipoSimulacao { get; }

        public TipoSensorPosicao TipoAntenaSelecionado
        {
            get => tipoAntenaSelecionado;
            set
            {
                // Returning on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if (tipoAntenaSelecionado == value)
                    return;
                tipoAntenaSelecionado = value;
                OnPropertyChanged();
            }
        }

        public string ParametroNomeDaPortaSerial
        {
            get => parametroNomeDaPortaSerial;
            set
            {
                // Ordinal comparison, so "COM1" and "com1" count as different names; two nulls
                // count as equal.
                if (string.Equals(parametroNomeDaPortaSerial, value, StringComparison.Ordinal))
                    return;
                parametroNomeDaPortaSerial = value;                
                OnPropertyChanged();
            }
        }

        public uint BaundrateSelecionado
        {
            get => baundrateSelecionado;
            set
            {
                if (baundrateSelecionado == value)
                    return;
                baundrateSelecionado = value;
                OnPropertyChanged();
            }
        }

        public IReadOnlyCollection<uint> ListaBaudratePadrao { get; }

        public ObservableCollection<string> PortasSeriaisDetectadas
        {
            get => portasSeriaisDetectadas;
            private set
            {
                // Static object.Equals, so assigning the same instance raises nothing.
                if (Equals(PortasSeriaisDetectadas, value))
                    return;
                portasSeriaisDetectadas = value;
                OnPropertyChanged();
            }
        }
        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculo { get; }

        /// <summary>
        /// Stays null until InicializarDadosConfiguracaoGps gets a value; while null, OnRunStarting
        /// retries the load and confirming changes nothing.
        /// </summary>
        private DispositivoAplicativo<ParametrosAplicativoVeiculo> DispositivoAplicativo
        {
            get => dispositivoAplicativo;
            set
            {
                if (DispositivoAplicativo == value)
                    return;
                dispositivoAplicativo = value;
                OnPropertyChanged();
            }
        }

        public void Dispose()
        {
            comandoBtnConfirmar.Dispose();
            comandoBtnVoltar.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Both steps are guarded, so showing the screen again neither rescans ports nor reloads
        /// parameters already held; the scan is not awaited because it only posts its result.
        /// </summary>
        protected override async Task OnRunStarting(Void input)
        {
            if (PortasSeriaisDetectadas.Count == 0)
                BuscarPortaSeriais();
            if (DispositivoAplicativo == null)
                await InicializarDadosConfiguracaoGps().NoSync();
        }

        protected override Task OnRunFinishing() => Task.CompletedTask;
        /// <summary>
        /// The pop runs even when TaskAlterarSensorPreciso returns early, so confirming always
        /// leaves the screen.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {            
            await TaskAlterarSensorPreciso().WithSync();
            await NavigationController.PopAsync(this).WithSync();            
        }  
        private async Task TaskBtnVoltar()
        {       
            await NavigationController.PopAsync(this).WithSync();
        }      
        /// <summary>
        /// Names are copied into a new list and posted, so the observable collection is only
        /// touched by the callback on the synchronization context.
        /// </summary>
        private void BuscarPortaSeriais()
        {           
            var listaDeNomePortasSeriais = new List<string>();              
            listaDeNomePortasSeriais.AddRange(serialPortFactory.GetPortNames());
            synchronizatonContext.Post(AtualizarPortasSeriaisDetectadas, listaDeNomePortasSeriais);
        }
        /// <summary>
        /// Matches the object-argument callback that Post takes, so it cannot return a Task. The
        /// fixed fallback names are added only after the warning dialog is awaited, and only when
        /// the scan found none.
        /// </summary>
        private async void AtualizarPortasSeriaisDetectadas(object nomesDasPortas)
        {
            PortasSeriaisDetectadas.Clear();
            var listaDeNomePortasSeriais = (List<string>)nomesDasPortas;
            foreach (var nomeDaPorta in listaDeNomePortasSeriais)
            {
                PortasSeriaisDetectadas.Add(nomeDaPorta);
            }
            if (PortasSeriaisDetectadas.Count == 0)
            {
                await MessageDialog.ShowAsync("Nenhum porta encontrada, exibindo as portas seriais padrao", null, EventLevel.Warning).WithSync();
                PortasSeriaisDetectadas.Add("/dev/cu.usbserial-14410");
                PortasSeriaisDetectadas.Add("COM1");
                PortasSeriaisDetectadas.Add("COM2");
                PortasSeriaisDetectadas.Add("dev/ttyHSL0");
                PortasSeriaisDetectadas.Add("dev/ttyHSL1");
            }
        } 
        private async Task InicializarDadosConfiguracaoGps()
        {
            // The same device identity is passed as both identity arguments. If TryGetValue fails,
            // the selection keeps its field defaults and DispositivoAplicativo stays null.
            var consultaDispAplicativo = await RepositorioDispositivoAplicativoVeiculo.ObterOuInicializar(Bus, ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo, ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo, CancellationToken.None).WithSync();
            if (consultaDispAplicativo.TryGetValue(out var dispositivoAplicativo, out _))
            {
                DispositivoAplicativo = dispositivoAplicativo;
                // Each unset stored value falls back to a default; for example, a null Baudrate
                // shows as 115200.
                ParametroNomeDaPortaSerial = dispositivoAplicativo.Parametros.Porta ?? "/dev/cu.usbserial-1410";
                TipoAntenaSelecionado = dispositivoAplicativo.Parametros.TipoAntena ?? TipoSensorPosicao.Gps2;
                BaundrateSelecionado = dispositivoAplicativo.Parametros.Baudrate ?? 115200;
            }
        }
        private async Task TaskAlterarSensorPreciso()
        {            
            // Without a running controller or loaded parameters there is nothing to restart, so
            // nothing is sent or saved.
            if (ModeloAplicacaoControladorVeiculo.Controlador == null || DispositivoAplicativo == null)
                return;            

            // The false flag closes the current port; unset stored values fall back to the same
            // defaults the screen loaded.
            var avisoFinalizarPorta =
                await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(
                    ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                    false,
                    DispositivoAplicativo.Parametros.Porta,
                    DispositivoAplicativo.Parametros.Baudrate ?? 115200,
                    true,
                    DispositivoAplicativo.Parametros.TipoAntena ?? TipoSensorPosicao.Gps2)).WithSync();

            // A failed close is only reported; the method still saves and restarts with the new
            // values.
            if (avisoFinalizarPorta != AvisosComponenteSimulado.Sucesso)
                await MessageDialog.ShowAsync(avisoFinalizarPorta.ToString(), "Erro ao Finalizar a porta Serial", EventLevel.Warning).WithSync();

            // These writes must follow the close message, which had to be built from the previous
            // stored values; after this point the parameters hold the new selection.
            DispositivoAplicativo.Parametros.Porta = ParametroNomeDaPortaSerial;
            DispositivoAplicativo.Parametros.Baudrate = BaundrateSelecionado;
            DispositivoAplicativo.Parametros.TipoAntena = TipoAntenaSelecionado;

            // Saved before the controller restarts, so the stored parameters already match the
            // port that is opened next.
            await RepositorioDispositivoAplicativoVeiculo.Alterar(Bus, ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo, DispositivoAplicativo, CancellationToken.None).WithSync();
          
            // Polls every 100 ms on a pool thread until the controller reference becomes null.
            // StartNew with a Task-returning lambda yields a Task<Task>; the first await ends when
            // polling stops and the second awaits the completed inner task.
            ModeloAplicacaoControladorVeiculo.ComandoFinalizar.Execute(null);
            var waitFinalizar = await Task.Factory.StartNew(() =>
            {
                while (ModeloAplicacaoControladorVeiculo.Controlador != null)
                {
                    Thread.Sleep(100);
                }

                return Task.CompletedTask;
            }).WithSync();
            await waitFinalizar.WithSync();
            
            // Opens the port with the values chosen on screen, not with the stored ones read
            // above.
            var avisoInicializarPorta =
                await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(
                    ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                    true,
                    ParametroNomeDaPortaSerial,
                    BaundrateSelecionado,
                    true,
                    TipoAntenaSelecionado)).WithSync();

            if (avisoInicializarPorta != AvisosComponenteSimulado.Sucesso)
                await MessageDialog.ShowAsync(avisoInicializarPorta.ToString(), "Erro ao Inicializar a porta Serial", EventLevel.Warning).WithSync();
            
            // Mirrors the finalize wait: polls every 100 ms until a controller reference appears
            // again.
            ModeloAplicacaoControladorVeiculo.ComandoInicializar.Execute(null);
            var waitInicializar = await Task.Factory.StartNew(() =>
            {
                while (ModeloAplicacaoControladorVeiculo.Controlador == null)
                {
                    Thread.Sleep(100);
                }

                return Task.CompletedTask;
            }).WithSync();
            await waitInicializar.NoSync();
        }
    }
}
