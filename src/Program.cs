/*
 * Loads log4net settings from the application configuration, then runs FrmRemito on an STA thread
 * until it closes.
 */
using System;
using System.Windows.Forms;

namespace RemitoGenerico
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.Run(new FrmRemito());
        }
    }
}
