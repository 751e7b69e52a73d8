/*
 * Paints a brushed-metal panel into a caller's Graphics. MakePath builds the outline, optionally
 * with a rounded notch dipping down from the middle of the top edge, and can emit just the top,
 * bottom or sides. DrawMetalPanel clips to the full outline, fills it with a texture from
 * GenerateBrushedAluminum, then strokes the top and bottom parts of the outline with stacked
 * translucent pens for a highlight and a shadow. The texture is a static bitmap shared by all
 * callers; it is rebuilt from random specks smeared by DoVerticalMotionBlur only when a requested
 * size exceeds it.
 */
using DORLATIX.Controls.Gauges.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    internal static class MetalPanel
    {
        /// <summary>
        /// Starts as the embedded resource and is replaced, and disposed, once a larger size is
        /// requested.
        /// </summary>
        private static Bitmap _AluminumMaterial = Resources.aluminum2048x2048;

        /// <summary>
        /// Bit flags so parts can be combined; Full sets all three.
        /// </summary>
        public enum PathPortion
        {
            Top = 1,
            Bottom = 2,
            Sides = 4,
            Full = Top | Bottom | Sides,
        }

        /// <summary>
        /// Segments are appended in the order top, right side, bottom, left side, so Full traces
        /// one continuous closed loop, while Top or Bottom alone gives an open stroke.
        /// </summary>
        public static GraphicsPath MakePath(Rectangle region, PathPortion portion, bool doDip)
        {
            GraphicsPath path = new GraphicsPath();
            int extL = 0;
            // Depth of the dip below the top edge, in pixels.
            int extR = 45;
            int extY = region.Top;
            int dipWidth = 315;
            int dipHeight = 0;
            int dipWidthOffset = dipWidth + 50;
            // Centres the notch: for Left 0, Right 1000 and Top 0, extL is 500 - 365/2 = 318, and
            // the path runs flat to x 318, curves down to y 45 by x 393, runs flat to x 633, and
            // curves back up to y 0 at x 683.
            extL = (region.Left + region.Right) / 2 - dipWidthOffset / 2;

            if (portion.HasFlag(PathPortion.Top))
            {
                if (doDip)
                {
                    path.AddLine(new Point(region.Left, region.Top), new Point(extL, extY));
                    path.AddBezier(new Point(extL, extY), new Point(extL + 25, extY), new Point(extL + 25, extY),
                        new Point(extL + 25, extY + 25));
                    path.AddBezier(new Point(extL + 25, extY + 25), new Point(extL + 25, extY + extR),
                        new Point(extL + 25, extY + extR), new Point(extL + 75, extY + extR));
                    path.AddLine(new Point(extL + 75, extY + extR),
                        new Point(extL + dipWidth + dipHeight, extY + extR));
                    path.AddBezier(new Point(extL + dipWidth + dipHeight, extY + extR),
                        new Point(extL + dipWidth + dipHeight + 10, extY + extR),
                        new Point(extL + dipWidth + dipHeight + 25, extY + extR),
                        new Point(extL + dipWidth + dipHeight + 25, extY + 25));
                    path.AddBezier(new Point(extL + dipWidth + dipHeight + 25, extY + 25),
                        new Point(extL + dipWidth + dipHeight + 25, extY), new Point(extL + dipWidth + dipHeight + 25, extY),
                        new Point(extL + dipWidth + dipHeight + 50, extY));
                    path.AddLine(new Point(extL + dipWidth + dipHeight + 50, extY), new Point(region.Right, extY));
                }
                else
                {
                    path.AddLine(region.Left, region.Top, region.Right, region.Top);
                }
            }

            if (portion.HasFlag(PathPortion.Sides))
            {
                // extY equals region.Top, so the side begins where the top line ends.
                path.AddLine(new Point(region.Right, extY), new Point(region.Right, region.Bottom));
            }

            if (portion.HasFlag(PathPortion.Bottom))
            {
                path.AddLine(new Point(region.Right, region.Bottom), new Point(region.Left, region.Bottom));
            }

            // The left side runs from the bottom-left corner back up, continuing on from where the
            // bottom line ended.
            if (portion.HasFlag(PathPortion.Sides))
            {
                path.AddLine(new Point(region.Left, region.Bottom), new Point(region.Left, region.Top));
            }

            return path;
        }

        /// <summary>
        /// Reuses the cached bitmap when it is at least as large in both directions; otherwise
        /// builds one 1.5 times the request, e.g. 600x450 for 400x300, so somewhat larger later
        /// requests still reuse it. The returned bitmap is the shared cache, so callers must not
        /// dispose it.
        /// </summary>
        private static Bitmap GenerateBrushedAluminum(Size size)
        {
            if (_AluminumMaterial == null || _AluminumMaterial.Width < size.Width ||
                _AluminumMaterial.Height < size.Height)
            {
                if (_AluminumMaterial != null)
                {
                    // Runs for the embedded resource too, the first time it is outgrown.
                    _AluminumMaterial.Dispose();
                }

                _AluminumMaterial = new Bitmap((int)(size.Width * 1.5f), (int)(size.Height * 1.5f),
                    PixelFormat.Format32bppArgb);
                Random r = new Random();
                using (Graphics bmpG = Graphics.FromImage(_AluminumMaterial))
                {
                    using (SolidBrush bck = new SolidBrush(Color.FromArgb(0x3C, 0x3C, 0x3C)))
                    {
                        bmpG.FillRectangle(bck, 0, 0, _AluminumMaterial.Width, _AluminumMaterial.Height);
                    }

                    using (Pen noise = new Pen(Color.FromArgb(0x19, Color.DarkGray)))
                    {
                        // Draws one two-pixel vertical speck per four pixels of area, in very
                        // faint dark grey, at random positions over the dark base.
                        for (int i = 0; i < _AluminumMaterial.Width * _AluminumMaterial.Height / 4; i++)
                        {
                            int x = r.Next(_AluminumMaterial.Width);
                            int y = r.Next(_AluminumMaterial.Height);
                            bmpG.DrawLine(noise, x, y, x, y + 1);
                        }
                    }

                    // The blur turns the scattered specks into vertical streaks.
                    DoVerticalMotionBlur(_AluminumMaterial);
                }
            }

            return _AluminumMaterial;
        }

        public static void DrawMetalPanel(Graphics bufferG, Rectangle region, bool doDip)
        {
            // Saved so the border strokes below can be drawn outside the panel's clip.
            var startClip = bufferG.ClipBounds;
            GraphicsPath path = MakePath(region, PathPortion.Full, doDip);
            bufferG.SetClip(path);
            using (Bitmap aluminum = Resources.aluminum2048x2048)
            {
                // Drawn at the region's origin without scaling; the texture is at least as large
                // as the region, and the clip trims it to the outline.
                bufferG.DrawImageUnscaled(GenerateBrushedAluminum(region.Size), region.X, region.Y);
            }

            GraphicsPath softlight = MakePath(region, PathPortion.Top, doDip);
            // Five white passes of widths 10, 8, 6, 4 and 2 overlap, so the glow is brightest
            // right at the edge; the clip keeps only the half inside the panel.
            for (int i = 0; i < 5; i++)
            {
                using (Pen softlightpen = new Pen(Color.FromArgb(0x05, Color.White), ((5 - i) * 2)))
                {
                    bufferG.DrawPath(softlightpen, softlight);
                }
            }

            bufferG.SetClip(startClip);
            // Drawn after the clip is restored, so the full stroke width shows on the outline.
            using (Pen topBorderPen = new Pen(Color.FromArgb(0x9C, 0x9C, 0x9C)))
            {
                bufferG.DrawPath(topBorderPen, softlight);
            }

            // The clip is already back to the caller's here, so these shadow strokes, widths 20
            // down to 4, spread on both sides of the bottom edge.
            softlight = MakePath(region, PathPortion.Bottom, doDip);
            for (int i = 0; i < 5; i++)
            {
                using (Pen softlightpen = new Pen(Color.FromArgb(0x32, Color.Black), ((5 - i) * 4)))
                {
                    bufferG.DrawPath(softlightpen, softlight);
                }
            }

            bufferG.SetClip(startClip);
            bufferG.DrawPath(Pens.Black, softlight);
        }

        /// <summary>
        /// Filters the bitmap in place with a 3-wide, 35-tall kernel whose window starts at each
        /// pixel and extends right and down. Because it writes in place, rows that wrap past the
        /// bottom read rows already filtered.
        /// </summary>
        private static unsafe void DoVerticalMotionBlur(Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite,
                PixelFormat.Format32bppArgb);
            try
            {
                int* startParam = (int*)data.Scan0.ToPointer();
                // Each lambda takes one byte of the 32-bit pixel, top byte first; every byte is
                // filtered alone and written back to the same position, so the names do not change
                // the result.
                Func<int, int, int> getRed = (i, r) => (i >> 24) & 0xFF;
                Func<int, int, int> getGreen = (i, r) => (i >> 16) & 0xFF;
                Func<int, int, int> getBlue = (i, r) => (i >> 8) & 0xFF;
                Func<int, int, int> getAlpha = (i, r) => i & 0xFF;

                int convolutionWidth = 3;
                int convolutionHeight = 35;

                int[] convulution = new int[convolutionWidth * convolutionHeight];

                for (int i = 0; i < convolutionWidth; i++)
                {
                    for (int j = 0; j < convolutionHeight; j++)
                    {
                        if (convolutionWidth / 2 == i)
                        {
                            // The centre column weighs 10 and the two outer columns 1, so the
                            // smear is mostly vertical.
                            convulution[i + j * convolutionWidth] = 10;
                        }
                        else
                        {
                            convulution[i + j * convolutionWidth] = 1;
                        }
                    }
                }

                // 35 rows times (1 + 10 + 1) gives 420; dividing by it makes a weighted average
                // that stays within 0..255.
                int convulutionSum = convulution.Sum();

                for (int iterY = 0; iterY < data.Height; iterY++)
                {
                    for (int iterX = 0; iterX < data.Width; iterX++)
                    {
                        int rd = 0;
                        int gr = 0;
                        int bl = 0;
                        int aa = 0;
                        for (int cy = 0; cy < convolutionHeight; cy++)
                        {
                            for (int cx = 0; cx < convolutionWidth; cx++)
                            {
                                // Offsets wrap around with modulo, so edge pixels sample the
                                // opposite side and the texture has no border seam.
                                int* param =
                                    startParam + ((iterX + cx) % data.Width) +
                                    ((iterY + cy) % data.Height) * data.Width;

                                int currR = getRed(*param, 0);
                                int currG = getGreen(*param, 0);
                                int currB = getBlue(*param, 0);
                                int currA = getAlpha(*param, 0);

                                rd += currR * convulution[cx + cy * convolutionWidth];
                                gr += currG * convulution[cx + cy * convolutionWidth];
                                bl += currB * convulution[cx + cy * convolutionWidth];
                                aa += currA * convulution[cx + cy * convolutionWidth];
                            }
                        }

                        // Each averaged byte fits in eight bits, so the shifted bytes do not
                        // overlap when recombined.
                        startParam[iterX + iterY * data.Width] = (rd / convulutionSum << 24) |
                                                                 (gr / convulutionSum << 16) |
                                                                 (bl / convulutionSum << 8) |
                                                                 (aa / convulutionSum);
                    }
                }
            }
            finally
            {
                // Unlocking in finally releases the bits even if the loop throws.
                bmp.UnlockBits(data);
            }
        }
    }
}
