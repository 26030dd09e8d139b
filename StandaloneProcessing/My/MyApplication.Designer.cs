namespace StandaloneProcessing.My
{
    using System.Diagnostics;

    /// <summary>
    /// The base class for the application object
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ConsoleApplicationBase
    {
        [DebuggerNonUserCode()]
        public MyApplication() :
            base()
        {
        }
    }
}
