/*
 * Edits one recorded activity held in a tree node, in a fixed dialog. The constructor keeps the
 * node's current activity, target and value. It then builds the controls and fills them,
 * decrypting the field that is stored encrypted for the two secret activities. Choosing an
 * activity enables, disables or masks the Target and Value boxes based on that activity's
 * requirements text. The strEncrypted field remembers which masked mode was last applied, so the
 * next selection can undo it. Edit runs a chain of per-activity checks and writes the result back
 * through TransactionTreeBuilder.EditActivityNode, while the help button shows a balloon tip or,
 * for "sendkeys", a separate help form while hovered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Recorder;

namespace zenroTia.Recorder {
	public class EditActivityForm : Form {
		// controls
		private IContainer components = null;
		private GroupBox grpActivity;
		private Button btnCancel;
		private Button btnRest;
		private Button btnEdit;
		private Button btnHelp;
		private ComboBox cmbActivity;
		private TextBox txtValue;
		private TextBox txtTarget;
		private Label lblValue;
		private Label lblTarget;
		private Label lblActivity;
		private ToolTip _tooltip;

		/// <summary>
		/// Placeholder entry added to the combo list; Edit rejects it and Reset selects it, and
		/// because the list is sorted it sits at its sorted position rather than first.
		/// </summary>
		private string defaultActivity = "-- Select Activity --"; 

		TreeNode _Node;
		private string _Activity = String.Empty;
		private string _Target = String.Empty;
		private string _Value = String.Empty;

		private SendKeysToolTipForm SendKeysToolTip = null;
		/// <summary>
		/// Lowercased name of the masked activity last selected, or empty; the next selection
		/// change reads it to clear and unmask the field that was masked.
		/// </summary>
		private string strEncrypted = String.Empty;

		/// <summary>
		/// The passed values must be stored before InitializeForm runs, and InitializeComponent
		/// must run first because InitializeForm uses the controls it creates.
		/// </summary>
		public EditActivityForm(TreeNode treeNode, string activity, string target, string value) {
			_Node = treeNode;
			_Activity = activity;
			_Target = target;
			_Value = value;

			InitializeComponent();

			InitializeForm();
		}

		private void InitializeForm() {
			try {
				this.StartPosition = FormStartPosition.CenterScreen;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Icon = Properties.Resources.FormIcon;

				this.ActiveControl = cmbActivity;
				cmbActivity.DropDownStyle= ComboBoxStyle.DropDownList;
				cmbActivity.BackColor = System.Drawing.Color.White;
				cmbActivity.DropDownHeight = 80;
				cmbActivity.Sorted = true;

				// Items come from the configured user command list, plus the placeholder.
				List<string> Activity = zenroTia.Common.Config.Commands.AllUserCommands;
				cmbActivity.Items.AddRange(Activity.ToArray());
				cmbActivity.Items.Add(defaultActivity);

				// Item text is lowercased but _Activity is not, so only an activity already stored
				// in lowercase (as Edit stores it) is matched; with no match nothing is selected.
				foreach (var item in cmbActivity.Items) {
					if(item.ToString().ToLower().Equals(_Activity)) {
						// Setting SelectedItem fires cmbActivity_SelectedIndexChanged, which can
						// clear both text boxes, so the boxes are filled only after this loop.
						cmbActivity.SelectedItem = item;
						break;
					}
				}

				// For StoreTotpMFAToken the target holds the encrypted secret, and for
				// TypeWithEncrypt the value does; each is decrypted for display.
				if(_Activity.ToLower().Equals(Common.Config.Commands.StoreTotpMFAToken.ToLower())) {
					txtTarget.Text = Common.Config.Crypt.Decrypt(_Target);
				} else {
					txtTarget.Text = _Target;
				}

				if(_Activity.ToLower().Equals(Common.Config.Commands.TypeWithEncrypt.ToLower())) {
					txtValue.Text = Common.Config.Crypt.Decrypt(_Value);
				} else {
					txtValue.Text = _Value;
				}
			} catch(Exception ex) {
				// Errors are reported and the form still opens with whatever was filled so far.
				MessageBox.Show("InitializeForm Error: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cmbActivity_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				// The tooltip title is the activity description and its text is the requirements
				// string.
				ActivityParser.ActivityDetails Item = ActivityParser.GetActivity(cmbActivity.Text);
				BuildToolTipString(btnHelp, cmbActivity.Text, Item.Description, Item.Requirements);

				// check the selected activity
				string requirement = Item.Requirements;
				// Field availability is a case-insensitive substring search of the requirements
				// text; a disabled field is also cleared so no stale text is saved.
				if(requirement.ToLower().Contains("target: not applicable")) {
					txtTarget.Clear();
					txtTarget.Enabled = false;
				} else {
					txtTarget.Enabled = true;
				}

				if(requirement.ToLower().Contains("value: not applicable")) {
					txtValue.Clear();
					txtValue.Enabled = false;
				} else {
					txtValue.Enabled = true;
				}

				// TypeWithEncrypt masks Value and StoreTotpMFAToken masks Target; both cases clear
				// both boxes. Moving from one of them to another activity clears and unmasks only
				// the field that was masked, then resets strEncrypted.
				if(cmbActivity.Text.ToLower().Equals(Common.Config.Commands.TypeWithEncrypt.ToLower())) {
					txtTarget.Clear();
					txtTarget.PasswordChar = '\0';
					txtValue.Clear();
					txtValue.PasswordChar = '●';

					strEncrypted = Common.Config.Commands.TypeWithEncrypt.ToLower();
				} else if(cmbActivity.Text.ToLower().Equals(Common.Config.Commands.StoreTotpMFAToken.ToLower())) {
					txtTarget.Clear();
					txtTarget.PasswordChar = '●';
					txtValue.Clear();
					txtValue.PasswordChar = '\0';

					strEncrypted = Common.Config.Commands.StoreTotpMFAToken.ToLower();
				} else if(strEncrypted.Equals(Common.Config.Commands.TypeWithEncrypt.ToLower())) {
					txtValue.Clear();
					txtValue.PasswordChar = '\0';
					strEncrypted = String.Empty;
				} else if(strEncrypted.Equals(Common.Config.Commands.StoreTotpMFAToken.ToLower())) {
					txtTarget.Clear();
					txtTarget.PasswordChar = '\0';
					strEncrypted = String.Empty;
				}
			} catch(Exception ex) {
				MessageBox.Show("SelectedIndexChanged Error: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnHelp_Click(object sender, EventArgs e) {
		}

		/// <summary>
		/// Sets the shared balloon tooltip on ctrl; for "sendkeys" it returns early, leaving the
		/// control's earlier tooltip text in place, because hovering shows SendKeysToolTipForm
		/// instead.
		/// </summary>
		private void BuildToolTipString(Control ctrl, string activity, string description, string helptip) {
			// Don't display the tooltip for "sendkeys" as this displays the SendKeysToolTipForm
			if(!String.IsNullOrEmpty(activity)) {
				if(activity.ToLower().Equals("sendkeys")) {
					return;
				}
			}

			_tooltip.IsBalloon = true;
			_tooltip.InitialDelay = 250;
			_tooltip.ToolTipTitle = description;
			_tooltip.SetToolTip(ctrl, helptip);
		}

		/// <summary>
		/// Each failed check shows a message, focuses the bad field and returns with the dialog
		/// still open; the node is updated only after every check passes, and with no node the
		/// dialog just closes.
		/// </summary>
		private void btnEdit_Click(object sender, EventArgs e) {
			try {
				if(_Node != null) {
					// Activity
					string _newActivity = cmbActivity.Text.ToLower();

					// Target
					string _newTarget = txtTarget.Text;
					
					// Value
					string _newValue = txtValue.Text;

					if(cmbActivity.Text.Equals(defaultActivity)) {
						MessageBox.Show("Select a valid activity and try again!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						cmbActivity.Focus();
						return;
					}

					// A field is required unless the requirements text contains "not applicable"
					// or "optional" for it; e.g. "Target: Optional" lets an empty target through.
					// If no requirements text exists, both fields may be empty.
					string requirement = ActivityParser.GetActivity(cmbActivity.Text).Requirements;
					if(requirement != null) {
						if(!requirement.ToLower().Contains("target: not applicable")) {
							if(!requirement.ToLower().Contains("target: optional")) {
								if(String.IsNullOrEmpty(txtTarget.Text) || (txtTarget.Text == "")) {
									MessageBox.Show("The Target cannot be empty!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
									txtTarget.Focus();
									return;
								}
							}
						}

						if(!requirement.ToLower().Contains("value: not applicable")) {
							if(!requirement.ToLower().Contains("value: optional")) {
								if(String.IsNullOrEmpty(txtValue.Text) || (txtValue.Text == "")) {
									MessageBox.Show("The Value cannot be empty!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
									txtValue.Focus();
									return;
								}
							}
						}
					}

					// Pause
					if(cmbActivity.Text == Common.Config.Commands.Pause) {
						if(!InputValidator.IsNonNegative(txtTarget.Text)) {
							MessageBox.Show("Enter a valid and non-negative number.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtTarget.Focus();
							return;
						}
					}

					// WaitForElementPresent, WaitForElementNotPresent
					if(cmbActivity.Text == Common.Config.Commands.WaitForElementPresent || 
						cmbActivity.Text == Common.Config.Commands.WaitForElementNotPresent) {
						if(!InputValidator.IsNonNegative(txtValue.Text)) {
							MessageBox.Show("Enter a valid and non-negative number.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtValue.Focus();
							return;
						}
					}

					// Go-To-URL
					if(cmbActivity.Text == Common.Config.Commands.GoToUrl) {
						if(!txtTarget.Text.ToLower().StartsWith("http://") && !txtTarget.Text.ToLower().StartsWith("https://")) {
							MessageBox.Show("Enter a valid URL starting with HTTP/S.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtTarget.Focus();
							return;
						}
					}

					// StoreText, StoreValue, StoreTotpMFAToken
					if(cmbActivity.Text == Common.Config.Commands.StoreText || cmbActivity.Text == Common.Config.Commands.StoreValue
						|| cmbActivity.Text == Common.Config.Commands.StoreTotpMFAToken) {
						// For the TOTP activity the secret in Target is checked before the
						// variable name in Value.
						if(cmbActivity.Text == Common.Config.Commands.StoreTotpMFAToken) {
							if(!Common.Utilities.TOTP.IsTotpSecretKey(txtTarget.Text)) {
								MessageBox.Show("Invalid secret key.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								txtTarget.Focus();
								return;
							}
						}

						// Value is checked with the second argument false, Target with true below;
						// the error messages describe a bare name versus an @{NAME} reference.
						if(!InputValidator.VariableNameValidation(txtValue.Text, false)) {
							MessageBox.Show("Invalid characters in variable name. Only uppercase letters, digits and underscore (_) characters are allowed.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtValue.Focus();
							return;
						}

						// Looks for the variable under the node's grandparent, so _Node must have
						// a parent and a grandparent; a duplicate is accepted only after the user
						// answers Yes.
						if(TransactionTreeBuilder.ContainsVariableValue(_Node.Parent.Parent, txtValue.Text)) {
							DialogResult dr = MessageBox.Show("This variable name has been already declared. Do you want to use it again?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
							if(dr == DialogResult.No) {
								txtValue.Focus();
								return;
							}
						}
					}

					if(cmbActivity.Text == Common.Config.Commands.AssertVariableValueExist || cmbActivity.Text == Common.Config.Commands.AssertVariableValueNotExist) {
						if(!InputValidator.VariableNameValidation(txtTarget.Text, true)) {
							MessageBox.Show("Invalid variable name.\nThe variable name must be enclosed with '@{' and '}' like @{VariableName}.\nThe variable name must contain only uppercase, digits, underscore(_) characters. eg., @{VAR_1}.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							txtTarget.Focus();
							return;
						}
					}

					// Update Tree Node
					TreeNode node = TransactionTreeBuilder.EditActivityNode(_Node, _newActivity, _newTarget, _newValue);

					MessageBox.Show("Activity updated successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				// Closes and disposes on success or when there was no node.
				this.Close();
				this.Dispose();
			} catch(Exception ex) {
				MessageBox.Show("Update Activity failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Selecting the placeholder fires the selection handler first, which may disable or mask
		/// the boxes, so they are re-enabled and emptied afterwards.
		/// </summary>
		private void btnRest_Click(object sender, EventArgs e) {
			try {
				cmbActivity.SelectedItem = defaultActivity;

				txtTarget.Enabled = true;
				txtTarget.Text = String.Empty;

				txtValue.Enabled = true;
				txtValue.Text = String.Empty;
			} catch(Exception ex) {
				MessageBox.Show("Reset failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			try {
				this.Close();
				this.Dispose();
			} catch(Exception ex) {
				MessageBox.Show("Cancel failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// For "sendkeys" only one help form is kept open by closing any previous one first, and
		/// the balloon tooltip is switched off so the two don't overlap.
		/// </summary>
		private void btnHelp_MouseEnter(object sender, EventArgs e) {
			try {
				if(cmbActivity.Text.ToLower().Equals("sendkeys")) {
					if(SendKeysToolTip != null) {
						SendKeysToolTip.Close();
					}

					_tooltip.Active = false;
					SendKeysToolTip = new SendKeysToolTipForm(cmbActivity.Text);
					SendKeysToolTip.Show();
				}
			} catch(Exception ex) {
				MessageBox.Show("Mouse Enter failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Closes and disposes the help form and turns the balloon tooltip back on; nothing happens
		/// for other activities.
		/// </summary>
		private void btnHelp_MouseLeave(object sender, EventArgs e) {
			try {
				if(cmbActivity.Text.ToLower().Equals("sendkeys")) {
					if(SendKeysToolTip != null) {
						SendKeysToolTip.Close();
						SendKeysToolTip.Dispose();
						_tooltip.Active = true;
					}
				}
			} catch(Exception ex) {
				MessageBox.Show("Mouse Leave failed. " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region IDisposable
		/// <summary>
		/// Disposes the designer container, which owns the tooltip, before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditActivityForm));
			this.grpActivity = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnRest = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.cmbActivity = new System.Windows.Forms.ComboBox();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.txtTarget = new System.Windows.Forms.TextBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.lblTarget = new System.Windows.Forms.Label();
			this.lblActivity = new System.Windows.Forms.Label();
			this._tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.grpActivity.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpActivity
			// 
			this.grpActivity.Controls.Add(this.btnCancel);
			this.grpActivity.Controls.Add(this.btnRest);
			this.grpActivity.Controls.Add(this.btnEdit);
			this.grpActivity.Controls.Add(this.btnHelp);
			this.grpActivity.Controls.Add(this.cmbActivity);
			this.grpActivity.Controls.Add(this.txtValue);
			this.grpActivity.Controls.Add(this.txtTarget);
			this.grpActivity.Controls.Add(this.lblValue);
			this.grpActivity.Controls.Add(this.lblTarget);
			this.grpActivity.Controls.Add(this.lblActivity);
			resources.ApplyResources(this.grpActivity, "grpActivity");
			this.grpActivity.ForeColor = System.Drawing.Color.Maroon;
			this.grpActivity.Name = "grpActivity";
			this.grpActivity.TabStop = false;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnRest
			// 
			resources.ApplyResources(this.btnRest, "btnRest");
			this.btnRest.Name = "btnRest";
			this.btnRest.UseVisualStyleBackColor = true;
			this.btnRest.Click += new System.EventHandler(this.btnRest_Click);
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.UseVisualStyleBackColor = true;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.FlatAppearance.BorderSize = 0;
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnHelp.Image = global::zenroTia.Recorder.Properties.Resources.ActivityHelp;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			this.btnHelp.MouseEnter += new System.EventHandler(this.btnHelp_MouseEnter);
			this.btnHelp.MouseLeave += new System.EventHandler(this.btnHelp_MouseLeave);
			// 
			// cmbActivity
			// 
			resources.ApplyResources(this.cmbActivity, "cmbActivity");
			this.cmbActivity.FormattingEnabled = true;
			this.cmbActivity.Name = "cmbActivity";
			this.cmbActivity.SelectedIndexChanged += new System.EventHandler(this.cmbActivity_SelectedIndexChanged);
			// 
			// txtValue
			// 
			resources.ApplyResources(this.txtValue, "txtValue");
			this.txtValue.Name = "txtValue";
			// 
			// txtTarget
			// 
			resources.ApplyResources(this.txtTarget, "txtTarget");
			this.txtTarget.Name = "txtTarget";
			// 
			// lblValue
			// 
			resources.ApplyResources(this.lblValue, "lblValue");
			this.lblValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblValue.Name = "lblValue";
			// 
			// lblTarget
			// 
			resources.ApplyResources(this.lblTarget, "lblTarget");
			this.lblTarget.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTarget.Name = "lblTarget";
			// 
			// lblActivity
			// 
			resources.ApplyResources(this.lblActivity, "lblActivity");
			this.lblActivity.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblActivity.Name = "lblActivity";
			// 
			// EditActivityForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpActivity);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditActivityForm";
			this.grpActivity.ResumeLayout(false);
			this.grpActivity.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
