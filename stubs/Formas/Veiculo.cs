// Stand-in for the host platform's map drawing components (Solribex.Presentation.View.Components.Shapes):
// the vehicle drawn on the map with its implement and sections, and the enums of the drawing.
using System.Collections.Generic;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.Shapes.Enums;

namespace Solribex.Presentation.View.Components.Shapes.Enums
{
    public enum ImplementStatus
    {
        Active,
        Inactive
    }

    public enum ImplementType
    {
        InterSections,
        Vertical
    }

    /// <summary>How the map is seen. Both spellings of the top-down view are in use.</summary>
    public enum ViewMode
    {
        Topdown,
        TopDown = Topdown
    }
}

namespace Solribex.Presentation.View.Components.Shapes.Domain
{
    /// <summary>The vehicle on the map: its size, place, heading and the implement it pulls.</summary>
    public class Vehicle
    {
        public bool FixVechicleAtCenterInLockedNavigation { get; set; }

        public double VehicleHeight { get; set; }

        public double VehicleWidth { get; set; }

        public bool VehicleInMovement { get; set; }

        public Point2D VehiclePosition { get; set; }

        public double VehicleRotation { get; set; }

        public bool VehicleVisible { get; set; }

        public VehicleImplement Implement { get; set; }
    }

    /// <summary>The implement: a row of sections, each drawn in the active or inactive colour.</summary>
    public class VehicleImplement
    {
        public bool ImplementVisible { get; set; }

        public IList<VehicleImplementSection> ImplementSections { get; set; }

        public ImplementType ImplementType { get; set; }

        public double ImplementSectionHeight { get; set; }

        public double ImplementSectionWidth { get; set; }

        public Color ImplementSectionActiveColor { get; set; }

        public Color ImplementSectionInactiveColor { get; set; }
    }

    public class VehicleImplementSection
    {
        public ImplementStatus Status { get; set; }
    }
}
