namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Blurs a bitmap in place with a Gaussian kernel of the given radius (sigma a third of it),
    /// across then down; a radius below 1 leaves it as it is.
    /// </summary>
    internal static class GaussianBlur
    {
        public static void Blur(this Bitmap image, int radius)
        {
            if (radius < 1)
                return;

            double sigma = radius / 3.0;
            var kernel = new double[radius * 2 + 1];
            double sum = 0;
            for (int i = -radius; i <= radius; i++)
            {
                kernel[i + radius] = Math.Exp(-(i * i) / (2 * sigma * sigma));
                sum += kernel[i + radius];
            }
            for (int i = 0; i < kernel.Length; i++)
                kernel[i] /= sum;

            var rect = new Rectangle(0, 0, image.Width, image.Height);
            BitmapData data = image.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            try
            {
                int w = image.Width, h = image.Height;
                var pixels = new byte[data.Stride * h];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                var pass = new byte[pixels.Length];
                Pass(pixels, pass, w, h, kernel, radius, 4, data.Stride);
                Pass(pass, pixels, h, w, kernel, radius, data.Stride, 4);
                Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            }
            finally
            {
                image.UnlockBits(data);
            }
        }

        /// <summary>
        /// One direction of the blur: along each line (step apart), every pixel becomes the
        /// kernel-weighted mean of its neighbours, the edge pixel standing in past the ends.
        /// </summary>
        private static void Pass(byte[] src, byte[] dst, int length, int lines, double[] kernel, int radius, int step, int lineStep)
        {
            for (int line = 0; line < lines; line++)
            {
                int lineStart = line * lineStep;
                for (int x = 0; x < length; x++)
                {
                    double b = 0, g = 0, r = 0, a = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        int xi = Math.Min(length - 1, Math.Max(0, x + k));
                        int p = lineStart + xi * step;
                        double weight = kernel[k + radius];
                        // Colour is weighted by alpha, so transparent pixels add no colour.
                        double pa = src[p + 3] * weight;
                        b += src[p] * pa;
                        g += src[p + 1] * pa;
                        r += src[p + 2] * pa;
                        a += pa;
                    }
                    int o = lineStart + x * step;
                    dst[o + 3] = (byte)Math.Round(a);
                    dst[o] = a > 0 ? (byte)Math.Round(b / a) : (byte)0;
                    dst[o + 1] = a > 0 ? (byte)Math.Round(g / a) : (byte)0;
                    dst[o + 2] = a > 0 ? (byte)Math.Round(r / a) : (byte)0;
                }
            }
        }
    }
}
