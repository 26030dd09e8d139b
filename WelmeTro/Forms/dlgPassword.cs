using System;
using System.Windows.Forms;

namespace WelmeTro.Forms
{
    /// <summary>
    /// Asks for a database password. OK leaves the password in Tag; Cancel leaves Tag null.
    /// </summary>
    public partial class dlgPassword : Form
    {
        public dlgPassword()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Tag = txtPassword.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Tag = null;
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
