// Stand-in for LotusAPI's log view: a read-only RichTextBox that shows each message in its level's colour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    public class LogView : RichTextBox
    {
        public Color ColorDateTime { get; set; }
        public Color ColorDebug { get; set; }
        public Color ColorError { get; set; }
        public Color ColorFatal { get; set; }
        public Color ColorInfo { get; set; }
        public Color ColorNormal { get; set; }
        public Color ColorTrace { get; set; }
        public Color ColorWarning { get; set; }
        public bool ShowDateTime { get; set; }

        public void AppendLine(string message, Color color)
        {
            if (ShowDateTime)
                Append(DateTime.Now.ToString("HH:mm:ss.fff "), ColorDateTime);
            Append(message + "\n", color);
            ScrollToCaret();
        }

        void Append(string text, Color color)
        {
            SelectionStart = TextLength;
            SelectionLength = 0;
            SelectionColor = color;
            AppendText(text);
        }
    }

    public class LogViewLogger : ILogger
    {
        readonly LogView view;

        public LogViewLogger(LogView view) { this.view = view; }

        public void Write(LogLevel level, string message)
        {
            var color = level == LogLevel.Error ? view.ColorError : level == LogLevel.Info ? view.ColorInfo : view.ColorDebug;
            view.AppendLine(message, color);
        }
    }
}
