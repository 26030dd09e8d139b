namespace StandaloneProcessing.My
{
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class MySettingsProperty
    {
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::StandaloneProcessing.My.MySettings Settings
        {
            get
            {
                return global::StandaloneProcessing.My.MySettings.Default;
            }
        }
    }
}
