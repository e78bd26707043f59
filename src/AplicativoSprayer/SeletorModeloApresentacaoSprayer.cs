using System.Collections.ObjectModel;
using System.Windows.Input;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
    /// <summary>
    /// This contract repeats ConteudoAtual, ConteudosPrincipais, MonitorDispositivos, Voltar and
    /// several display commands from ISeletorModeloApresentacaoSprayer, but it does not inherit
    /// from it. A class that implements both must satisfy each one separately, and a change to one
    /// interface does not carry over to the other. Every member here can only be read, so the
    /// commands and the device monitor are fixed by the implementer. The four alteration commands
    /// take no typed argument. Which section or state they act on can only come through the object
    /// passed to ICommand.Execute, so the caller and the implementation must agree on that
    /// parameter.
    /// </summary>
    public interface SeletorModeloApresentacaoSprayer
    {
        /// <summary>
        ///     Propriedade que contem o Controle que está sendo visualizado no Content da Janela
        /// </summary>
        IModeloApresentacaoConteudoPrincipal ConteudoAtual { get; }

        /// <summary>
        ///     Propriedade que contem a coleção de respositorios que provem as interfaces para a tela
        /// </summary>
        ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }

        /// <summary>
        ///     Comando responsável por exibir as configurações de cada seção
        /// </summary>
        ICommand ConfigurarSecaoPulverizacao { get; }

        /// <summary>
        ///     Comando responsável por exibir Voltar
        /// </summary>
        ICommand Voltar { get; }

        /// <summary>
        ///     Comando responsável por exibir Indicadores
        /// </summary>
        ICommand ExibirIndicadores { get; }

        /// <summary>
        ///     Comando responsável por exibir Operação
        /// </summary>
        ICommand ExibirOperacao { get; }

        /// <summary>
        ///     Comando responsável por exibir visão de navegação
        /// </summary>
        ICommand ExibirNavegacao { get; }

        /// <summary>
        ///     Comando responsável por exibir configuração
        /// </summary>
        ICommand ExibirConfiguracao { get; }

        /// <summary>
        ///     Comando responsável por exibir Relatado
        /// </summary>
        ICommand ExibirRelatorio { get; }

        /// <summary>
        ///     Propriedade que mantém unificada a relação de dispositivos e seus estados
        /// </summary>
        MonitorDispositivos MonitorDispositivos { get; }

        /// <summary>
        /// Inicializa o pulverizador
        /// </summary>
       ICommand ComandoInicializar { get; }


        /// <summary>
        /// Finaliza o pulverizador
        /// </summary>
        ICommand ComandoFinalizar { get; }

        /// <summary>
        /// Comando que da espaço para alterar o estado de todas as seções
        /// </summary>

        ICommand ComandoAlterarCorteSecao { get; }

        /// <summary>
        /// Comando que da espaço para alterar o estado de todas as seções
        /// </summary>
        ICommand ComandoAlterarComando { get; }

        /// <summary>
        /// Comando que da espaço para alterar o estado de todas as seções
        /// </summary>
        ICommand ComandoAlteraStatus { get; }

        /// <summary>
        /// Comando que da espaço para alterar o estado de uma seção
        /// </summary>
        ICommand ComandoAlteraStatusSecao { get; }
    }
}
