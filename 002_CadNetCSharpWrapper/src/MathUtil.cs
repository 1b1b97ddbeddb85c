using System;
using CADImport;

namespace CadNetCSharpWrapper
{
    public static class MathUtil
    {
        private const double Tolerance = 1e-9;

        public static bool IsZero(double value)
        {
            return Math.Abs(value) < Tolerance;
        }

        public static bool IsEqual(double a, double b)
        {
            return IsZero(a - b);
        }

        /// <summary>
        /// The direction of the vector in degrees, in [0, 360).
        /// </summary>
        public static double Angle(DPoint p)
        {
            double angle = Math.Atan2(p.Y, p.X) * 180.0 / Math.PI;
            angle = angle < 0 ? angle + 360.0 : angle;
            return angle >= 360.0 ? angle - 360.0 : angle;
        }

        /// <summary>
        /// The arc of a polyline segment from p1 to p2 whose bulge is the tangent of a quarter of
        /// its included angle: counter-clockwise from p1 for a positive bulge, clockwise for a
        /// negative one. Angles are in degrees. The radius is 0 where no arc can be built.
        /// </summary>
        public static CADArc ArcFromBulge(DPoint p1, DPoint p2, double bulge)
        {
            CADArc arc = new CADArc();
            DPoint chord = p2.Offset(p1, false);
            if (IsZero(chord.Length) || IsZero(bulge))
            {
                return arc;
            }
            // The centre lies left of the chord (seen from p1) by (1 - b²) / (4b) of its length.
            double k = (1 - bulge * bulge) / (4 * bulge);
            arc.Point = new DPoint((p1.X + p2.X) / 2 - chord.Y * k, (p1.Y + p2.Y) / 2 + chord.X * k, p1.Z);
            arc.Radius = chord.Length * (1 + bulge * bulge) / (4 * Math.Abs(bulge));
            double angle1 = Angle(p1.Offset(arc.Point, false));
            double angle2 = Angle(p2.Offset(arc.Point, false));
            arc.StartParam = bulge > 0 ? angle1 : angle2;
            arc.EndParam = bulge > 0 ? angle2 : angle1;
            return arc;
        }
    }
}
