/*
 * A Form that, when built with true, starts minimized and off the taskbar, and hides itself
 * instead of showing.
 */
using System.Windows.Forms;

namespace Flounder
{
    public class clsInvisibleForm : Form
    {
        protected bool m_bInvisible = false;

        public clsInvisibleForm(bool bInvisible)
        {
            m_bInvisible = bInvisible;

            Init();
        }
        public clsInvisibleForm() { }

        private void Init()
        {
            if (m_bInvisible)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// This hides Form.Show rather than overriding it, so the hiding only applies when called
        /// through a clsInvisibleForm reference.
        /// </summary>
        public new void Show()
        {
            if (m_bInvisible)
            {
                this.Hide();
            }
            else
            {
                base.Show();
            }
        }
    }
}
