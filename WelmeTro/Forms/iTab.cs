using System.Windows.Forms;

namespace WelmeTro.Forms
{
    /// <summary>
    /// Defines the basic operation of a tab in the Wizard.
    /// </summary>
    public interface iTab
    {
        /// <summary>
        /// Gets the next page
        /// </summary>
        /// <returns>The tabtype of the next page.</returns>
        iTab GetNextPage();

        /// <summary>
        /// Gets the previous page
        /// </summary>
        /// <returns>The tabtype of the previous page.</returns>
        iTab GetPreviousPage();

        /// <summary>
        /// Reset tab data.
        /// </summary>
        void ResetData();

        /// <summary>
        /// Validates the user's input.
        /// </summary>
        int Validate();

        /// <summary>
        /// Initialize the tab.
        /// </summary>
        /// <returns>0 on success, otherwise -1</returns>
        int Initialize();
    }//interface
}//namespace
