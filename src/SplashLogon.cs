using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObteDex
{
    // SKELETON: filled by issue 4.
    public class SplashLogon : Form
    {
        public SplashLogon(Microsoft.Win32.RegistryKey pKey) { }
    }
}
