using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace zenroTia.Recorder
{
  public class SendKeysToolTipForm : Form
  {
    private System.Windows.Forms.Timer timer;
    private int elapsed = 0;

    int sleepTimeIteration = 100;
      string strActivity = string.Empty;

      public SendKeysToolTipForm(string activity)
    {
         strActivity = activity;
        InitializeComponent();
        InitializeForm();

    }

    private void InitializeForm()
    {
      try
      {
        //Location is manually set, determined by mouse
        this.StartPosition = FormStartPosition.Manual;
        this.SetDesktopLocation(Cursor.Position.X, Cursor.Position.Y);

        //View doesn't appear in the taskbar
        this.ShowInTaskbar = false;

        this.Opacity = 0;

        //Start timer, the view is closed after the display time
        timer = new Timer();
        timer.Interval = sleepTimeIteration;
          timer.Tick += new EventHandler(timer_Tick);
        timer.Start();

        elapsed = 0;
		
		global::Recorder.ActivityParser.ActivityDetails objKeyboardEntry = global::Recorder.ActivityParser.GetActivity(strActivity);
                lblDescription.Text = objKeyboardEntry.Description;
      }
      catch (Exception exception)
      {
         Common.Utilities.Log.Error("InitializeForm Error: " + exception.Message);
        Common.Utilities.Log.Debug(exception);
          return;
      }
    }

    private void tblKeyStrokes_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
      try
      {

        //highlight header cells    
        if (e != null)
        {
          switch (e.Row)
          {
            case 0:
              HighlightInCommandTitle(e);
              break;
          }
        } // End of if (e != null)
      }
      catch (Exception exception)
      {
          Common.Utilities.Log.Error("tblKeyStrokes_CellPaint: " + exception.Message);
          return;
      }
    }

    private void tblKeyStrokes1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
      try
      {

        //highlight header cells    
        if (e != null)
        {
          switch (e.Row)
          {
            case 0:
              HighlightInCommandTitle(e);
              break;
          }
        } // End of if (e != null)
      }
      catch (Exception exception)
      {
          Common.Utilities.Log.Error("tblKeyStrokes1_CellPaint: " + exception.Message);
          return;
      }
    }

    private void HighlightInCommandTitle(TableLayoutCellPaintEventArgs e)
     {
      // Create a SolidBrush object with a custom color.
          SolidBrush myBrush = new SolidBrush(Color.FromArgb(200, 200, 200));
      // Paint the specified cell's interior.
      e.Graphics.FillRectangle(myBrush, e.CellBounds);
      myBrush.Dispose();
      }

      private void timer_Tick(object sender, EventArgs e)
    {
      try
      {
              if (this.IsDisposed) {
             return;
             }

             Opacity = 1;
            elapsed += sleepTimeIteration;

            //display time before closing (user sees the view)
            if (this.Opacity >= 1 && elapsed >= 10000)
            {
                timer.Stop();

                Close();

                elapsed = 0;
            }

      }
      catch (Exception exception)
      {
        MessageBox.Show("Timer Event failed. " + exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        // The display timer is not in components, so it is stopped and released here.
        if (timer != null)
        {
          timer.Dispose();
        }
      } // End of if (disposing)

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
          this.tblKeyStrokes = new System.Windows.Forms.TableLayoutPanel();
            this.pnlEnterKey = new System.Windows.Forms.Panel();
            this.lblEnterKey = new System.Windows.Forms.Label();
            this.pnlEnterKeyValue = new System.Windows.Forms.Panel();
            this.lblEnterKeyValue = new System.Windows.Forms.Label();
            this.pnlEscapeKey = new System.Windows.Forms.Panel();
            this.lblEscapeKey = new System.Windows.Forms.Label();
            this.pnlEscapeKeyValue = new System.Windows.Forms.Panel();
            this.lblEscapeKeyValue = new System.Windows.Forms.Label();
            this.pnlTabKey = new System.Windows.Forms.Panel();
            this.lblTabKey = new System.Windows.Forms.Label();
            this.pnlTabKeyValue = new System.Windows.Forms.Panel();
            this.lblTabKeyValue = new System.Windows.Forms.Label();
            this.pnlBackspaceKey = new System.Windows.Forms.Panel();
            this.lblBackspaceKey = new System.Windows.Forms.Label();
            this.pnlBackspaceKeyValue = new System.Windows.Forms.Panel();
            this.lblBackspaceKeyValue = new System.Windows.Forms.Label();
            this.pnlLeftArrowKey = new System.Windows.Forms.Panel();
            this.lblLeftArrowKey = new System.Windows.Forms.Label();
            this.pnlLeftArrowKeyValue = new System.Windows.Forms.Panel();
            this.lblLeftArrowKeyValue = new System.Windows.Forms.Label();
            this.pnlRightArrowKey = new System.Windows.Forms.Panel();
            this.lblRightArrowKey = new System.Windows.Forms.Label();
            this.pnlRightArrowKeyValue = new System.Windows.Forms.Panel();
            this.lblRightArrowKeyValue = new System.Windows.Forms.Label();
            this.pnlUpArrowKey = new System.Windows.Forms.Panel();
            this.lblUpArrowKey = new System.Windows.Forms.Label();
            this.pnlUpArrowKeyValue = new System.Windows.Forms.Panel();
            this.lblUpArrowKeyValue = new System.Windows.Forms.Label();
            this.pnlDownArrowKey = new System.Windows.Forms.Panel();
            this.lblDownArrowKey = new System.Windows.Forms.Label();
            this.pnlDownArrowKeyValue = new System.Windows.Forms.Panel();
            this.lblDownArrowKeyValue = new System.Windows.Forms.Label();
            this.pnlKeysHeading = new System.Windows.Forms.Panel();
            this.lblKeysHeading = new System.Windows.Forms.Label();
            this.pnlValuesHeading = new System.Windows.Forms.Panel();
            this.lblValuesHeading = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.tblKeyStrokes1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlKeysHeading1 = new System.Windows.Forms.Panel();
            this.lblKeysHeading1 = new System.Windows.Forms.Label();
            this.pnlDeleteKey = new System.Windows.Forms.Panel();
            this.lblDeleteKey = new System.Windows.Forms.Label();
            this.pnlDeleteKeyValue = new System.Windows.Forms.Panel();
            this.lblDeleteKeyValue = new System.Windows.Forms.Label();
            this.pnlHomeKey = new System.Windows.Forms.Panel();
            this.lblHomeKey = new System.Windows.Forms.Label();
            this.pnlHomeKeyValue = new System.Windows.Forms.Panel();
            this.lblHomeKeyValue = new System.Windows.Forms.Label();
            this.pnlEndKeyValue = new System.Windows.Forms.Panel();
            this.lblEndKeyValue = new System.Windows.Forms.Label();
            this.pnlPageDownKey = new System.Windows.Forms.Panel();
            this.lblPageDownKey = new System.Windows.Forms.Label();
            this.pnlPageDownKeyValue = new System.Windows.Forms.Panel();
            this.lblPageDownKeyValue = new System.Windows.Forms.Label();
            this.pnlPageUpKey = new System.Windows.Forms.Panel();
            this.lblPageUpKey = new System.Windows.Forms.Label();
            this.pnlPageUpKeyValue = new System.Windows.Forms.Panel();
            this.lblPageUpKeyValue = new System.Windows.Forms.Label();
            this.pnlAltKey = new System.Windows.Forms.Panel();
            this.lblAltKey = new System.Windows.Forms.Label();
            this.pnlAltKeyValue = new System.Windows.Forms.Panel();
            this.lblAltKeyValue = new System.Windows.Forms.Label();
            this.pnlControlKey = new System.Windows.Forms.Panel();
            this.lblControlKey = new System.Windows.Forms.Label();
            this.pnlControlKeyValue = new System.Windows.Forms.Panel();
            this.lblControlKeyValue = new System.Windows.Forms.Label();
            this.pnlShiftKey = new System.Windows.Forms.Panel();
            this.lblShiftKey = new System.Windows.Forms.Label();
            this.pnlShiftKeyValue = new System.Windows.Forms.Panel();
            this.lblShiftKeyValue = new System.Windows.Forms.Label();
            this.pnlEndKey = new System.Windows.Forms.Panel();
            this.lblEndKey = new System.Windows.Forms.Label();
            this.pnlValuesHeading1 = new System.Windows.Forms.Panel();
            this.lblValuesHeading1 = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tblKeyStrokes.SuspendLayout();
            this.pnlEnterKey.SuspendLayout();
            this.pnlEnterKeyValue.SuspendLayout();
            this.pnlEscapeKey.SuspendLayout();
            this.pnlEscapeKeyValue.SuspendLayout();
            this.pnlTabKey.SuspendLayout();
            this.pnlTabKeyValue.SuspendLayout();
            this.pnlBackspaceKey.SuspendLayout();
            this.pnlBackspaceKeyValue.SuspendLayout();
            this.pnlLeftArrowKey.SuspendLayout();
            this.pnlLeftArrowKeyValue.SuspendLayout();
            this.pnlRightArrowKey.SuspendLayout();
            this.pnlRightArrowKeyValue.SuspendLayout();
            this.pnlUpArrowKey.SuspendLayout();
            this.pnlUpArrowKeyValue.SuspendLayout();
            this.pnlDownArrowKey.SuspendLayout();
            this.pnlDownArrowKeyValue.SuspendLayout();
            this.pnlKeysHeading.SuspendLayout();
            this.pnlValuesHeading.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.tblKeyStrokes1.SuspendLayout();
            this.pnlKeysHeading1.SuspendLayout();
            this.pnlDeleteKey.SuspendLayout();
            this.pnlDeleteKeyValue.SuspendLayout();
            this.pnlHomeKey.SuspendLayout();
            this.pnlHomeKeyValue.SuspendLayout();
            this.pnlEndKeyValue.SuspendLayout();
            this.pnlPageDownKey.SuspendLayout();
            this.pnlPageDownKeyValue.SuspendLayout();
            this.pnlPageUpKey.SuspendLayout();
            this.pnlPageUpKeyValue.SuspendLayout();
            this.pnlAltKey.SuspendLayout();
            this.pnlAltKeyValue.SuspendLayout();
            this.pnlControlKey.SuspendLayout();
            this.pnlControlKeyValue.SuspendLayout();
            this.pnlShiftKey.SuspendLayout();
            this.pnlShiftKeyValue.SuspendLayout();
            this.pnlEndKey.SuspendLayout();
            this.pnlValuesHeading1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblKeyStrokes
            // 
            this.tblKeyStrokes.BackColor = System.Drawing.SystemColors.Control;
            this.tblKeyStrokes.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tblKeyStrokes.ColumnCount = 2;
      this.tblKeyStrokes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 102F));
      this.tblKeyStrokes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 297F));
      this.tblKeyStrokes.Controls.Add(this.pnlEnterKey, 0, 1);
      this.tblKeyStrokes.Controls.Add(this.pnlEnterKeyValue, 1, 1);
      this.tblKeyStrokes.Controls.Add(this.pnlEscapeKey, 0, 2);
      this.tblKeyStrokes.Controls.Add(this.pnlEscapeKeyValue, 1, 2);
      this.tblKeyStrokes.Controls.Add(this.pnlTabKey, 0, 3);
      this.tblKeyStrokes.Controls.Add(this.pnlTabKeyValue, 1, 3);
      this.tblKeyStrokes.Controls.Add(this.pnlBackspaceKey, 0, 4);
      this.tblKeyStrokes.Controls.Add(this.pnlBackspaceKeyValue, 1, 4);
      this.tblKeyStrokes.Controls.Add(this.pnlLeftArrowKey, 0, 5);
      this.tblKeyStrokes.Controls.Add(this.pnlLeftArrowKeyValue, 1, 5);
      this.tblKeyStrokes.Controls.Add(this.pnlRightArrowKey, 0, 6);
      this.tblKeyStrokes.Controls.Add(this.pnlRightArrowKeyValue, 1, 6);
      this.tblKeyStrokes.Controls.Add(this.pnlUpArrowKey, 0, 7);
      this.tblKeyStrokes.Controls.Add(this.pnlUpArrowKeyValue, 1, 7);
      this.tblKeyStrokes.Controls.Add(this.pnlDownArrowKey, 0, 8);
      this.tblKeyStrokes.Controls.Add(this.pnlDownArrowKeyValue, 1, 8);
      this.tblKeyStrokes.Controls.Add(this.pnlKeysHeading, 0, 0);
      this.tblKeyStrokes.Controls.Add(this.pnlValuesHeading, 1, 0);
      this.tblKeyStrokes.Location = new System.Drawing.Point(3, 119);
            this.tblKeyStrokes.Name = "tblKeyStrokes";
      this.tblKeyStrokes.RowCount = 9;
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes.Size = new System.Drawing.Size(247, 219);
            this.tblKeyStrokes.TabIndex = 1;
      this.tblKeyStrokes.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tblKeyStrokes_CellPaint);
            // 
            // pnlEnterKey
            // 
            this.pnlEnterKey.Controls.Add(this.lblEnterKey);
            this.pnlEnterKey.Location = new System.Drawing.Point(4, 25);
            this.pnlEnterKey.Name = "pnlEnterKey";
            this.pnlEnterKey.Size = new System.Drawing.Size(96, 17);
            this.pnlEnterKey.TabIndex = 0;
            // 
            // lblEnterKey
            // 
            this.lblEnterKey.AutoSize = true;
            this.lblEnterKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnterKey.Location = new System.Drawing.Point(3, 3);
            this.lblEnterKey.Name = "lblEnterKey";
            this.lblEnterKey.Size = new System.Drawing.Size(36, 12);
            this.lblEnterKey.TabIndex = 2;
            this.lblEnterKey.Text = "ENTER";
            // 
            // pnlEnterKeyValue
            // 
            this.pnlEnterKeyValue.Controls.Add(this.lblEnterKeyValue);
            this.pnlEnterKeyValue.Location = new System.Drawing.Point(107, 25);
            this.pnlEnterKeyValue.Name = "pnlEnterKeyValue";
            this.pnlEnterKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlEnterKeyValue.TabIndex = 1;
            // 
            // lblEnterKeyValue
            // 
            this.lblEnterKeyValue.AutoSize = true;
            this.lblEnterKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnterKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblEnterKeyValue.Name = "lblEnterKeyValue";
            this.lblEnterKeyValue.Size = new System.Drawing.Size(69, 12);
            this.lblEnterKeyValue.TabIndex = 0;
            this.lblEnterKeyValue.Text = "${KEY_ENTER}";
            // 
            // pnlEscapeKey
            // 
            this.pnlEscapeKey.Controls.Add(this.lblEscapeKey);
            this.pnlEscapeKey.Location = new System.Drawing.Point(4, 49);
            this.pnlEscapeKey.Name = "pnlEscapeKey";
            this.pnlEscapeKey.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnlEscapeKey.Size = new System.Drawing.Size(96, 17);
            this.pnlEscapeKey.TabIndex = 2;
            // 
            // lblEscapeKey
            // 
            this.lblEscapeKey.AutoSize = true;
            this.lblEscapeKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEscapeKey.Location = new System.Drawing.Point(3, 3);
            this.lblEscapeKey.Name = "lblEscapeKey";
            this.lblEscapeKey.Size = new System.Drawing.Size(43, 12);
            this.lblEscapeKey.TabIndex = 0;
            this.lblEscapeKey.Text = "ESCAPE";
            // 
            // pnlEscapeKeyValue
            // 
            this.pnlEscapeKeyValue.Controls.Add(this.lblEscapeKeyValue);
            this.pnlEscapeKeyValue.Location = new System.Drawing.Point(107, 49);
            this.pnlEscapeKeyValue.Name = "pnlEscapeKeyValue";
            this.pnlEscapeKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlEscapeKeyValue.TabIndex = 3;
            // 
            // lblEscapeKeyValue
            // 
            this.lblEscapeKeyValue.AutoSize = true;
            this.lblEscapeKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEscapeKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblEscapeKeyValue.Name = "lblEscapeKeyValue";
            this.lblEscapeKeyValue.Size = new System.Drawing.Size(57, 12);
            this.lblEscapeKeyValue.TabIndex = 2;
            this.lblEscapeKeyValue.Text = "${KEY_ESC}";
            // 
            // pnlTabKey
            // 
            this.pnlTabKey.Controls.Add(this.lblTabKey);
            this.pnlTabKey.Location = new System.Drawing.Point(4, 73);
            this.pnlTabKey.Name = "pnlTabKey";
            this.pnlTabKey.Size = new System.Drawing.Size(96, 17);
            this.pnlTabKey.TabIndex = 4;
            // 
            // lblTabKey
            // 
            this.lblTabKey.AutoSize = true;
            this.lblTabKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTabKey.Location = new System.Drawing.Point(3, 3);
            this.lblTabKey.Name = "lblTabKey";
            this.lblTabKey.Size = new System.Drawing.Size(23, 12);
            this.lblTabKey.TabIndex = 0;
            this.lblTabKey.Text = "TAB";
            // 
            // pnlTabKeyValue
            // 
            this.pnlTabKeyValue.Controls.Add(this.lblTabKeyValue);
            this.pnlTabKeyValue.Location = new System.Drawing.Point(107, 73);
            this.pnlTabKeyValue.Name = "pnlTabKeyValue";
            this.pnlTabKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlTabKeyValue.TabIndex = 5;
            // 
            // lblTabKeyValue
            // 
            this.lblTabKeyValue.AutoSize = true;
            this.lblTabKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTabKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblTabKeyValue.Name = "lblTabKeyValue";
            this.lblTabKeyValue.Size = new System.Drawing.Size(56, 12);
            this.lblTabKeyValue.TabIndex = 0;
            this.lblTabKeyValue.Text = "${KEY_TAB}";
            // 
            // pnlBackspaceKey
            // 
            this.pnlBackspaceKey.Controls.Add(this.lblBackspaceKey);
            this.pnlBackspaceKey.Location = new System.Drawing.Point(4, 97);
            this.pnlBackspaceKey.Name = "pnlBackspaceKey";
            this.pnlBackspaceKey.Size = new System.Drawing.Size(96, 17);
            this.pnlBackspaceKey.TabIndex = 8;
            // 
            // lblBackspaceKey
            // 
            this.lblBackspaceKey.AutoSize = true;
            this.lblBackspaceKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackspaceKey.Location = new System.Drawing.Point(3, 3);
            this.lblBackspaceKey.Name = "lblBackspaceKey";
            this.lblBackspaceKey.Size = new System.Drawing.Size(63, 12);
            this.lblBackspaceKey.TabIndex = 0;
            this.lblBackspaceKey.Text = "BACKSPACE";
            // 
            // pnlBackspaceKeyValue
            // 
            this.pnlBackspaceKeyValue.Controls.Add(this.lblBackspaceKeyValue);
            this.pnlBackspaceKeyValue.Location = new System.Drawing.Point(107, 97);
            this.pnlBackspaceKeyValue.Name = "pnlBackspaceKeyValue";
            this.pnlBackspaceKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlBackspaceKeyValue.TabIndex = 9;
            // 
            // lblBackspaceKeyValue
            // 
            this.lblBackspaceKeyValue.AutoSize = true;
            this.lblBackspaceKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackspaceKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblBackspaceKeyValue.Name = "lblBackspaceKeyValue";
            this.lblBackspaceKeyValue.Size = new System.Drawing.Size(96, 12);
            this.lblBackspaceKeyValue.TabIndex = 0;
            this.lblBackspaceKeyValue.Text = "${KEY_BACKSPACE}";
            // 
            // pnlLeftArrowKey
            // 
            this.pnlLeftArrowKey.Controls.Add(this.lblLeftArrowKey);
            this.pnlLeftArrowKey.Location = new System.Drawing.Point(4, 121);
            this.pnlLeftArrowKey.Name = "pnlLeftArrowKey";
            this.pnlLeftArrowKey.Size = new System.Drawing.Size(96, 17);
            this.pnlLeftArrowKey.TabIndex = 10;
            // 
            // lblLeftArrowKey
            // 
            this.lblLeftArrowKey.AutoSize = true;
            this.lblLeftArrowKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftArrowKey.Location = new System.Drawing.Point(3, 3);
            this.lblLeftArrowKey.Name = "lblLeftArrowKey";
            this.lblLeftArrowKey.Size = new System.Drawing.Size(66, 12);
            this.lblLeftArrowKey.TabIndex = 0;
            this.lblLeftArrowKey.Text = "LEFT ARROW";
            // 
            // pnlLeftArrowKeyValue
            // 
            this.pnlLeftArrowKeyValue.Controls.Add(this.lblLeftArrowKeyValue);
            this.pnlLeftArrowKeyValue.Location = new System.Drawing.Point(107, 121);
            this.pnlLeftArrowKeyValue.Name = "pnlLeftArrowKeyValue";
            this.pnlLeftArrowKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlLeftArrowKeyValue.TabIndex = 11;
            // 
            // lblLeftArrowKeyValue
            // 
            this.lblLeftArrowKeyValue.AutoSize = true;
            this.lblLeftArrowKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftArrowKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblLeftArrowKeyValue.Name = "lblLeftArrowKeyValue";
            this.lblLeftArrowKeyValue.Size = new System.Drawing.Size(60, 12);
            this.lblLeftArrowKeyValue.TabIndex = 0;
            this.lblLeftArrowKeyValue.Text = "${KEY_LEFT}";
            // 
            // pnlRightArrowKey
            // 
            this.pnlRightArrowKey.Controls.Add(this.lblRightArrowKey);
            this.pnlRightArrowKey.Location = new System.Drawing.Point(4, 145);
            this.pnlRightArrowKey.Name = "pnlRightArrowKey";
            this.pnlRightArrowKey.Size = new System.Drawing.Size(96, 17);
            this.pnlRightArrowKey.TabIndex = 12;
            // 
            // lblRightArrowKey
            // 
            this.lblRightArrowKey.AutoSize = true;
            this.lblRightArrowKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightArrowKey.Location = new System.Drawing.Point(3, 3);
            this.lblRightArrowKey.Name = "lblRightArrowKey";
            this.lblRightArrowKey.Size = new System.Drawing.Size(73, 12);
            this.lblRightArrowKey.TabIndex = 0;
            this.lblRightArrowKey.Text = "RIGHT ARROW";
            // 
            // pnlRightArrowKeyValue
            // 
            this.pnlRightArrowKeyValue.Controls.Add(this.lblRightArrowKeyValue);
            this.pnlRightArrowKeyValue.Location = new System.Drawing.Point(107, 145);
            this.pnlRightArrowKeyValue.Name = "pnlRightArrowKeyValue";
            this.pnlRightArrowKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlRightArrowKeyValue.TabIndex = 13;
            // 
            // lblRightArrowKeyValue
            // 
            this.lblRightArrowKeyValue.AutoSize = true;
            this.lblRightArrowKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightArrowKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblRightArrowKeyValue.Name = "lblRightArrowKeyValue";
            this.lblRightArrowKeyValue.Size = new System.Drawing.Size(67, 12);
            this.lblRightArrowKeyValue.TabIndex = 0;
            this.lblRightArrowKeyValue.Text = "${KEY_RIGHT}";
            // 
            // pnlUpArrowKey
            // 
            this.pnlUpArrowKey.Controls.Add(this.lblUpArrowKey);
            this.pnlUpArrowKey.Location = new System.Drawing.Point(4, 169);
            this.pnlUpArrowKey.Name = "pnlUpArrowKey";
            this.pnlUpArrowKey.Size = new System.Drawing.Size(96, 17);
            this.pnlUpArrowKey.TabIndex = 14;
            // 
            // lblUpArrowKey
            // 
            this.lblUpArrowKey.AutoSize = true;
            this.lblUpArrowKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpArrowKey.Location = new System.Drawing.Point(3, 3);
            this.lblUpArrowKey.Name = "lblUpArrowKey";
            this.lblUpArrowKey.Size = new System.Drawing.Size(57, 12);
            this.lblUpArrowKey.TabIndex = 0;
            this.lblUpArrowKey.Text = "UP ARROW";
            // 
            // pnlUpArrowKeyValue
            // 
            this.pnlUpArrowKeyValue.Controls.Add(this.lblUpArrowKeyValue);
            this.pnlUpArrowKeyValue.Location = new System.Drawing.Point(107, 169);
            this.pnlUpArrowKeyValue.Name = "pnlUpArrowKeyValue";
            this.pnlUpArrowKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlUpArrowKeyValue.TabIndex = 15;
            // 
            // lblUpArrowKeyValue
            // 
            this.lblUpArrowKeyValue.AutoSize = true;
            this.lblUpArrowKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpArrowKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblUpArrowKeyValue.Name = "lblUpArrowKeyValue";
            this.lblUpArrowKeyValue.Size = new System.Drawing.Size(51, 12);
            this.lblUpArrowKeyValue.TabIndex = 0;
            this.lblUpArrowKeyValue.Text = "${KEY_UP}";
            // 
            // pnlDownArrowKey
            // 
            this.pnlDownArrowKey.Controls.Add(this.lblDownArrowKey);
            this.pnlDownArrowKey.Location = new System.Drawing.Point(4, 193);
            this.pnlDownArrowKey.Name = "pnlDownArrowKey";
            this.pnlDownArrowKey.Size = new System.Drawing.Size(95, 17);
            this.pnlDownArrowKey.TabIndex = 16;
            // 
            // lblDownArrowKey
            // 
            this.lblDownArrowKey.AutoSize = true;
            this.lblDownArrowKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDownArrowKey.Location = new System.Drawing.Point(3, 3);
            this.lblDownArrowKey.Name = "lblDownArrowKey";
            this.lblDownArrowKey.Size = new System.Drawing.Size(74, 12);
            this.lblDownArrowKey.TabIndex = 0;
            this.lblDownArrowKey.Text = "DOWN ARROW";
            // 
            // pnlDownArrowKeyValue
            // 
            this.pnlDownArrowKeyValue.Controls.Add(this.lblDownArrowKeyValue);
            this.pnlDownArrowKeyValue.Location = new System.Drawing.Point(107, 193);
            this.pnlDownArrowKeyValue.Name = "pnlDownArrowKeyValue";
            this.pnlDownArrowKeyValue.Size = new System.Drawing.Size(102, 17);
            this.pnlDownArrowKeyValue.TabIndex = 17;
            // 
            // lblDownArrowKeyValue
            // 
            this.lblDownArrowKeyValue.AutoSize = true;
            this.lblDownArrowKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDownArrowKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblDownArrowKeyValue.Name = "lblDownArrowKeyValue";
            this.lblDownArrowKeyValue.Size = new System.Drawing.Size(68, 12);
            this.lblDownArrowKeyValue.TabIndex = 0;
            this.lblDownArrowKeyValue.Text = "${KEY_DOWN}";
            // 
            // pnlKeysHeading
            // 
            this.pnlKeysHeading.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.pnlKeysHeading.Controls.Add(this.lblKeysHeading);
            this.pnlKeysHeading.Location = new System.Drawing.Point(4, 4);
            this.pnlKeysHeading.Name = "pnlKeysHeading";
            this.pnlKeysHeading.Size = new System.Drawing.Size(96, 14);
            this.pnlKeysHeading.TabIndex = 18;
            // 
            // lblKeysHeading
            // 
            this.lblKeysHeading.AutoSize = true;
            this.lblKeysHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKeysHeading.Location = new System.Drawing.Point(28, 0);
            this.lblKeysHeading.Name = "lblKeysHeading";
            this.lblKeysHeading.Size = new System.Drawing.Size(30, 12);
      this.lblKeysHeading.TabIndex = 3;
      this.lblKeysHeading.Text = "Keys";
            // 
            // pnlValuesHeading
            // 
            this.pnlValuesHeading.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.pnlValuesHeading.Controls.Add(this.lblValuesHeading);
            this.pnlValuesHeading.Location = new System.Drawing.Point(107, 4);
            this.pnlValuesHeading.Name = "pnlValuesHeading";
            this.pnlValuesHeading.Size = new System.Drawing.Size(102, 14);
            this.pnlValuesHeading.TabIndex = 19;
            // 
            // lblValuesHeading
            // 
            this.lblValuesHeading.AutoSize = true;
            this.lblValuesHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValuesHeading.Location = new System.Drawing.Point(32, 0);
            this.lblValuesHeading.Name = "lblValuesHeading";
            this.lblValuesHeading.Size = new System.Drawing.Size(40, 12);
            this.lblValuesHeading.TabIndex = 0;
            this.lblValuesHeading.Text = "Values";
            // 
            // pnlMain
            // 
            this.pnlMain.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolTip;
            this.pnlMain.BackColor = System.Drawing.SystemColors.Window;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Controls.Add(this.tblKeyStrokes1);
            this.pnlMain.Controls.Add(this.tblKeyStrokes);
            this.pnlMain.Controls.Add(this.lblDescription);
            this.pnlMain.Controls.Add(this.lblTitle);
            this.pnlMain.Location = new System.Drawing.Point(4, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(496, 363);
            this.pnlMain.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(3, 344);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(480, 13);
            this.lblInfo.TabIndex = 5;
            this.lblInfo.Text = "* Represents a character or key you designate like ${KEY_CTRL+ c}, ${KEY_ALT+K" +
    "EY_TAB}, etc..";
            // 
            // tblKeyStrokes1
            // 
            this.tblKeyStrokes1.BackColor = System.Drawing.SystemColors.Control;
            this.tblKeyStrokes1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tblKeyStrokes1.ColumnCount = 2;
      this.tblKeyStrokes1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 92F));
      this.tblKeyStrokes1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 307F));
      this.tblKeyStrokes1.Controls.Add(this.pnlKeysHeading1, 0, 0);
      this.tblKeyStrokes1.Controls.Add(this.pnlDeleteKey, 0, 1);
      this.tblKeyStrokes1.Controls.Add(this.pnlDeleteKeyValue, 1, 1);
      this.tblKeyStrokes1.Controls.Add(this.pnlHomeKey, 0, 2);
      this.tblKeyStrokes1.Controls.Add(this.pnlHomeKeyValue, 1, 2);
      this.tblKeyStrokes1.Controls.Add(this.pnlEndKeyValue, 1, 3);
      this.tblKeyStrokes1.Controls.Add(this.pnlPageDownKey, 0, 4);
      this.tblKeyStrokes1.Controls.Add(this.pnlPageDownKeyValue, 1, 4);
      this.tblKeyStrokes1.Controls.Add(this.pnlPageUpKey, 0, 5);
      this.tblKeyStrokes1.Controls.Add(this.pnlPageUpKeyValue, 1, 5);
      this.tblKeyStrokes1.Controls.Add(this.pnlAltKey, 0, 6);
      this.tblKeyStrokes1.Controls.Add(this.pnlAltKeyValue, 1, 6);
      this.tblKeyStrokes1.Controls.Add(this.pnlControlKey, 0, 7);
      this.tblKeyStrokes1.Controls.Add(this.pnlControlKeyValue, 1, 7);
      this.tblKeyStrokes1.Controls.Add(this.pnlShiftKey, 0, 8);
      this.tblKeyStrokes1.Controls.Add(this.pnlShiftKeyValue, 1, 8);
      this.tblKeyStrokes1.Controls.Add(this.pnlEndKey, 0, 3);
      this.tblKeyStrokes1.Controls.Add(this.pnlValuesHeading1, 1, 0);
      this.tblKeyStrokes1.Location = new System.Drawing.Point(252, 119);
            this.tblKeyStrokes1.Name = "tblKeyStrokes1";
      this.tblKeyStrokes1.RowCount = 9;
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
      this.tblKeyStrokes1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tblKeyStrokes1.Size = new System.Drawing.Size(239, 219);
            this.tblKeyStrokes1.TabIndex = 4;
      this.tblKeyStrokes1.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tblKeyStrokes1_CellPaint);
      // 
      // pnlKeysHeading1
      // 
      this.pnlKeysHeading1.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.pnlKeysHeading1.Controls.Add(this.lblKeysHeading1);
      this.pnlKeysHeading1.Location = new System.Drawing.Point(4, 4);
      this.pnlKeysHeading1.Name = "pnlKeysHeading1";
      this.pnlKeysHeading1.Size = new System.Drawing.Size(75, 14);
            this.pnlKeysHeading1.TabIndex = 21;
            // 
            // lblKeysHeading1
            // 
            this.lblKeysHeading1.AutoSize = true;
            this.lblKeysHeading1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKeysHeading1.Location = new System.Drawing.Point(19, 0);
            this.lblKeysHeading1.Name = "lblKeysHeading1";
            this.lblKeysHeading1.Size = new System.Drawing.Size(30, 12);
      this.lblKeysHeading1.TabIndex = 3;
      this.lblKeysHeading1.Text = "Keys";
            // 
            // pnlDeleteKey
            // 
            this.pnlDeleteKey.Controls.Add(this.lblDeleteKey);
            this.pnlDeleteKey.Location = new System.Drawing.Point(4, 25);
            this.pnlDeleteKey.Name = "pnlDeleteKey";
            this.pnlDeleteKey.Size = new System.Drawing.Size(74, 17);
            this.pnlDeleteKey.TabIndex = 0;
            // 
            // lblDeleteKey
            // 
            this.lblDeleteKey.AutoSize = true;
            this.lblDeleteKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeleteKey.Location = new System.Drawing.Point(3, 3);
            this.lblDeleteKey.Name = "lblDeleteKey";
            this.lblDeleteKey.Size = new System.Drawing.Size(40, 12);
            this.lblDeleteKey.TabIndex = 2;
            this.lblDeleteKey.Text = "DELETE";
            // 
            // pnlDeleteKeyValue
            // 
            this.pnlDeleteKeyValue.Controls.Add(this.lblDeleteKeyValue);
            this.pnlDeleteKeyValue.Location = new System.Drawing.Point(97, 25);
            this.pnlDeleteKeyValue.Name = "pnlDeleteKeyValue";
            this.pnlDeleteKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlDeleteKeyValue.TabIndex = 1;
            // 
            // lblDeleteKeyValue
            // 
            this.lblDeleteKeyValue.AutoSize = true;
            this.lblDeleteKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeleteKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblDeleteKeyValue.Name = "lblDeleteKeyValue";
            this.lblDeleteKeyValue.Size = new System.Drawing.Size(73, 12);
            this.lblDeleteKeyValue.TabIndex = 0;
            this.lblDeleteKeyValue.Text = "${KEY_DELETE}";
            // 
            // pnlHomeKey
            // 
            this.pnlHomeKey.Controls.Add(this.lblHomeKey);
            this.pnlHomeKey.Location = new System.Drawing.Point(4, 49);
            this.pnlHomeKey.Name = "pnlHomeKey";
            this.pnlHomeKey.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnlHomeKey.Size = new System.Drawing.Size(74, 17);
            this.pnlHomeKey.TabIndex = 2;
            // 
            // lblHomeKey
            // 
            this.lblHomeKey.AutoSize = true;
            this.lblHomeKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHomeKey.Location = new System.Drawing.Point(3, 3);
            this.lblHomeKey.Name = "lblHomeKey";
            this.lblHomeKey.Size = new System.Drawing.Size(34, 12);
            this.lblHomeKey.TabIndex = 0;
            this.lblHomeKey.Text = "HOME";
            // 
            // pnlHomeKeyValue
            // 
            this.pnlHomeKeyValue.Controls.Add(this.lblHomeKeyValue);
            this.pnlHomeKeyValue.Location = new System.Drawing.Point(97, 49);
            this.pnlHomeKeyValue.Name = "pnlHomeKeyValue";
            this.pnlHomeKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlHomeKeyValue.TabIndex = 3;
            // 
            // lblHomeKeyValue
            // 
            this.lblHomeKeyValue.AutoSize = true;
            this.lblHomeKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHomeKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblHomeKeyValue.Name = "lblHomeKeyValue";
            this.lblHomeKeyValue.Size = new System.Drawing.Size(67, 12);
            this.lblHomeKeyValue.TabIndex = 2;
            this.lblHomeKeyValue.Text = "${KEY_HOME}";
            // 
            // pnlEndKeyValue
            // 
            this.pnlEndKeyValue.Controls.Add(this.lblEndKeyValue);
            this.pnlEndKeyValue.Location = new System.Drawing.Point(97, 73);
            this.pnlEndKeyValue.Name = "pnlEndKeyValue";
            this.pnlEndKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlEndKeyValue.TabIndex = 5;
            // 
            // lblEndKeyValue
            // 
            this.lblEndKeyValue.AutoSize = true;
            this.lblEndKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblEndKeyValue.Name = "lblEndKeyValue";
            this.lblEndKeyValue.Size = new System.Drawing.Size(58, 12);
            this.lblEndKeyValue.TabIndex = 0;
            this.lblEndKeyValue.Text = "${KEY_END}";
            // 
            // pnlPageDownKey
            // 
            this.pnlPageDownKey.Controls.Add(this.lblPageDownKey);
            this.pnlPageDownKey.Location = new System.Drawing.Point(4, 97);
            this.pnlPageDownKey.Name = "pnlPageDownKey";
            this.pnlPageDownKey.Size = new System.Drawing.Size(74, 17);
            this.pnlPageDownKey.TabIndex = 6;
            // 
            // lblPageDownKey
            // 
            this.lblPageDownKey.AutoSize = true;
            this.lblPageDownKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageDownKey.Location = new System.Drawing.Point(3, 3);
            this.lblPageDownKey.Name = "lblPageDownKey";
            this.lblPageDownKey.Size = new System.Drawing.Size(63, 12);
            this.lblPageDownKey.TabIndex = 0;
            this.lblPageDownKey.Text = "PAGE DOWN";
            // 
            // pnlPageDownKeyValue
            // 
            this.pnlPageDownKeyValue.Controls.Add(this.lblPageDownKeyValue);
            this.pnlPageDownKeyValue.Location = new System.Drawing.Point(97, 97);
            this.pnlPageDownKeyValue.Name = "pnlPageDownKeyValue";
            this.pnlPageDownKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlPageDownKeyValue.TabIndex = 7;
            // 
            // lblPageDownKeyValue
            // 
            this.lblPageDownKeyValue.AutoSize = true;
            this.lblPageDownKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageDownKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblPageDownKeyValue.Name = "lblPageDownKeyValue";
            this.lblPageDownKeyValue.Size = new System.Drawing.Size(94, 12);
            this.lblPageDownKeyValue.TabIndex = 0;
            this.lblPageDownKeyValue.Text = "${KEY_PAGEDOWN}";
            // 
            // pnlPageUpKey
            // 
            this.pnlPageUpKey.Controls.Add(this.lblPageUpKey);
            this.pnlPageUpKey.Location = new System.Drawing.Point(4, 121);
            this.pnlPageUpKey.Name = "pnlPageUpKey";
            this.pnlPageUpKey.Size = new System.Drawing.Size(74, 17);
            this.pnlPageUpKey.TabIndex = 8;
            // 
            // lblPageUpKey
            // 
            this.lblPageUpKey.AutoSize = true;
            this.lblPageUpKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageUpKey.Location = new System.Drawing.Point(3, 3);
            this.lblPageUpKey.Name = "lblPageUpKey";
            this.lblPageUpKey.Size = new System.Drawing.Size(46, 12);
            this.lblPageUpKey.TabIndex = 0;
            this.lblPageUpKey.Text = "PAGE UP";
            // 
            // pnlPageUpKeyValue
            // 
            this.pnlPageUpKeyValue.Controls.Add(this.lblPageUpKeyValue);
            this.pnlPageUpKeyValue.Location = new System.Drawing.Point(97, 121);
            this.pnlPageUpKeyValue.Name = "pnlPageUpKeyValue";
            this.pnlPageUpKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlPageUpKeyValue.TabIndex = 9;
            // 
            // lblPageUpKeyValue
            // 
            this.lblPageUpKeyValue.AutoSize = true;
            this.lblPageUpKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageUpKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblPageUpKeyValue.Name = "lblPageUpKeyValue";
            this.lblPageUpKeyValue.Size = new System.Drawing.Size(77, 12);
            this.lblPageUpKeyValue.TabIndex = 0;
            this.lblPageUpKeyValue.Text = "${KEY_PAGEUP}";
            // 
            // pnlAltKey
            // 
            this.pnlAltKey.Controls.Add(this.lblAltKey);
            this.pnlAltKey.Location = new System.Drawing.Point(4, 145);
            this.pnlAltKey.Name = "pnlAltKey";
            this.pnlAltKey.Size = new System.Drawing.Size(74, 16);
            this.pnlAltKey.TabIndex = 10;
            // 
            // lblAltKey
            // 
            this.lblAltKey.AutoSize = true;
            this.lblAltKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAltKey.Location = new System.Drawing.Point(3, 3);
            this.lblAltKey.Name = "lblAltKey";
            this.lblAltKey.Size = new System.Drawing.Size(22, 12);
            this.lblAltKey.TabIndex = 0;
            this.lblAltKey.Text = "ALT";
            // 
            // pnlAltKeyValue
            // 
            this.pnlAltKeyValue.Controls.Add(this.lblAltKeyValue);
            this.pnlAltKeyValue.Location = new System.Drawing.Point(97, 145);
            this.pnlAltKeyValue.Name = "pnlAltKeyValue";
            this.pnlAltKeyValue.Size = new System.Drawing.Size(112, 16);
            this.pnlAltKeyValue.TabIndex = 11;
            // 
            // lblAltKeyValue
            // 
            this.lblAltKeyValue.AutoSize = true;
            this.lblAltKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAltKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblAltKeyValue.Name = "lblAltKeyValue";
            this.lblAltKeyValue.Size = new System.Drawing.Size(68, 12);
            this.lblAltKeyValue.TabIndex = 0;
            this.lblAltKeyValue.Text = "${KEY_ALT + *}";
            // 
            // pnlControlKey
            // 
            this.pnlControlKey.Controls.Add(this.lblControlKey);
            this.pnlControlKey.Location = new System.Drawing.Point(4, 168);
            this.pnlControlKey.Name = "pnlControlKey";
            this.pnlControlKey.Size = new System.Drawing.Size(74, 17);
            this.pnlControlKey.TabIndex = 12;
            // 
            // lblControlKey
            // 
            this.lblControlKey.AutoSize = true;
            this.lblControlKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblControlKey.Location = new System.Drawing.Point(3, 3);
            this.lblControlKey.Name = "lblControlKey";
            this.lblControlKey.Size = new System.Drawing.Size(29, 12);
            this.lblControlKey.TabIndex = 0;
            this.lblControlKey.Text = "CTRL";
            // 
            // pnlControlKeyValue
            // 
            this.pnlControlKeyValue.Controls.Add(this.lblControlKeyValue);
            this.pnlControlKeyValue.Location = new System.Drawing.Point(97, 168);
            this.pnlControlKeyValue.Name = "pnlControlKeyValue";
            this.pnlControlKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlControlKeyValue.TabIndex = 13;
            // 
            // lblControlKeyValue
            // 
            this.lblControlKeyValue.AutoSize = true;
            this.lblControlKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblControlKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblControlKeyValue.Name = "lblControlKeyValue";
            this.lblControlKeyValue.Size = new System.Drawing.Size(75, 12);
            this.lblControlKeyValue.TabIndex = 0;
            this.lblControlKeyValue.Text = "${KEY_CTRL + *}";
            // 
            // pnlShiftKey
            // 
            this.pnlShiftKey.Controls.Add(this.lblShiftKey);
            this.pnlShiftKey.Location = new System.Drawing.Point(4, 193);
            this.pnlShiftKey.Name = "pnlShiftKey";
            this.pnlShiftKey.Size = new System.Drawing.Size(74, 17);
            this.pnlShiftKey.TabIndex = 14;
            // 
            // lblShiftKey
            // 
            this.lblShiftKey.AutoSize = true;
            this.lblShiftKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShiftKey.Location = new System.Drawing.Point(3, 3);
            this.lblShiftKey.Name = "lblShiftKey";
            this.lblShiftKey.Size = new System.Drawing.Size(32, 12);
            this.lblShiftKey.TabIndex = 0;
            this.lblShiftKey.Text = "SHIFT";
            // 
            // pnlShiftKeyValue
            // 
            this.pnlShiftKeyValue.Controls.Add(this.lblShiftKeyValue);
            this.pnlShiftKeyValue.Location = new System.Drawing.Point(97, 193);
            this.pnlShiftKeyValue.Name = "pnlShiftKeyValue";
            this.pnlShiftKeyValue.Size = new System.Drawing.Size(112, 17);
            this.pnlShiftKeyValue.TabIndex = 15;
            // 
            // lblShiftKeyValue
            // 
            this.lblShiftKeyValue.AutoSize = true;
            this.lblShiftKeyValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShiftKeyValue.Location = new System.Drawing.Point(3, 3);
            this.lblShiftKeyValue.Name = "lblShiftKeyValue";
            this.lblShiftKeyValue.Size = new System.Drawing.Size(78, 12);
            this.lblShiftKeyValue.TabIndex = 0;
            this.lblShiftKeyValue.Text = "${KEY_SHIFT + *}\r\n";
            // 
            // pnlEndKey
            // 
            this.pnlEndKey.Controls.Add(this.lblEndKey);
            this.pnlEndKey.Location = new System.Drawing.Point(4, 73);
            this.pnlEndKey.Name = "pnlEndKey";
            this.pnlEndKey.Size = new System.Drawing.Size(75, 17);
            this.pnlEndKey.TabIndex = 4;
            // 
            // lblEndKey
            // 
            this.lblEndKey.AutoSize = true;
            this.lblEndKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndKey.Location = new System.Drawing.Point(3, 3);
            this.lblEndKey.Name = "lblEndKey";
            this.lblEndKey.Size = new System.Drawing.Size(25, 12);
            this.lblEndKey.TabIndex = 0;
            this.lblEndKey.Text = "END";
            // 
            // pnlValuesHeading1
            // 
            this.pnlValuesHeading1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.pnlValuesHeading1.Controls.Add(this.lblValuesHeading1);
            this.pnlValuesHeading1.Location = new System.Drawing.Point(97, 4);
            this.pnlValuesHeading1.Name = "pnlValuesHeading1";
            this.pnlValuesHeading1.Size = new System.Drawing.Size(112, 14);
            this.pnlValuesHeading1.TabIndex = 20;
            // 
            // lblValuesHeading1
            // 
            this.lblValuesHeading1.AutoSize = true;
            this.lblValuesHeading1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValuesHeading1.Location = new System.Drawing.Point(36, 0);
            this.lblValuesHeading1.Name = "lblValuesHeading1";
            this.lblValuesHeading1.Size = new System.Drawing.Size(40, 12);
            this.lblValuesHeading1.TabIndex = 0;
            this.lblValuesHeading1.Text = "Values";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(7, 25);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(22, 13);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "xxx";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(59)))), ((int)(((byte)(173)))));
            this.lblTitle.Location = new System.Drawing.Point(7, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(75, 18);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "SendKeys";
            // 
            // SendKeysToolTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 369);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendKeysToolTipForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SendKeys ToolTip Form";
            this.TopMost = true;
            this.tblKeyStrokes.ResumeLayout(false);
            this.pnlEnterKey.ResumeLayout(false);
            this.pnlEnterKey.PerformLayout();
            this.pnlEnterKeyValue.ResumeLayout(false);
            this.pnlEnterKeyValue.PerformLayout();
            this.pnlEscapeKey.ResumeLayout(false);
            this.pnlEscapeKey.PerformLayout();
            this.pnlEscapeKeyValue.ResumeLayout(false);
            this.pnlEscapeKeyValue.PerformLayout();
            this.pnlTabKey.ResumeLayout(false);
            this.pnlTabKey.PerformLayout();
            this.pnlTabKeyValue.ResumeLayout(false);
            this.pnlTabKeyValue.PerformLayout();
            this.pnlBackspaceKey.ResumeLayout(false);
            this.pnlBackspaceKey.PerformLayout();
            this.pnlBackspaceKeyValue.ResumeLayout(false);
            this.pnlBackspaceKeyValue.PerformLayout();
            this.pnlLeftArrowKey.ResumeLayout(false);
            this.pnlLeftArrowKey.PerformLayout();
            this.pnlLeftArrowKeyValue.ResumeLayout(false);
            this.pnlLeftArrowKeyValue.PerformLayout();
            this.pnlRightArrowKey.ResumeLayout(false);
            this.pnlRightArrowKey.PerformLayout();
            this.pnlRightArrowKeyValue.ResumeLayout(false);
            this.pnlRightArrowKeyValue.PerformLayout();
            this.pnlUpArrowKey.ResumeLayout(false);
            this.pnlUpArrowKey.PerformLayout();
            this.pnlUpArrowKeyValue.ResumeLayout(false);
            this.pnlUpArrowKeyValue.PerformLayout();
            this.pnlDownArrowKey.ResumeLayout(false);
            this.pnlDownArrowKey.PerformLayout();
            this.pnlDownArrowKeyValue.ResumeLayout(false);
            this.pnlDownArrowKeyValue.PerformLayout();
            this.pnlKeysHeading.ResumeLayout(false);
            this.pnlKeysHeading.PerformLayout();
            this.pnlValuesHeading.ResumeLayout(false);
            this.pnlValuesHeading.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.tblKeyStrokes1.ResumeLayout(false);
            this.pnlKeysHeading1.ResumeLayout(false);
            this.pnlKeysHeading1.PerformLayout();
            this.pnlDeleteKey.ResumeLayout(false);
            this.pnlDeleteKey.PerformLayout();
            this.pnlDeleteKeyValue.ResumeLayout(false);
            this.pnlDeleteKeyValue.PerformLayout();
            this.pnlHomeKey.ResumeLayout(false);
            this.pnlHomeKey.PerformLayout();
            this.pnlHomeKeyValue.ResumeLayout(false);
            this.pnlHomeKeyValue.PerformLayout();
            this.pnlEndKeyValue.ResumeLayout(false);
            this.pnlEndKeyValue.PerformLayout();
            this.pnlPageDownKey.ResumeLayout(false);
            this.pnlPageDownKey.PerformLayout();
            this.pnlPageDownKeyValue.ResumeLayout(false);
            this.pnlPageDownKeyValue.PerformLayout();
            this.pnlPageUpKey.ResumeLayout(false);
            this.pnlPageUpKey.PerformLayout();
            this.pnlPageUpKeyValue.ResumeLayout(false);
            this.pnlPageUpKeyValue.PerformLayout();
            this.pnlAltKey.ResumeLayout(false);
            this.pnlAltKey.PerformLayout();
            this.pnlAltKeyValue.ResumeLayout(false);
            this.pnlAltKeyValue.PerformLayout();
            this.pnlControlKey.ResumeLayout(false);
            this.pnlControlKey.PerformLayout();
            this.pnlControlKeyValue.ResumeLayout(false);
            this.pnlControlKeyValue.PerformLayout();
            this.pnlShiftKey.ResumeLayout(false);
            this.pnlShiftKey.PerformLayout();
            this.pnlShiftKeyValue.ResumeLayout(false);
            this.pnlShiftKeyValue.PerformLayout();
            this.pnlEndKey.ResumeLayout(false);
            this.pnlEndKey.PerformLayout();
            this.pnlValuesHeading1.ResumeLayout(false);
            this.pnlValuesHeading1.PerformLayout();
            this.ResumeLayout(false);

    }

    private IContainer components;
    private TableLayoutPanel tblKeyStrokes;
    private Panel pnlEnterKey;
    private Label lblEnterKey;
    private Panel pnlEnterKeyValue;
    private Label lblEnterKeyValue;
    private Panel pnlEscapeKey;
    private Label lblEscapeKey;
    private Panel pnlEscapeKeyValue;
    private Label lblEscapeKeyValue;
    private Panel pnlTabKey;
    private Label lblTabKey;
    private Panel pnlTabKeyValue;
    private Label lblTabKeyValue;
    private Panel pnlBackspaceKey;
    private Label lblBackspaceKey;
    private Panel pnlBackspaceKeyValue;
    private Label lblBackspaceKeyValue;
    private Panel pnlLeftArrowKey;
    private Label lblLeftArrowKey;
    private Panel pnlLeftArrowKeyValue;
    private Label lblLeftArrowKeyValue;
    private Panel pnlRightArrowKey;
    private Label lblRightArrowKey;
    private Panel pnlRightArrowKeyValue;
    private Label lblRightArrowKeyValue;
    private Panel pnlUpArrowKey;
    private Label lblUpArrowKey;
    private Panel pnlUpArrowKeyValue;
    private Label lblUpArrowKeyValue;
    private Panel pnlDownArrowKey;
    private Label lblDownArrowKey;
    private Panel pnlDownArrowKeyValue;
    private Label lblDownArrowKeyValue;
    private Panel pnlKeysHeading;
    private Label lblKeysHeading;
    private Panel pnlValuesHeading;
    private Label lblValuesHeading;
    private Panel pnlMain;
    private Label lblDescription;
    private Label lblTitle;
    private Label lblInfo;
    private TableLayoutPanel tblKeyStrokes1;
    private Panel pnlKeysHeading1;
    private Label lblKeysHeading1;
    private Panel pnlDeleteKey;
    private Label lblDeleteKey;
    private Panel pnlDeleteKeyValue;
    private Label lblDeleteKeyValue;
    private Panel pnlHomeKey;
    private Label lblHomeKey;
    private Panel pnlHomeKeyValue;
    private Label lblHomeKeyValue;
    private Panel pnlEndKeyValue;
    private Label lblEndKeyValue;
    private Panel pnlPageDownKey;
    private Label lblPageDownKey;
    private Panel pnlPageDownKeyValue;
    private Label lblPageDownKeyValue;
    private Panel pnlPageUpKey;
    private Label lblPageUpKey;
    private Panel pnlPageUpKeyValue;
    private Label lblPageUpKeyValue;
    private Panel pnlAltKey;
    private Label lblAltKey;
    private Panel pnlAltKeyValue;
    private Label lblAltKeyValue;
    private Panel pnlControlKey;
    private Label lblControlKey;
    private Panel pnlControlKeyValue;
    private Label lblControlKeyValue;
    private Panel pnlShiftKey;
    private Label lblShiftKey;
    private Panel pnlShiftKeyValue;
    private Label lblShiftKeyValue;
    private Panel pnlEndKey;
    private Label lblEndKey;
    private Panel pnlValuesHeading1;
    private Label lblValuesHeading1;

  }
}
