/*
 * Holds the bindable state of a central navigation screen: the sprayer and tank-node view models
 * handed in at construction, a sprayer configuration, speed readings and limits, two operation
 * goal indices and two grid flags. Every property follows one pattern. The setter returns early
 * when the new value equals the stored one, and otherwise stores it and raises PropertyChanged
 * with the property's own name, so bound views refresh only on real changes. No member reads
 * another, so the properties can be set in any order.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solribex.Aplicacao.Irrigacao.Irrigation.Core.ViewModel.ComponenteIrrigacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Application;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus
{
    public class ConteudoCentralNavegacaoIsoBusViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
    {
        private readonly NavigationController navigationController;
        private int velocidadeAtual;
        private ConfiguracaoSprayer configuracaoSprayer;
        private SprayerViewModel sprayerViewModel;
        private float velocidadeMaxima;
        private float velocidadeMinima;
        private ModeloApresentacaoIndiceMetaOperacao areaTrabalhadaIndice;
        private ModeloApresentacaoIndiceMetaOperacao rendimentoIndice;

        /// <summary>
        /// Assigns through the property setters rather than the fields, so each assignment raises
        /// PropertyChanged, but no handler can be attached while the constructor runs, so those
        /// events reach no one.
        /// </summary>
        public ConteudoCentralNavegacaoIsoBusViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            NodoTanquePulverizacaoViewModel nodoTanquePulverizacaoViewModel, SprayerViewModel sprayerViewModel)
        {
            SprayerViewModel = sprayerViewModel;
            this.navigationController = navigationController;
            NodoTanquePulverizacaoViewModel = nodoTanquePulverizacaoViewModel;
        }

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                // Equals(object, object) is true when both are null or the same reference, and
                // otherwise uses the type's Equals override, so an equal but distinct object also
                // skips the notification.
                if (Equals(configuracaoSprayer, value))
                {
                    return;
                }
                configuracaoSprayer = value;
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SprayerViewModel SprayerViewModel
        {
            get => sprayerViewModel;
            set
            {
                if (Equals(sprayerViewModel, value))
                {
                    return;
                }
                sprayerViewModel = value;
                RaisePropertyChanged();
            }
        }

        public float VelocidadeMaxima
        {
            get => velocidadeMaxima;
            set
            {
                // Exact float comparison: going from 1.0f to 1.0000001f counts as a change and
                // notifies, while NaN never equals itself, so assigning NaN notifies every time.
                if (velocidadeMaxima == value)
                {
                    return;
                }
                velocidadeMaxima = value;
                RaisePropertyChanged();
            }
        }

        public float VelocidadeMinima
        {
            get => velocidadeMinima;
            set
            {
                if (velocidadeMinima == value)
                {
                    return;
                }
                velocidadeMinima = value;
                RaisePropertyChanged();
            }
        }

       

        public ModeloApresentacaoIndiceMetaOperacao AreaTrabalhadaIndice
        {
            get => areaTrabalhadaIndice;
            set
            {
                if (Equals(areaTrabalhadaIndice, value))
                {
                    return;
                }
                areaTrabalhadaIndice = value;
                RaisePropertyChanged();
            }
        }

        public ModeloApresentacaoIndiceMetaOperacao RendimentoIndice
        {
            get => rendimentoIndice;
            set
            {
                if (Equals(rendimentoIndice, value))
                {
                    return;
                }
                rendimentoIndice = value;
                RaisePropertyChanged();
            }
        }
        public int VelocidadeAtual
        {
            get => velocidadeAtual;
            set
            {
                if (velocidadeAtual == value)
                {
                    return;
                }
                velocidadeAtual = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts true, so a view bound to GridVista shows the grid before any setter runs;
        /// GridFechar starts false.
        /// </summary>
        private bool gridVista = true;

        public bool GridVista
        {
            get => gridVista;
            set
            {
                if (gridVista == value)
                {
                    return;
                }
                gridVista = value;
                RaisePropertyChanged();
            }
        }

        private bool gridFechar;

        public bool GridFechar
        {
            get => gridFechar;
            set
            {
                if (gridFechar == value)
                {
                    return;
                }
                gridFechar = value;
                RaisePropertyChanged();
            }
        }

        private NodoTanquePulverizacaoViewModel nodoTanquePulverizacaoViewModel;

        public NodoTanquePulverizacaoViewModel NodoTanquePulverizacaoViewModel
        {
            get => nodoTanquePulverizacaoViewModel;
            set
            {
                if (Equals(nodoTanquePulverizacaoViewModel, value))
                {
                    return;
                }
                nodoTanquePulverizacaoViewModel = value;
                RaisePropertyChanged();
            }
        }
    

        /// <summary>
        /// Releases nothing, because this class creates no commands and subscribes to no events of
        /// its own.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// CallerMemberName fills prop with the calling property's name, for example
        /// VelocidadeAtual, so setters pass no argument; the null-conditional invoke reads the
        /// handler once and does nothing when no view has subscribed.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
