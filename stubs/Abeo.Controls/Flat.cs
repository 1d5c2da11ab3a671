// Stand-in for Abeo.Controls' flat controls: plain WinForms controls that hold a theme.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls
{
    /// <summary>
    /// Holds the colours and numbers a themed control is drawn with.
    /// </summary>
    public class FlatTheme : Component
    {
        public FlatTheme(IContainer container) { container.Add(this); }

        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderRadius { get; set; }
        public int BorderThickness { get; set; }
        public Color ContentBackColor { get; set; }
        public Color ContentBackColorChecked { get; set; }
        public Color ContentBackColorMouseDown { get; set; }
        public Color ContentBackColorMouseOver { get; set; }
        public Color ForeColor { get; set; }
        public Color ForeColorChecked { get; set; }
        public Color ForeColorMouseDown { get; set; }
        public Color ForeColorMouseOver { get; set; }
        public Color ProgressBackColor { get; set; }
        public Color ProgressForeColor { get; set; }
    }

    public class FlatPanel : Panel
    {
        public FlatTheme Theme { get; set; }
    }

    public class FlatLabel : Label
    {
        public FlatTheme Theme { get; set; }
    }

    public class FlatButton : Button
    {
        public FlatTheme Theme { get; set; }
    }
}
