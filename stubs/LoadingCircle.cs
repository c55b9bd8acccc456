// Replacement for MRG.Controls.UI.LoadingCircle, which no registry serves: a spinning busy indicator
// drawn with plain WinForms (spokes between two radii, advanced by a timer while Active).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MRG.Controls.UI
{
    public class LoadingCircle : Control
    {
        public enum StylePresets { MacOSX }

        private readonly Timer timer = new Timer();
        private int progress;

        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            timer.Tick += (s, e) => { progress = (progress + 1) % Math.Max(1, NumberSpoke); Invalidate(); };
            StylePreset = StylePresets.MacOSX;
            Color = Color.DarkGray;
        }

        public Color Color { get; set; }
        public int InnerCircleRadius { get; set; }
        public int OuterCircleRadius { get; set; }
        public int NumberSpoke { get; set; }
        public int SpokeThickness { get; set; }

        public int RotationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = Math.Max(1, value); }
        }

        public bool Active
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; Invalidate(); }
        }

        public StylePresets StylePreset
        {
            set
            {
                InnerCircleRadius = 5; OuterCircleRadius = 11; NumberSpoke = 12; SpokeThickness = 2; RotationSpeed = 80;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (NumberSpoke <= 0) return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            var center = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < NumberSpoke; i++)
            {
                double angle = 2 * Math.PI * ((progress + i) % NumberSpoke) / NumberSpoke;
                int alpha = Active ? 255 * (i + 1) / NumberSpoke : 60;
                using (var pen = new Pen(Color.FromArgb(alpha, Color), SpokeThickness) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                {
                    e.Graphics.DrawLine(pen,
                        center.X + (float)(InnerCircleRadius * Math.Cos(angle)), center.Y + (float)(InnerCircleRadius * Math.Sin(angle)),
                        center.X + (float)(OuterCircleRadius * Math.Cos(angle)), center.Y + (float)(OuterCircleRadius * Math.Sin(angle)));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
