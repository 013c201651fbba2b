/*
 * Builds a modal confirmation window with a fixed size and border, showing a warning label over an
 * OK and Cancel button row. The result returned by ShowDialog is OK only when the user confirms.
 * Cancel, Escape or closing the window yield a different result.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    class SafetyDialog : Form
    {
        #region Constructor

        public SafetyDialog()
        {
            Label warningLabel = new Label();
            warningLabel.Text = Localized.SafetyDialog_Text;
            warningLabel.Dock = DockStyle.Fill;
            warningLabel.Padding = new Padding(12);

            Button okButton = new Button();
            okButton.Text = Localized.SafetyDialog_OK;
            // A DialogResult on a button closes a modal form and makes ShowDialog return that
            // value.
            okButton.DialogResult = DialogResult.OK;
            // With TabIndex 0, OK receives the focus when the dialog opens.
            okButton.TabIndex = 0;

            Button cancelButton = new Button();
            cancelButton.Text = Localized.SafetyDialog_Cancel;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.TabIndex = 1;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            // With right-to-left flow, Cancel is added first and lands at the right edge, with OK
            // placed to its left.
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);

            this.Text = Localized.SafetyDialog_Caption;
            this.ClientSize = new Size(420, 150);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            // Enter presses OK and Escape presses Cancel.
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            // The Fill label is added before the Bottom panel. This order lets the panel claim its
            // strip first, so the label fills only the space above the buttons.
            this.Controls.Add(warningLabel);
            this.Controls.Add(buttonPanel);
        }

        #endregion
    }
}
