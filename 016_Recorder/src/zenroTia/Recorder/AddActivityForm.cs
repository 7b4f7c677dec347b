/*
 * Lets the user pick an activity, fill in its target and value, and insert it as a node into a
 * test's activity tree. The constructor stores the tree node and insert position, then fills the
 * activity list with a placeholder entry selected. Each selection change looks up the activity's
 * requirements text, which drives the help balloon, which input boxes are enabled and which box
 * masks its text. The Add button checks the inputs against those requirements and a few
 * per-activity rules, then adds or inserts the node and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Recorder;

namespace zenroTia.Recorder
{
    public partial class AddActivityForm : Form
    {
        /// <summary>
        /// Tree node the dialog was opened from; its Level decides both where the new activity goes
        /// and which node is searched for already declared variables.
        /// </summary>
        private TreeNode selectedTestStepNode;
        /// <summary>
        /// Position passed to InsertActivityNode when the selected node is not at level 1; unused
        /// for level 1.
        /// </summary>
        private int nodeRelativeInsertPosition;
        /// <summary>
        /// Separate help form shown only for the sendkeys activity while the mouse is over the help
        /// button.
        /// </summary>
        private SendKeysToolTipForm sdToolTip;
        /// <summary>
        /// Placeholder item kept in the activity list so nothing real is selected at first; Add
        /// rejects it and Reset returns to it.
        /// </summary>
        private string hideActivityName = "-- Select Activity --";
        /// <summary>
        /// Lower-cased name of the last chosen masked activity (TypeWithEncrypt or
        /// StoreTotpMFAToken), or empty; lets a later selection undo that masking.
        /// </summary>
        private string selValue = string.Empty;

        public AddActivityForm(TreeNode treeNode, int insertPosition)
        {
            selectedTestStepNode = treeNode;
            nodeRelativeInsertPosition = insertPosition;

            // The controls must exist before InitializeForm sets them up, so the node and position
            // are stored first and the form setup runs after.
            InitializeComponent();

            InitializeForm();
        }

        private void InitializeForm()
        {
            try
            {
                StartPosition = FormStartPosition.CenterScreen;
                MaximizeBox = false;
                MinimizeBox = false;
                Icon = Properties.Resources.FormIcon;

                ActiveControl = cmbActivity;
                cmbActivity.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbActivity.BackColor = System.Drawing.Color.White;
                cmbActivity.DropDownHeight = 80;
                // With Sorted on, the placeholder added below is placed alphabetically among the
                // commands rather than pinned at the top.
                cmbActivity.Sorted = true;

                List<string> allCommands = zenroTia.Common.Config.Commands.AllUserCommands;
                cmbActivity.Items.AddRange(allCommands.ToArray());
                object hideActivity = cmbActivity.Items.Add(hideActivityName);
                // Selecting the placeholder raises SelectedIndexChanged, so the selection handler
                // already runs once for it while the form is being built.
                cmbActivity.SelectedItem = hideActivityName;
            }
            catch (Exception ex)
            {
                MessageBox.Show("InitializeForm Error: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmbActivity_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Requirements is free text; the checks below look for lower-case phrases in it.
                // Example: "Target: Not applicable. Value: Required" clears and disables the
                // target box and enables the value box.
                ActivityParser.ActivityDetails objWebItems = ActivityParser.GetActivity(cmbActivity.Text);
                SetToolTip(btnHelp, cmbActivity.Text, objWebItems.Description, objWebItems.Requirements);

                if (objWebItems.Requirements.ToLower().Contains("target: not applicable"))
                {
                    txtTarget.Clear();
                    txtTarget.Enabled = false;
                }
                else
                {
                    txtTarget.Enabled = true;
                }

                if (objWebItems.Requirements.ToLower().Contains("value: not applicable"))
                {
                    txtValue.Clear();
                    txtValue.Enabled = false;
                }
                else
                {
                    txtValue.Enabled = true;
                }

                // For 'Type with encrypt' activity
                if (cmbActivity.Text.ToLower().Equals(zenroTia.Common.Config.Commands.TypeWithEncrypt.ToLower()))
                {
                    txtTarget.Clear();
                    txtTarget.PasswordChar = '\0';
                    txtValue.Clear();
                    txtValue.PasswordChar = '●';
                    // Remember the masked activity so that choosing another one later clears and
                    // unmasks the value box.
                    selValue = zenroTia.Common.Config.Commands.TypeWithEncrypt.ToLower();
                }
                else if (cmbActivity.Text.ToLower().Equals(zenroTia.Common.Config.Commands.StoreTotpMFAToken.ToLower()))
                {
                    txtTarget.Clear();
                    txtTarget.PasswordChar = '●';
                    txtValue.Clear();
                    txtValue.PasswordChar = '\0';
                    selValue = zenroTia.Common.Config.Commands.StoreTotpMFAToken.ToLower();
                }
                else if (selValue.Equals(zenroTia.Common.Config.Commands.TypeWithEncrypt.ToLower()))
                {
                    txtValue.Clear();
                    txtValue.PasswordChar = '\0';
                    selValue = string.Empty;
                }
                else if (selValue.Equals(zenroTia.Common.Config.Commands.StoreTotpMFAToken.ToLower()))
                {
                    txtTarget.Clear();
                    txtTarget.PasswordChar = '\0';
                    selValue = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("SelectedIndexChanged Error: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Bound to the help button's Click event; the help text reaches the user through the
        /// tooltip and the mouse-enter handler instead.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
        }

        private void SetToolTip(Control control, string caption, string captionHeader, string message)
        {
            if (!string.IsNullOrEmpty(caption))
            {
                // sendkeys gets its own help form from btnHelp_MouseEnter, so the balloon is left
                // unchanged for it; a null or empty caption skips this check.
                if (caption.ToLower().Equals("sendkeys")) return;
            }
            toolTip.IsBalloon = true;
            // Delay in milliseconds before the balloon appears.
            toolTip.InitialDelay = 250;
            toolTip.ToolTipTitle = captionHeader;
            toolTip.SetToolTip(control, message);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // With no source node nothing is checked or added, and the form just closes.
                if (selectedTestStepNode != null)
                {
                    // The activity name is stored lower-cased; target and value keep the text
                    // exactly as typed.
                    string activity = cmbActivity.Text.ToLower(), target = txtTarget.Text, value = txtValue.Text;

                    if (cmbActivity.Text.Equals(hideActivityName))
                    {
                        MessageBox.Show("Select a valid activity and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        cmbActivity.Focus();
                        return;
                    }

                    string toolTipText = ActivityParser.GetActivity(cmbActivity.Text).Requirements;

                    // A null requirements text skips both emptiness checks; the per-activity
                    // checks below still run.
                    if (toolTipText != null)
                    {
                        if (!toolTipText.ToLower().Contains("target: not applicable"))
                        {
                            // Target is required unless the requirements mark it not applicable or
                            // optional; the same rule is applied to Value next.
                            if (!toolTipText.ToLower().Contains("target: optional"))
                            {
                                if (string.IsNullOrEmpty(txtTarget.Text) || txtTarget.Text == "")
                                {
                                    MessageBox.Show("The Target cannot be empty!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    txtTarget.Focus();
                                    return;
                                }
                            }
                        }

                        if (!toolTipText.ToLower().Contains("value: not applicable"))
                        {
                            if (!toolTipText.ToLower().Contains("value: optional"))
                            {
                                if (string.IsNullOrEmpty(txtValue.Text) || txtValue.Text == "")
                                {
                                    MessageBox.Show("The Value cannot be empty!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    txtValue.Focus();
                                    return;
                                }
                            }
                        }
                    }

                    // These command comparisons are exact and case-sensitive, unlike the
                    // lower-cased ones in the selection handler.
                    if (cmbActivity.Text == zenroTia.Common.Config.Commands.Pause)
                    {
                        // Pause takes its number in the target box, while the wait activities
                        // below take theirs in the value box.
                        if (!InputValidator.IsNonNegative(txtTarget.Text))
                        {
                            MessageBox.Show("Enter a valid and non-negative number.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtTarget.Focus();
                            return;
                        }
                    }

                    if (cmbActivity.Text == zenroTia.Common.Config.Commands.WaitForElementPresent || cmbActivity.Text == zenroTia.Common.Config.Commands.WaitForElementNotPresent)
                    {
                        if (!InputValidator.IsNonNegative(txtValue.Text))
                        {
                            MessageBox.Show("Enter a valid and non-negative number.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtValue.Focus();
                            return;
                        }
                    }

                    if (cmbActivity.Text == zenroTia.Common.Config.Commands.GoToUrl)
                    {
                        if (!(txtTarget.Text.ToLower().StartsWith("http://") || txtTarget.Text.ToLower().StartsWith("https://")))
                        {
                            MessageBox.Show("Enter a valid URL starting with HTTP/S.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtTarget.Focus();
                            return;
                        }
                    }

                    if (cmbActivity.Text == zenroTia.Common.Config.Commands.StoreText || cmbActivity.Text == zenroTia.Common.Config.Commands.StoreValue || cmbActivity.Text == zenroTia.Common.Config.Commands.StoreTotpMFAToken)
                    {
                        if (cmbActivity.Text == zenroTia.Common.Config.Commands.StoreTotpMFAToken)
                        {
                            // Only StoreTotpMFAToken requires a valid secret key in the target
                            // before its variable name is checked.
                            if (!zenroTia.Common.Utilities.TOTP.IsTotpSecretKey(txtTarget.Text))
                            {
                                MessageBox.Show("Invalid secret key.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                txtTarget.Focus();
                                return;
                            }
                        }

                        // The false flag checks a bare variable name typed in the value box;
                        // AssertVariableValue activities below pass true for the wrapped @{NAME}
                        // form held in the target box.
                        if (!InputValidator.VariableNameValidation(txtValue.Text, false))
                        {
                            MessageBox.Show("Invalid characters in variable name. Only uppercase letters, digits and underscore (_) characters are allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtValue.Focus();
                            return;
                        }

                        // Check if variable name has been already declared.
                        TreeNode testNode = (selectedTestStepNode.Level == 1) ? selectedTestStepNode.Parent : selectedTestStepNode.Parent.Parent;
                        // A duplicate name is not an error: Yes keeps it and goes on, No returns
                        // to the value box.
                        if (TransactionTreeBuilder.ContainsVariableValue(testNode, txtValue.Text))
                        {
                            if (MessageBox.Show("This variable name has been already declared. Do you want to use it again?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                            {
                                txtValue.Focus();
                                return;
                            }
                        }
                    }

                    if (cmbActivity.Text == zenroTia.Common.Config.Commands.AssertVariableValueExist || cmbActivity.Text == zenroTia.Common.Config.Commands.AssertVariableValueNotExist)
                    {
                        if (!InputValidator.VariableNameValidation(txtTarget.Text, true))
                        {
                            MessageBox.Show("Invalid variable name.\nThe variable name must be enclosed with '@{' and '}' like @{VariableName}.\nThe variable name must contain only uppercase, digits, underscore(_) characters. eg., @{VAR_1}.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtTarget.Focus();
                            return;
                        }
                    }

                    // At level 1 the new activity goes through AddActivityNode with the selected
                    // node's parent; at any other level InsertActivityNode receives the
                    // grandparent, the parent and nodeRelativeInsertPosition. The node searched
                    // for variables above is the same one in each case.
                    if (selectedTestStepNode.Level == 1)
                    {
                        TreeNode grandParentNode = selectedTestStepNode.Parent;
                        TreeNode selectedNode = selectedTestStepNode;
                        TreeNode addedNode = TransactionTreeBuilder.AddActivityNode(grandParentNode, selectedNode, activity, target, value, true, true);
                    }
                    else
                    {
                        TreeNode greatGrandParentNode = selectedTestStepNode.Parent.Parent;
                        TreeNode grandParentNode = selectedTestStepNode.Parent;
                        TreeNode addedNode = TransactionTreeBuilder.InsertActivityNode(greatGrandParentNode, grandParentNode, activity, target, value, nodeRelativeInsertPosition, false);
                    }

                    MessageBox.Show("Activity added successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Reached after a successful add or when there is no source node; every failed
                // check returns earlier and leaves the form open for correction.
                this.Close();
                this.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Add Activity failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Going back to the placeholder raises the selection handler, which unmasks and
                // clears the box left masked by a previous activity; the lines after it then
                // re-enable and empty both boxes.
                cmbActivity.SelectedItem = hideActivityName;
                txtTarget.Enabled = true;
                txtTarget.Text = string.Empty;
                txtValue.Enabled = true;
                txtValue.Text = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Reset failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
                this.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cancel failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnHelp_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Only sendkeys uses the separate help form; for other activities the balloon set
                // in SetToolTip is shown.
                if (cmbActivity.Text.ToLower().Equals("sendkeys"))
                {
                    // Any help form still open from an earlier hover is closed before a new one is
                    // created.
                    if (sdToolTip != null)
                    {
                        sdToolTip.Close();
                    }

                    // The balloon is turned off so it does not appear together with the sendkeys
                    // help form.
                    toolTip.Active = false;
                    sdToolTip = new SendKeysToolTipForm(cmbActivity.Text);
                    sdToolTip.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Mouse Enter failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnHelp_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Closes the sendkeys help form and turns the balloon back on, undoing what
                // btnHelp_MouseEnter did.
                if (cmbActivity.Text.ToLower().Equals("sendkeys"))
                {
                    if (sdToolTip != null)
                    {
                        sdToolTip.Close();
                        sdToolTip.Dispose();
                        toolTip.Active = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Mouse Leave failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
