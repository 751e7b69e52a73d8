namespace DORLATIX.Controls.DevX
{
    partial class FormPythonEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPythonEditor));
            this.pythonEditorControl1 = new PythonEditorControl();
            this.SuspendLayout();
            // 
            // pythonEditorControl1
            // 
            this.pythonEditorControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pythonEditorControl1.EditText = "";
            this.pythonEditorControl1.Location = new System.Drawing.Point(0, 0);
            this.pythonEditorControl1.Name = "pythonEditorControl1";
            this.pythonEditorControl1.Size = new System.Drawing.Size(910, 547);
            this.pythonEditorControl1.TabIndex = 0;
            // 
            // FormPythonEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(910, 547);
            this.Controls.Add(this.pythonEditorControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormPythonEditor";
            this.Text = "Python Editor";
            this.ResumeLayout(false);
        }

        private PythonEditorControl pythonEditorControl1;
    }
}
