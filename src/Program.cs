using System;
using System.Windows.Forms;

namespace YaskawaTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
