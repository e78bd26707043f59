/*
 * Holds the view settings and the shape list that a map view binds to, filled from the logged-in
 * user's work plan. Run stores the session, and InitializeData must follow it. InitializeData sets
 * fixed vehicle and view defaults, then refills Shapes with every plan map that has one. Change
 * notifications are woven in by the PropertyChanged attribute, not raised by hand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Solribex.Aplicacao.Login.Aplicacao.Login;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.Shapes.Domain;
using Solribex.Presentation.View.Components.Shapes.Enums;

namespace Solribex.Aplicacao.Irrigacao.Irrigation.Core.ViewModel.ShapeFromResource
{
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class ShapeFromResourceViewModel : INotifyPropertyChanged
    {
        private SessaoUsuario sessaoUsuario;
        /// <summary>
        /// Backing field shared by the Shapes property and InitializeData, which edits it in place.
        /// </summary>
        private ObservableCollection<ShapeMap> shapes;

        public ShapeFromResourceViewModel()
        {
            // Created up front so InitializeData can clear it straight away, and so bindings
            // attach to a single instance.
            Shapes = new ObservableCollection<ShapeMap>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool DrawGrid { get; set; }
        public bool MultiShape { get; set; }
        public double PerspectiveInclination { get; set; }
        public ObservableCollection<object> Points { get; set; }

        public ObservableCollection<ShapeMap> Shapes
        {
            get => shapes;
            set
            {
                // Only a different instance is stored, so assigning the current collection changes
                // nothing.
                if (value != shapes)
                {
                    shapes = value;
                }
            }
        }

        public Vehicle Vehicle { get; set; }
        public double ViewHeight { get; set; }
        public ViewMode ViewMode { get; set; }
        public double ViewWidth { get; set; }
        public double Zoom { get; set; }

        public void Run(SessaoUsuario sessaoUsuario)
        {
            // Kept for InitializeData, which reads the work plan from it. Calling InitializeData
            // before Run throws, because this field is still null.
            this.sessaoUsuario = sessaoUsuario;
        }

        public void InitializeData()
        {
            var sections = new List<VehicleImplementSection>();

            DrawGrid = true;

            // The implement gets a single section, which starts inactive.
            sections.Add(new VehicleImplementSection {  Status = ImplementStatus.Inactive });

            // A stationary 5 by 3 vehicle at the origin with rotation 0, with its implement shown.
            Vehicle = new Vehicle
            {
                FixVechicleAtCenterInLockedNavigation = true,
                VehicleHeight = 5d,
                VehicleWidth = 3d,
                VehicleInMovement = false,
                VehiclePosition = new Point2D(0, 0),
                VehicleRotation = 0,
                VehicleVisible = true,
                Implement = new VehicleImplement
                {
                    ImplementVisible = true,
                    ImplementSections = sections,
                    ImplementType = ImplementType.Vertical,
                    ImplementSectionHeight = 1,
                    ImplementSectionWidth = 1,
                    ImplementSectionActiveColor = Color.FromArgb(0, 255, 0),
                    ImplementSectionInactiveColor = Color.FromArgb(255, 0, 0)
                }
            };

            Vehicle.Implement.ImplementSections = sections;
            MultiShape = false;
            PerspectiveInclination = 0d;
            Points = new ObservableCollection<object>();
            ViewHeight = 30d;
            ViewMode = ViewMode.TopDown;
            ViewWidth = 50d;
            Zoom = 0d;

            // Cleared and refilled in place rather than replaced, so views bound to Shapes get
            // Clear and Add notifications on the same collection.
            shapes.Clear();

            // Todos os MapasPlanejamentoTrabalho, que possuem mapa, são adicionados como Shapes ao MapControl
            foreach (var shape in sessaoUsuario.PlanejamentoTrabalho.MapasPlanejamentoTrabalho.Where(x => x.Mapa != null).Select(x => x.Mapa).ToList())
            {
                shapes.Add(shape);
            }
        }
    }
}
