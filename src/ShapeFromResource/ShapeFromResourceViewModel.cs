using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Login.Aplicacao.Login;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.Shapes.Domain;
using Solribex.Presentation.View.Components.Shapes.Enums;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ShapeFromResource
{
    public class ShapeFromResourceViewModel : INotifyPropertyChanged
    {
        private SessaoUsuario sessaoUsuario;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool DrawGrid { get; set; }
        public bool MultiShape { get; set; }
        public double PerspectiveInclination { get; set; }
        public ObservableCollection<object> Points { get; set; }
        private ObservableCollection<ShapeMap> shapes;
        public ObservableCollection<ShapeMap> Shapes
        {
            get { return shapes; }
            set { if (value != shapes) { shapes = value; } OnPropertyChanged(new PropertyChangedEventArgs(nameof(Shapes))); }
        }
        public Vehicle Vehicle { get; set; }
        public double ViewHeight { get; set; }
        public ViewMode ViewMode { get; set; }
        public double ViewWidth { get; set; }
        public double Zoom { get; set; }

        public ShapeFromResourceViewModel()
        {
            Shapes = new ObservableCollection<ShapeMap>();
        }

        public void Run(SessaoUsuario sessaoUsuario)
        {
            this.sessaoUsuario = sessaoUsuario;
        }

        public void InitializeData()
        {
            var implementSections = new List<VehicleImplementSection>();

            DrawGrid = true;

            implementSections.Add(new VehicleImplementSection()
            {
                Status = ImplementStatus.Active
            });

            Vehicle = new Vehicle
            {
                FixVechicleAtCenterInLockedNavigation = true,
                VehicleHeight = 5,
                VehicleWidth = 3,
                VehicleInMovement = false,
                VehiclePosition = new Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D(0, 0),
                VehicleRotation = 0,
                VehicleVisible = true,
                Implement = new VehicleImplement()
                {
                    ImplementVisible = true,
                    ImplementSections = implementSections,
                    ImplementType = ImplementType.InterSections,
                    ImplementSectionHeight = 1,
                    ImplementSectionWidth = 1,
                    ImplementSectionActiveColor = Solribex.Mathematics.Model.Drawing.Color.FromArgb(0, 255, 0),
                    ImplementSectionInactiveColor = Solribex.Mathematics.Model.Drawing.Color.FromArgb(255, 0, 0)
                }
            };

            Vehicle.Implement.ImplementSections = implementSections;

            MultiShape = false;
            PerspectiveInclination = 0;
            Points = new ObservableCollection<object>();
            ViewHeight = 30;
            ViewMode = ViewMode.Topdown;
            ViewWidth = 50;
            Zoom = 0;


            shapes.Clear();
            var allShapes = sessaoUsuario.PlanejamentoTrabalho.MapasPlanejamentoTrabalho.Where(x => x.Mapa != null).Select(x => x.Mapa).ToList();
            foreach (var shape in allShapes)
                shapes.Add(shape);
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.4.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged.Invoke(this, eventArgs);
            }
        }
    }
}
