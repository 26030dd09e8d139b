using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WelmeTro.Forms;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>
    /// Runs one wizard scenario in a process of its own: the wizard's pages are static, so each
    /// process can show one frmMain. `mono WelmeTro.Tests.exe NAME` runs the static method NAME of
    /// WizardTests against Program.Main's window; a failed assertion makes the exit code 1.
    /// </summary>
    public static class WizardHost
    {
        public static int Main(string[] args)
        {
            int iExitCode = 0;
            try
            {
                using (var wizard = WizardDriver.Start())
                    typeof(WizardTests).GetMethod(args[0]).Invoke(null, new object[] { wizard });
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                iExitCode = 1;
            }
            // The wizard's thread may still wait in a dialog after a failed step.
            Environment.Exit(iExitCode);
            return iExitCode;
        }

        /// <summary>Starts a scenario under this test process's display, registry home and data folder.</summary>
        public static string Run(TestStore store, string strHome, string strScenario)
        {
            var info = new ProcessStartInfo("mono", string.Format("--debug \"{0}\" {1}", new Uri(typeof(WizardHost).Assembly.CodeBase).LocalPath, strScenario))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["AXMMCFG_DATA"] = store.Folder;
            info.EnvironmentVariables["HOME"] = strHome;
            using (Process process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                    process.Kill();
                string strOutput = output.Result;
                Assert.True(process.HasExited && process.ExitCode == 0, strOutput);
                return strOutput;
            }
        }
    }

    /// <summary>Drives the window that Program.Main shows, through its buttons and controls.</summary>
    public sealed class WizardDriver : IDisposable
    {
        public frmMain Form;
        private Thread m_thread;
        private int m_iIdleDepth;

        public static WizardDriver Start()
        {
            var wizard = new WizardDriver();
            wizard.m_thread = new Thread(() => typeof(frmMain).Assembly.EntryPoint.Invoke(null, null));
            wizard.m_thread.SetApartmentState(ApartmentState.STA);
            wizard.m_thread.Start();
            wizard.Form = (frmMain)WaitFor(() => Application.OpenForms["frmMain"], "the wizard's window");
            // Shown follows Load, whose first page must be ready before the scenario looks at it.
            FieldInfo shown = typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance);
            WaitFor(() => wizard.Form.IsHandleCreated && wizard.Ui(() => (bool)shown.GetValue(wizard.Form)) ? "" : null, "the window shown");
            wizard.m_iIdleDepth = wizard.Ui(() => new StackTrace().FrameCount);
            return wizard;
        }

        public static T WaitFor<T>(Func<T> probe, string strWhat) where T : class
        {
            for (int i = 0; i < 600; i++)
            {
                T result = probe();
                if (result != null)
                    return result;
                Thread.Sleep(50);
            }
            throw new TimeoutException("Waited in vain for " + strWhat);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        /// <summary>Runs an action that may open a modal dialog, and returns once the window is idle or waits in that dialog.</summary>
        public void Post(Action action)
        {
            Form.BeginInvoke(action);
            Ui(() => { });
        }

        public T Control<T>(string strName) where T : Control
        {
            return Ui(() => (T)Form.tcContainer.TabPages.Cast<TabPage>().Select(p => p.Controls[strName]).First(c => c != null));
        }

        public string CurrentPage
        {
            get { return Ui(() => Form.tcContainer.SelectedTab.Name); }
        }

        public bool NextEnabled
        {
            get { return Ui(() => Form.btnNext.Enabled); }
        }

        public void Next()
        {
            Assert.True(NextEnabled, "Next is off on " + CurrentPage);
            Turn(Form.btnNext);
        }

        public void Back()
        {
            Turn(Form.btnBack);
        }

        /// <summary>
        /// Clicks a page-turning button and waits until the new page's Initialize has ended or a
        /// message box waits: the pages run Application.DoEvents, which would run the next step in
        /// the middle of Initialize.
        /// </summary>
        private void Turn(Button btn)
        {
            Post(() => btn.PerformClick());
            Settle();
        }

        /// <summary>
        /// Waits until the window's thread is back in its own message loop (a call from the test runs
        /// there no deeper than when the window was shown), or waits in a message box.
        /// </summary>
        private void Settle()
        {
            WaitFor(() => Ui(() => new StackTrace().FrameCount) <= m_iIdleDepth || Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm") ? "" : null, "the window idle");
        }

        public void Click(string strButton)
        {
            Button btn = Control<Button>(strButton);
            Post(() => btn.PerformClick());
        }

        public void SetText(string strControl, string strText)
        {
            Control ctl = Control<Control>(strControl);
            Post(() => ctl.Text = strText);
        }

        public void Check(string strControl, bool bChecked)
        {
            Control ctl = Control<Control>(strControl);
            Post(() => { if (ctl is RadioButton) ((RadioButton)ctl).Checked = bChecked; else ((CheckBox)ctl).Checked = bChecked; });
        }

        public void Select(string strComboBox, string strItem)
        {
            ComboBox cbbx = Control<ComboBox>(strComboBox);
            Post(() => cbbx.SelectedIndex = cbbx.FindStringExact(strItem));
        }

        private Form OpenDialog(string strTypeName)
        {
            return WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == strTypeName), strTypeName);
        }

        /// <summary>Answers the message box that is open and returns its text.</summary>
        public string Answer(DialogResult answer)
        {
            Form box = OpenDialog("MessageBoxForm");
            string strText = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Post(() => box.DialogResult = answer);
            // The step that showed the box goes on once it has closed, perhaps to another page.
            WaitFor(() => Application.OpenForms.Cast<Form>().Contains(box) ? null : "", "the message box closed");
            Settle();
            return strText;
        }

        public void NoMessageBox()
        {
            Ui(() => { });
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "MessageBoxForm");
        }

        /// <summary>Picks a file in the open file dialog that the page has shown.</summary>
        public void ChooseFile(string strPath)
        {
            Form dialog = OpenDialog("DialogForm");
            Post(() =>
            {
                var controls = dialog.Controls.Cast<Control>().ToList();
                controls.Single(c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = strPath;
                ((Button)controls.First(c => c is Button && c.Text.Replace("&", "") == "Open")).PerformClick();
            });
            // The page goes on with the file once the dialog has closed.
            WaitFor(() => Application.OpenForms.Cast<Form>().Contains(dialog) ? null : "", "the file dialog closed");
            Settle();
        }

        /// <summary>Waits until the program has left Program.Main.</summary>
        public void Ended()
        {
            Assert.True(m_thread.Join(30000), "the wizard did not end");
        }

        public void Dispose()
        {
            if (m_thread.IsAlive && Form.IsHandleCreated)
                Form.BeginInvoke(new Action(() => Form.Close()));
            if (!m_thread.Join(30000))
                Console.WriteLine("the wizard did not end");
        }
    }
}
