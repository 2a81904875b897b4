// Stands in for Steema TeeChart: the pie, line and bar series that the pie and cartesian charts of forms build. Like the
// other series they keep the values and labels they are given; nothing is drawn.
namespace Steema.TeeChart.Styles
{
    public class Pie : Series
    {
        public int AngleSize { get; set; } = 360;

        public int RotationAngle { get; set; }
    }

    public class Line : Series
    {
    }

    public class Bar : Series
    {
    }
}
