using System;
using System.Windows.Forms;

namespace LanbeRio
{
    public class MultiUpload : Form
    {
        public MultiUpload()
        {
            this.Text = "MiriNia Multi Upload Tool";
        }
    }
}
