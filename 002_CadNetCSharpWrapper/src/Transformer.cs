using System;
using CADImport;

namespace CadNetCSharpWrapper
{
    public static class Transformer
    {
        /// <summary>
        /// Carries the text through the matrix: its insertion point, its rotation (degrees, the
        /// direction of its baseline) and its height (the length of its upright side).
        /// </summary>
        public static void Transform(CADText text, CADMatrix mat)
        {
            double rd = CADMath.Radian(text.Rotation);
            DPoint origin = mat.PtXMat(text.Point);
            DPoint baseline = mat.PtXMat(text.Point + new DPoint(Math.Cos(rd), Math.Sin(rd), 0)).Offset(origin, false);
            DPoint upright = mat.PtXMat(text.Point + new DPoint(-Math.Sin(rd) * text.Height, Math.Cos(rd) * text.Height, 0)).Offset(origin, false);
            text.Point = origin;
            text.Rotation = MathUtil.Angle(baseline);
            text.Height = upright.Length;
        }
    }
}
