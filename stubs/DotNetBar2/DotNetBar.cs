// Stand-in for DevComponents.DotNetBar2, a commercial control library that no registry serves.
// Only the controls, enums and members that Form1.Designer.cs uses, drawn plainly on Windows
// Forms controls.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { StyleManagerControlled }

    public enum eButtonColor { OrangeWithBackground }

    public enum eCornerType { Square }

    public class ElementStyle
    {
        public eCornerType CornerType { get; set; }
    }

    public class ButtonX : Button
    {
        public eDotNetBarStyle Style { get; set; }
        public eButtonColor ColorTable { get; set; }
    }

    /// <summary>
    /// Text keeps its markup as set; the label shows it with a line break at each br tag and no
    /// tags.
    /// </summary>
    public class LabelX : Label
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public StringAlignment TextAlignment { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            string shown = Regex.Replace(Regex.Replace(Text, "<br/>", "\n"), "<[^>]*>", "");
            using (StringFormat format = new StringFormat { Alignment = TextAlignment })
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(shown, Font, brush, ClientRectangle, format);
            }
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    /// <summary>
    /// Draws the bar at Value (0 to 100), shaded from ChunkColor to ChunkColor2, and its Text over it when TextVisible.
    /// </summary>
    public class ProgressBarX : Control
    {
        int _value;

        public ProgressBarX()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public Color ChunkColor { get; set; }
        public Color ChunkColor2 { get; set; }
        public bool TextVisible { get; set; }

        public int Value
        {
            get { return _value; }
            set { _value = value; Invalidate(); }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bar = new Rectangle(0, 0, Width * _value / 100, Height);
            if (bar.Width > 0)
            {
                using (Brush chunk = new LinearGradientBrush(bar, ChunkColor, ChunkColor2, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(chunk, bar);
                }
            }
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
            if (TextVisible)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
