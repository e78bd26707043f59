using System.Collections.ObjectModel;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel
{
    /// <summary>
    ///     Interface para o ModelView para os controles que herdam require Object
    /// </summary>
    public interface ISeletorModeloApresentacaoSprayer
    {
        MonitorDispositivos MonitorDispositivos { get; }
        /// <summary>
        ///     Propriedade que contem o Controle que está sendo visualizado no Content da Janela
        /// </summary>
        IModeloApresentacaoConteudoPrincipal ConteudoAtual { get; }

        /// <summary>
        ///     Propriedade que contem a coleção de respositorios que provem as interfaces para a tela
        /// </summary>
        ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }

        /// <summary>
        ///     Comando responsável por exibir Trabalho
        /// </summary>
        ICommand ExibirTrabalho { get; set; }

        /// <summary>
        ///     Comando responsável por exibir Dose
        /// </summary>
        ICommand ExibirDose { get; set; }

        /// <summary>
        ///     Comando responsável por exibir Operação
        /// </summary>
        ICommand ExibirOperacao { get; }

        /// <summary>
        ///     Comando responsável por exibir Criar Bandeira
        /// </summary>
        ICommand BotaoCriarBandeira { get; }

        /// <summary>
        ///     Comando responsável por exibir Ocultar Bandeira
        /// </summary>
        ICommand BotaoOcultarBandeira { get; }

        /// <summary>
        ///     Comando responsável por exibir Relatado
        /// </summary>
        ICommand ExibirRelatorio { get; }

        /// <summary>
        ///     Comando responsável por exibir Mostrar Ocultar Margem Bordadura
        /// </summary>
        ICommand BotaoMostrarOcultarMargemBordadura { get; }

        /// <summary>
        ///     Comando responsável por exibir configuração
        /// </summary>
        ICommand ExibirConfiguracao { get; }

        /// <summary>
        ///     Comando responsável por exibir Apagar Tiro Reto
        /// </summary>
        ICommand BotaoApagarLinhaTiroReto { get; }

        /// <summary>
        ///     Comando responsável por exibir Gerenciar Linha Curva
        /// </summary>
        ICommand BotaoGerenciarABCurva { get; }

        /// <summary>
        ///     Comando responsável por exibir Gerenciar Linha Reta
        /// </summary>
        ICommand BotaoGerenciarABReta { get; }

        /// <summary>
        ///     Comando responsável por exibir visão de navegação
        /// </summary>
        ICommand ExibirNavegacao { get; }

        /// <summary>
        ///     Comando responsável por exibir Realinhar
        /// </summary>
        ICommand BotaoRealinhar { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Voltar Menu
        /// </summary>
        ICommand BotaoVoltarMenu { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Criar Bordadura
        /// </summary>
        ICommand BotaoCriarBordadura { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Ocultar Bordadura
        /// </summary>
        ICommand BotaoOcultarBordadura { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Ponto A
        /// </summary>
        ICommand BotaoPontoA { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Bordadura
        /// </summary>
        ICommand BotaoBordadura { get; }

        /// <summary>
        ///     Comando responsável por exibir Recortar
        /// </summary>
        ICommand BotaoTesoura { get; }

        /// <summary>
        ///     Comando responsável por exibir Realinhar Bordadura
        /// </summary>
        ICommand BotaoRealinharBordadura { get; }

        /// <summary>
        ///     Comando responsável por exibir Bussola
        /// </summary>
        ICommand BotaoBussola { get; }

        /// <summary>
        ///     Comando responsável por exibir Manobra
        /// </summary>
        ICommand BotaoReajustar { get; }

        /// <summary>
        ///     Comando responsável por exibir Alinhar Tiro Reto
        /// </summary>
        ICommand BotaoAlinharTiroReto { get; }

        /// <summary>
        ///     Comando responsável por exibir Gravar Tiro Curva Livre
        /// </summary>
        ICommand BotaoGravarCurvaLivre { get; }

        /// <summary>
        ///     Comando responsável por exibir Curva AB
        /// </summary>
        ICommand BotaoCurvaAB { get; }

        /// <summary>
        ///     Comando responsável por exibir Reta AB
        /// </summary>
        ICommand BotaoRetaAB { get; }

        /// <summary>
        ///     Comando responsável por exibir Curva Livre
        /// </summary>
        ICommand BotaoCurvaLivre { get; }

        /// <summary>
        ///     Comando responsável por exibir Ponto B
        /// </summary>
        ICommand BotaoPontoB { get; }

        /// <summary>
        ///     Comando responsável por exibir Bandeira
        /// </summary>
        ICommand BotaoBandeira { get; }

        /// <summary>
        ///     Comando responsável por exibir Botão Power
        /// </summary>
        ICommand BotaoPower { get; }

        /// <summary>
        ///     Comando responsável por exibir Voltar
        /// </summary>
        ICommand Voltar { get; }

        /// <summary>
        ///     Comando responsável por exibir Sair
        /// </summary>
        ICommand Sair { get; set; }

        /// <summary>
        ///     Comando responsável por exibir Botão de Marcar
        /// </summary>
        ICommand BotaoMarcar { get; }

        /// <summary>
        ///     Enum que define as telas desta aplicação
        /// </summary>
        EnumTiposDeTelas EnumTiposDeTelas { get; set; }
    }
}
