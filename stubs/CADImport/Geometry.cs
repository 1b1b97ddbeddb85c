// Stand-in for the CAD import library's geometry types (DPoint, DRect, CADMatrix, Axes, CADMath):
// only what CadNetCS and its own classes call. Matrices act on row vectors: p' = p × M.
using System;

#pragma warning disable CS0659, CS0660, CS0661

namespace CADImport
{
    public enum Axes
    {
        X,
        Z
    }

    public static class CADMath
    {
        public static double Radian(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }

    public struct DPoint
    {
        public double X;
        public double Y;
        public double Z;

        public static readonly DPoint Empty = new DPoint(0, 0, 0);

        public DPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        public void Scale(double x, double y, double z)
        {
            X *= x;
            Y *= y;
            Z *= z;
        }

        public void Scale(DPoint scale)
        {
            Scale(scale.X, scale.Y, scale.Z);
        }

        /// <summary>
        /// The sum (add) or the difference (this minus p) of the two points.
        /// </summary>
        public DPoint Offset(DPoint p, bool add)
        {
            double sign = add ? 1.0 : -1.0;
            return new DPoint(X + sign * p.X, Y + sign * p.Y, Z + sign * p.Z);
        }

        public DPoint XMat(CADMatrix mat)
        {
            return mat.PtXMat(this);
        }

        /// <summary>
        /// Turns the point about the origin in the XY plane, counter-clockwise by degrees.
        /// </summary>
        public DPoint Rotate(double degrees)
        {
            double rd = CADMath.Radian(degrees);
            return new DPoint(X * Math.Cos(rd) - Y * Math.Sin(rd), X * Math.Sin(rd) + Y * Math.Cos(rd), Z);
        }

        public static double Distance(DPoint a, DPoint b)
        {
            return a.Offset(b, false).Length;
        }

        public static DPoint UnitPos(DPoint p)
        {
            double length = p.Length;
            return length == 0 ? p : new DPoint(p.X / length, p.Y / length, p.Z / length);
        }

        public static DPoint operator +(DPoint a, DPoint b)
        {
            return a.Offset(b, true);
        }

        public static bool operator ==(DPoint a, DPoint b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(DPoint a, DPoint b)
        {
            return !(a == b);
        }
    }

    public struct DRect
    {
        internal DPoint Min;
        internal DPoint Max;

        public DPoint Center
        {
            get { return new DPoint((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2); }
        }
    }

    public class CADMatrix
    {
        public double[,] Data = new double[4, 4];

        public CADMatrix()
        {
            IdentityMat();
        }

        public CADMatrix(double[,] data)
        {
            Data = (double[,])data.Clone();
        }

        /// <summary>
        /// A counter-clockwise turn by degrees about the axis.
        /// </summary>
        public CADMatrix(Axes axis, double degrees) : this()
        {
            int i = axis == Axes.X ? 1 : 0, j = i + 1;
            double rd = CADMath.Radian(degrees);
            Data[i, i] = Math.Cos(rd);
            Data[j, j] = Math.Cos(rd);
            Data[i, j] = Math.Sin(rd);
            Data[j, i] = -Math.Sin(rd);
        }

        public CADMatrix(DPoint scale, DPoint offset) : this()
        {
            Data[0, 0] = scale.X;
            Data[1, 1] = scale.Y;
            Data[2, 2] = scale.Z;
            Data[3, 0] = offset.X;
            Data[3, 1] = offset.Y;
            Data[3, 2] = offset.Z;
        }

        public static CADMatrix Identity
        {
            get { return new CADMatrix(); }
        }

        public void IdentityMat()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Data[i, j] = i == j ? 1.0 : 0.0;
                }
            }
        }

        public bool IsZero()
        {
            foreach (double d in Data)
            {
                if (d != 0) return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            CADMatrix other = obj as CADMatrix;
            if (other == null) return false;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (Data[i, j] != other.Data[i, j]) return false;
                }
            }
            return true;
        }

        public object Clone()
        {
            return new CADMatrix(Data);
        }

        public static CADMatrix MatByScales(double x, double y, double z)
        {
            return new CADMatrix(new DPoint(x, y, z), DPoint.Empty);
        }

        /// <summary>
        /// Moves the matrix's translation by the offset.
        /// </summary>
        public static void MatOffset(CADMatrix mat, DPoint offset)
        {
            mat.Data[3, 0] += offset.X;
            mat.Data[3, 1] += offset.Y;
            mat.Data[3, 2] += offset.Z;
        }

        /// <summary>
        /// The matrix that applies a, then b.
        /// </summary>
        public static CADMatrix MatXMat(CADMatrix a, CADMatrix b)
        {
            CADMatrix result = new CADMatrix();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a.Data[i, k] * b.Data[k, j];
                    }
                    result.Data[i, j] = sum;
                }
            }
            return result;
        }

        public static CADMatrix AffineMatXMat(CADMatrix a, CADMatrix b)
        {
            return MatXMat(a, b);
        }

        public DPoint PtXMat(DPoint p)
        {
            return new DPoint(
                p.X * Data[0, 0] + p.Y * Data[1, 0] + p.Z * Data[2, 0] + Data[3, 0],
                p.X * Data[0, 1] + p.Y * Data[1, 1] + p.Z * Data[2, 1] + Data[3, 1],
                p.X * Data[0, 2] + p.Y * Data[1, 2] + p.Z * Data[2, 2] + Data[3, 2]);
        }

        /// <summary>
        /// This matrix followed by a scale.
        /// </summary>
        public CADMatrix Scale(DPoint scale)
        {
            return MatXMat(this, new CADMatrix(scale, DPoint.Empty));
        }

        /// <summary>
        /// This matrix followed by a move.
        /// </summary>
        public CADMatrix Translate(DPoint offset)
        {
            return MatXMat(this, new CADMatrix(new DPoint(1, 1, 1), offset));
        }
    }
}
