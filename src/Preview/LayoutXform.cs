using System.Windows;
using System.Printing;
using Microsoft.Win32;

namespace Preview
{
    /// <summary>
    /// Holds a 2D affine matrix in row-vector form, so a point maps as x' = x*eM11 + y*eM21 + eDx
    /// and y' = x*eM12 + y*eM22 + eDy. Each operation is appended after the ones already held.
    /// </summary>
    class LayoutXform
    {
        #region eM11, eM12, eM21, eM22, eDx, eDy

        double _eM11;
        double _eM12;
        double _eM21;
        double _eM22;
        double _eDx;
        double _eDy;

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Create a LayoutXform set to the identity
        /// </summary>

        public LayoutXform()
        {
            Reset();
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Reset the LayoutXform elements to their defaults
        /// </summary>

        public void Reset()
        {
            _eM11 = 1.0;
            _eM12 = 0.0;
            _eM21 = 0.0;
            _eM22 = 1.0;
            _eDx = 0.0;
            _eDy = 0.0;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Append a translation onto the LayoutXform
        /// </summary>
        /// <param name="x">The translation in the x direction</param>
        /// <param name="y">The translation in the y direction</param>

        public void Translate(double x, double y)
        {
            // Appending a shift moves only the offset, so it is applied after any earlier scale or
            // turn.
            _eDx += x;
            _eDy += y;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Append a scale onto the LayoutXform
        /// </summary>
        /// <param name="x">The scale in the x direction</param>
        /// <param name="y">The scale in the y direction</param>

        public void Scale(double x, double y)
        {
            // The offset is scaled too, so an earlier shift is stretched. For example,
            // Translate(10, 0) then Scale(2, 2) leaves eDx at 20.
            _eM11 *= x;
            _eM12 *= y;
            _eM21 *= x;
            _eM22 *= y;
            _eDx *= x;
            _eDy *= y;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Append a rotation onto the LayoutXform
        /// </summary>
        /// <param name="s">The sine of the rotation angle</param>
        /// <param name="c">The cosine of the rotation angle</param>

        public void Rotate(double s, double c)
        {
            // The old values are copied first because each new element reads both old columns.
            // Updating in place would mix new and old values.
            double m11 = _eM11;
            double m12 = _eM12;
            double m21 = _eM21;
            double m22 = _eM22;
            double dx = _eDx;
            double dy = _eDy;
            // The s and c pair is taken as given. If s*s + c*c is not 1, the turn also scales the
            // result.
            _eM11 = m11 * c - m12 * s;
            _eM12 = m11 * s + m12 * c;
            _eM21 = m21 * c - m22 * s;
            _eM22 = m21 * s + m22 * c;
            _eDx = dx * c - dy * s;
            _eDy = dx * s + dy * c;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Append a angle onto the LayoutXform
        /// </summary>
        /// <param name="a">angle</param>

        public void Rotate(int a)
        {
            double sinA, cosA;
            // Adding 360 keeps the remainder non-negative for angles from -360 upward. For
            // example, -90 is handled as 270.
            switch ((a + 360) % 360)
            {
                // convert an integer angle into sin and cos
                case 270:
                    sinA = -1;
                    cosA = 0;
                    break;

                case 180:
                    sinA = 0;
                    cosA = -1;
                    break;

                case 90:
                    sinA = 1;
                    cosA = 0;
                    break;

                case 0:
                    sinA = 0;
                    cosA = 1;
                    break;

                // Any angle that is not a right angle lands here and leaves the matrix unturned.
                default:
                    // we shouldn't fall through to here
                    sinA = 0;
                    cosA = 1;
                    break;
            }
            Rotate(sinA, cosA);
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Elements of the LayoutXform matrix
        /// </summary>

        public double eM11
        {
            get { return _eM11; }
        }

        public double eM12
        {
            get { return _eM12; }
        }

        public double eM21
        {
            get { return _eM21; }
        }

        public double eM22
        {
            get { return _eM22; }
        }

        public double eDx
        {
            get { return _eDx; }
        }

        public double eDy
        {
            get { return _eDy; }
        }

        #endregion
    }
}
