using System;
using System.Windows.Forms;
namespace VelraVik
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Initialize());
        }
    }
}
