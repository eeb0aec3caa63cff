using System;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Message boxes of the plant tools. A "|" in a message separates its lines. The id names
    /// the message box at its call site; it is not shown.
    /// </summary>
    public static class GenericDialog
    {
        #region Public Methods

        /// <summary>
        /// Shows an error message with an OK button.
        /// </summary>
        public static void ShowError(int id, string title, string msg)
        {
            Show(title, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows an error message with an OK button; the exception's message stands in for an empty msg.
        /// </summary>
        public static void ShowError(int id, string title, string msg, Exception ex)
        {
            ShowError(id, title, string.IsNullOrEmpty(msg) ? ex?.Message : msg);
        }

        /// <summary>
        /// Shows an information message with an OK button.
        /// </summary>
        public static void ShowInfo(int id, string title, string msg)
        {
            Show(title, msg, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks a yes/no question and returns DialogResult.Yes or DialogResult.No.
        /// </summary>
        public static DialogResult ShowYNQuestion(int id, string title, string msg)
        {
            return Show(title, msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        #endregion

        private static DialogResult Show(string title, string msg, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show((msg ?? string.Empty).Replace("|", Environment.NewLine), title, buttons, icon);
        }
    }
}
