using DevExpress.XtraEditors;
using DORLATIX.Devices.DynoRT;
using DORLATIX.DevicePortal;
using DORLATIX.Localization;
using DORLATIX.Suite.Shared;
using DORLATIX.Utils;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DORLATIX.Diagnostics;
using Pendant = DORLATIX.Devices.DynoRT.Pendant;

namespace DORLATIX.Suite
{ // begin namespace

  // begin class FormSaveDynoRun
  /// <summary>
  /// Dialog to choose a file to save a run to.
  /// </summary>
  public partial class FormSaveDynoRun : XtraForm
  {
    private static readonly Regex LogfilePattern = new Regex(@"(^.*?)_(\d+)\.wp8$");
        private static readonly Regex SplitLogfilePattern = new Regex(@"^(.*?)_(\d+)(?:\((\d+)\))?\.(.+)$");

        #region Constructor / Destructor

        /// <summary>
        /// Initialize a new <see cref="FormSaveDynoRun"/>.
      /// </summary>
      public FormSaveDynoRun()
    {
      this.InitializeComponent();
      this.LocalizeComponent();
    }
    #endregion // Constructor / Destructor

    public bool doNotGraphRun = false;
    private string fullPathBeforeOptional;

    #region Properties

    /// <summary>
    /// Full directory path built from the base path and the selected fields.
    /// </summary>
    public string FullPath { get; private set; }

    public string Path { get; set; }
    public string FileName { get; set; }
    public string Title { get; set; }
    public string Notes { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string Year { get; set; }
    public string Customer { get; set; }
    public string Optional { get; set; }

    public string FullValidatedSavePath { get; private set; }

    #endregion Properties

    #region Startup

    /// <summary>
    /// "Autolocalize" all text (and a few non-text) properties.
    /// </summary>
    private void LocalizeComponent()
    {
      // Autolocalize strings
      this.Autolocalize();

      // Remember the size of the pendant hint control before doing an autosize.
      Size pendantHintSize = this.labelControlPendantHint.Size;

      // Autosize this form so the above localization works right.
      this.Autosize();

      // Restore the size of the pendant hint control.
      this.labelControlPendantHint.Size = pendantHintSize;
    }
        #endregion Startup
        private void PopulateComboBoxes()
        {
            GetMakes();
            GetModels();
            GetYears();
            GetCustomers();
            GetOptionals();
        }

        private void GetMakes()
        {
            // Create the background worker.
            BackgroundWorker worker = new BackgroundWorker();

            // Set-up the background worker's job.
            worker.DoWork += (sender, e) =>
            {
                // Get the path from the event handler.
                string path = e.Argument as string;

                // Create a string list to store whatever we find.
                List<string> foundStringElements = new List<string>();

                // See if the specified directory exists.
                if (Directory.Exists(path))
                {
                    // Loop through each directory found in the current directory.
                    foreach (string itemFound in Directory.GetDirectories(path))
                    {
                        // Get this item as a DirectoryInfo because the path has extra stuff we do not need.
                        DirectoryInfo directoryInfoFound = new DirectoryInfo(itemFound);

                        // Add this to the list for the background worker completed method to populate onto the form.
                        foundStringElements.Add(directoryInfoFound.Name);

                    }
                }

                // Put the list into the event handler.
                e.Result = foundStringElements;
            };

            // Set-up the background worker's operation for when it's finished.
            worker.RunWorkerCompleted += (sender, e) =>
            {
                // See if there was an exception while the background worker was working.
                if (e.Error == null)
                {
                    // Clear so we can re-populate the makes.
                    this.comboBoxEditMake.Properties.Items.Clear();

                    // Cast the result as the string list returned from above and add these items to the form.
                    List<string> resultItems = e.Result as List<string>;
                    // The lists are filled on the UI thread once the worker has finished; if the
                    // worker failed, the previous items stay in the combo.
                    foreach (string stringElement in resultItems)
                    {
                        this.comboBoxEditMake.Properties.Items.Add(stringElement);
                    }
                }
            };

            // Run the background worker asynchronously (do not block the UI).
            worker.RunWorkerAsync(this.Path);
        }

        private void GetModels()
        {
            // Models are listed only when a make is set; the same rule holds for each level below,
            // which lists its folders only when its parent is chosen.
            if (this.Make != null && this.Make != "")
            {
                // Create the background worker.
                BackgroundWorker worker = new BackgroundWorker();

                // Set-up the background worker's job.
                worker.DoWork += (sender, e) =>
                {
                    // Get the path from the event handler.
                    string path = e.Argument as string;

                    // Create a string list to store whatever we find.
                    List<string> foundStringElements = new List<string>();

                    // See if the specified directory exists.
                    if (Directory.Exists(path))
                    {
                        // Loop through each directory found in the current directory.
                        foreach (string itemFound in Directory.GetDirectories(path))
                        {
                            // Get this item as a DirectoryInfo because the path has extra stuff we do not need.
                            DirectoryInfo directoryInfoFound = new DirectoryInfo(itemFound);

                            // Add this to the list for the background worker completed method to populate onto the form.
                            foundStringElements.Add(directoryInfoFound.Name);
                        }
                    }

                    // Put the list into the event handler.
                    e.Result = foundStringElements;
                };

                // Set-up the background worker's operation for when it's finished.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    // See if there was an exception while the background worker was working.
                    if (e.Error == null)
                    {
                        // Clear so we can re-populate the models.
                        this.comboBoxEditModel.Properties.Items.Clear();

                        // Cast the result as the string list returned from above and add these items to the form.
                        List<string> resultItems = e.Result as List<string>;
                        foreach (string stringElement in resultItems)
                        {
                            this.comboBoxEditModel.Properties.Items.Add(stringElement);
                        }
                    }
                };
                // Folder paths here are joined with a literal backslash, whereas FullPath uses
                // Path.Combine; both give the same result for plain folder names.
                string Path1 = String.Format("{0}\\{1}", this.Path, this.Make);
                // Run the background worker asynchronously (do not block the UI).
                worker.RunWorkerAsync(Path1);
            }
        }
    
    private void GetYears()
    {
            if (this.Model != null && this.Model != "")
            {
                // Create the background worker.
                BackgroundWorker worker = new BackgroundWorker();

                // Set-up the background worker's job.
                worker.DoWork += (sender, e) =>
                {
                    // Get the path from the event handler.
                    string path = e.Argument as string;

                    // Create a string list to store whatever we find.
                    List<string> foundStringElements = new List<string>();

                    // See if the specified directory exists.
                    if (Directory.Exists(path))
                    {
                        // Loop through each directory found in the current directory.
                        foreach (string itemFound in Directory.GetDirectories(path))
                        {
                            // Get this item as a DirectoryInfo because the path has extra stuff we do not need.
                            DirectoryInfo directoryInfoFound = new DirectoryInfo(itemFound);

                            // Add this to the list for the background worker completed method to populate onto the form.
                            foundStringElements.Add(directoryInfoFound.Name);
                        }
                    }

                    // Put the list into the event handler.
                    e.Result = foundStringElements;
                };

                // Set-up the background worker's operation for when it's finished.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    // See if there was an exception while the background worker was working.
                    if (e.Error == null)
                    {
                        // Clear so we can re-populate the years.
                        this.comboBoxEditYear.Properties.Items.Clear();

                        // Cast the result as the string list returned from above and add these items to the form.
                        List<string> resultItems = e.Result as List<string>;
                        foreach (string stringElement in resultItems)
                        {
                            this.comboBoxEditYear.Properties.Items.Add(stringElement);
                        }
                    }
                };

                string Path1          = String.Format("{0}\\{1}\\{2}", this.Path, this.Make, this.Model);
                // Run the background worker asynchronously (do not block the UI).
                worker.RunWorkerAsync(Path1);
            }

            
        }

    private void GetCustomers()
    {
            if (this.Year != null && this.Year != "")
            {
                // Create the background worker.
                BackgroundWorker worker = new BackgroundWorker();

                // Set-up the background worker's job.
                worker.DoWork += (sender, e) =>
                {
                    // Get the path from the event handler.
                    string path = e.Argument as string;

                    // Create a string list to store whatever we find.
                    List<string> foundStringElements = new List<string>();

                    // See if the specified directory exists.
                    if (Directory.Exists(path))
                    {
                        // Loop through each directory found in the current directory.
                        foreach (string itemFound in Directory.GetDirectories(path))
                        {
                            // Get this item as a DirectoryInfo because the path has extra stuff we do not need.
                            DirectoryInfo directoryInfoFound = new DirectoryInfo(itemFound);

                            // Add this to the list for the background worker completed method to populate onto the form.
                            foundStringElements.Add(directoryInfoFound.Name);
                        }
                    }

                    // Put the list into the event handler.
                    e.Result = foundStringElements;
                };

                // Set-up the background worker's operation for when it's finished.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    // See if there was an exception while the background worker was working.
                    if (e.Error == null)
                    {
                        // Clear so we can re-populate the customers.
                        this.comboBoxEditCustomer.Properties.Items.Clear();

                        // Cast the result as the string list returned from above and add these items to the form.
                        List<string> resultItems = e.Result as List<string>;
                        foreach (string stringElement in resultItems)
                        {
                            this.comboBoxEditCustomer.Properties.Items.Add(stringElement);
                        }
                    }
                };
                string Path1 = String.Format("{0}\\{1}\\{2}\\{3}", this.Path, this.Make, this.Model, this.Year);

                // Run the background worker asynchronously (do not block the UI).
                worker.RunWorkerAsync(Path1);
            }

           
        }

        private void GetOptionals()
        {
            if (this.Customer != null && this.Customer != "")
            {
                // Create the background worker.
                BackgroundWorker worker = new BackgroundWorker();

                // Set-up the background worker's job.
                worker.DoWork += (sender, e) =>
                {
                    // Get the path from the event handler.
                    string path = e.Argument as string;

                    // Create a string list to store whatever we find.
                    List<string> foundStringElements = new List<string>();

                    // See if the specified directory exists.
                    if (Directory.Exists(path))
                    {
                        // Loop through each directory found in the current directory.
                        foreach (string itemFound in Directory.GetDirectories(path))
                        {
                            // Get this item as a DirectoryInfo because the path has extra stuff we do not need.
                            DirectoryInfo directoryInfoFound = new DirectoryInfo(itemFound);

                            // Add this to the list for the background worker completed method to populate onto the form.
                            foundStringElements.Add(directoryInfoFound.Name);
                        }
                    }

                    // Put the list into the event handler.
                    e.Result = foundStringElements;
                };

                // Set-up the background worker's operation for when it's finished.
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    // See if there was an exception while the background worker was working.
                    if (e.Error == null)
                    {
                        // Clear so we can re-populate the optionals.
                        this.comboBoxEditOptional.Properties.Items.Clear();

                        // Cast the result as the string list returned from above and add these items to the form.
                        List<string> resultItems = e.Result as List<string>;
                        foreach (string stringElement in resultItems)
                        {
                            this.comboBoxEditOptional.Properties.Items.Add(stringElement);
                        }
                    }
                };

                string Path1 = String.Format("{0}\\{1}\\{2}\\{3}\\{4}", this.Path, this.Make, this.Model, this.Year, this.Customer);

                // Run the background worker asynchronously (do not block the UI).
                worker.RunWorkerAsync(Path1);
            }


        }

        /// <summary>
        /// Save to the file named by the selected path and filename.
        /// This validates the destination, makes sure the file can be written
        /// and stores the entered values for the next run.
        /// </summary>
        private void simpleButtonOK_Click(object sender, EventArgs e)
    {
      SaveRunFile();
    }

    private void SaveRunFile()
    {
      //Recheck FullPath for invalid chars
      BuildFullPathString(setFilename: false);

      // The base folder is saved even if the checks below fail, so the next dialog starts from the
      // same root.
      SuiteInfo.SetDynoRunRootDirectory(Path);

      FileName = textEditFileName.Text;
      Title = textEditTitle.Text;
      Notes = memoEditNotes.Text;
      Make = comboBoxEditMake.Text;
      Model = comboBoxEditModel.Text;
      Year = comboBoxEditYear.Text;
      Customer = comboBoxEditCustomer.Text;
      Optional = comboBoxEditOptional.Text;
      
      bool pathOk = true;
      string finalSavePath = FullPath;

      //Ensure FullPath is valid
      if (!PathIsValid(finalSavePath))
      {
        pathOk = false;
        XtraMessageBox.Show(this, "Destination path is not valid.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      //Ensure FileName is valid
      if (pathOk && String.IsNullOrEmpty(FileName))
      {
        pathOk = false;
        XtraMessageBox.Show(this, "Filename cannot be blank.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      //Ensure final save path is good before continuing
      if (pathOk)
      {
        string fileToSaveTo = System.IO.Path.Combine(finalSavePath, FileName);

        //Add extension if missign
        if (!fileToSaveTo.EndsWith(".wp8"))
        {
          fileToSaveTo += ".wp8";
        }

        //check for existing files
        if (File.Exists(fileToSaveTo))
        {
          //Warn user that we're overwriting
          if (XtraMessageBox.Show(this, fileToSaveTo + " " + "already exists, would you like to overwrite it?".Localize(), "File Exists".Localize(), MessageBoxButtons.YesNo) != DialogResult.Yes)
          {
            pathOk = false;
          }
        }

        if (pathOk)
        {
          //Attempt to create directory if it DNE
          if (!Directory.Exists(finalSavePath))
          {
            try
            {
              // Cleared before the attempt so a failed CreateDirectory leaves pathOk false and
              // stops the later steps.
              pathOk = false;
              Directory.CreateDirectory(finalSavePath);
              pathOk = true;
            }
            catch (UnauthorizedAccessException uae)
            {
              XtraMessageBox.Show(this, "Access to the specified directory has been denied to Power Core. Please select another save location. (You may use the \"Browse\" button on the top right of this form).".Localize() + "\r\n" + "Save Directory".Localize() + ": \"" + finalSavePath + "\"", "Unauthorized Access".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
              Logger.Log(uae, "Cannot create dynorun save directory");
            }
            catch (PathTooLongException)
            {
              XtraMessageBox.Show(this, "The selected save path is too long! Please try to shorten the name of the location you'll be saving to. (Use the Notes field for details instead of file paths).".Localize(), "Path Too Long".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception exception)
            {
              XtraMessageBox.Show(this, "Unable to create save directory".Localize() + ": " + exception.Message + "\r\n" + "(Consider using the \"Browse\" button to set a new base path).".Localize(), "Unable to Save".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
          }
        }

        if (pathOk)
        {
          try
          {
            // pathOk is cleared first so that any exception thrown below leaves it false.
            pathOk = false;
            using (File.Create(fileToSaveTo)) { }
            File.Delete(fileToSaveTo);
            pathOk = true;
          }
          catch (UnauthorizedAccessException uae)
          {
            XtraMessageBox.Show(this, "Access to the specified path has been denied to Power Core. Please select another save location. (You may use the \"Browse\" button on the top right of this form).".Localize() + "\r\n" + "Save Path".Localize() + ": \"" + fileToSaveTo + "\"", "Unauthorized Access".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            Logger.Log(uae, "Cannot create dynorun save directory");
          }
          catch (PathTooLongException)
          {
            XtraMessageBox.Show(this, "The selected save path is too long! Please try to shorten the name of the location you'll be saving to. (Use the Notes field for details instead of file paths).".Localize(), "Path Too Long".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          catch (Exception exception)
          {
            XtraMessageBox.Show(this, "Unable to save file!".Localize() + ": " + exception.Message + "\r\n" + "(Consider using the \"Browse\" button to set a new base path).".Localize(), "Unable to Save".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }

        // Only a fully checked path reaches this point; the values are stored in SuiteInfo so the
        // next dialog opens with them.
        if (pathOk)
        {
          FullValidatedSavePath = fileToSaveTo;
          SuiteInfo.FileName = FileName;
          SuiteInfo.Title = Title;
          SuiteInfo.Notes = Notes;
          SuiteInfo.Make = Make;
          SuiteInfo.Model = Model;
          SuiteInfo.Year = Year;
          SuiteInfo.Customer = Customer;
          SuiteInfo.Optional = Optional;
          this.DialogResult = DialogResult.OK;
          this.Close();
        }
      }
    }

    protected override void OnClosed(EventArgs e)
    {

      // Let this event args pass along.
      base.OnClosed(e);
    }

    /// <summary>
    /// Dialog was cancelled.
    /// </summary>
    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
    }

    private void FormSaveRun_Shown(object sender, EventArgs e)
    {
      //Initialize with current values
      Path = SuiteInfo.GetDynoRunRootDirectory();
      FileName     = SuiteInfo.FileName;
      Title        = SuiteInfo.Title;
      Notes        = SuiteInfo.Notes;
      Make         = SuiteInfo.Make;
      Model        = SuiteInfo.Model;
      Year         = SuiteInfo.Year;
      Customer     = SuiteInfo.Customer;
      Optional     = SuiteInfo.Optional;

      if (FileName != null)
      {
        // The extension is removed in each of its four letter cases so the name box shows a bare
        // name; BuildFullPathString adds ".wp8" back.
        FileName = FileName.Replace(".wp8", "").Replace(".WP8", "").Replace(".Wp8", "").Replace(".wP8", "");
      }

      labelControlBasePath.Text = Path;

      textEditTitle.Text = Title;
      memoEditNotes.Text = Notes;

      // Handlers are detached while the stored values are written back into the combos; otherwise
      // each assignment would clear the file name, title and notes and rebuild the path part-way
      // through.
      comboBoxEditMake.EditValueChanged -= new System.EventHandler(this.comboBoxEditMake_EditValueChanged);
      comboBoxEditModel.EditValueChanged -= new System.EventHandler(this.comboBoxEditModel_EditValueChanged);
      comboBoxEditYear.TextChanged -= new System.EventHandler(this.comboBoxEditYear_TextChanged);
      comboBoxEditCustomer.EditValueChanged -= new System.EventHandler(this.comboBoxEditCustomer_EditValueChanged);
      comboBoxEditOptional.EditValueChanged -= new System.EventHandler(this.comboBoxEditOptional_EditValueChanged);

      comboBoxEditMake.Text = Make;
      comboBoxEditModel.Text = Model;
      comboBoxEditYear.Text = Year;
      comboBoxEditCustomer.Text = Customer;

      textEditFileName.Enabled = true;
      textEditTitle.Enabled = true;
      memoEditNotes.Enabled = true;
      

      // The stored optional subfolder is restored only if that exact folder still exists under the
      // stored make, model, year and customer.
      string optionalPath = String.Format("{0}\\{1}\\{2}\\{3}\\{4}\\{5}", Path, Make, Model, Year, Customer, Optional);

       if (Directory.Exists(optionalPath))
       {
           comboBoxEditOptional.Text = Optional;
       }
      

      comboBoxEditMake.EditValueChanged += new System.EventHandler(this.comboBoxEditMake_EditValueChanged);
      comboBoxEditModel.EditValueChanged += new System.EventHandler(this.comboBoxEditModel_EditValueChanged);
      comboBoxEditYear.TextChanged += new System.EventHandler(this.comboBoxEditYear_TextChanged);
      comboBoxEditCustomer.EditValueChanged += new System.EventHandler(this.comboBoxEditCustomer_EditValueChanged);
      comboBoxEditOptional.EditValueChanged += new System.EventHandler(this.comboBoxEditOptional_EditValueChanged);

      //Build full path string for fun and profit
      BuildFullPathString();

      PopulateComboBoxes();

      // Focus the Save button
      simpleButtonOK.Focus();
      // Only after this point do the combo handlers clear the title and notes on a change; during
      // start-up they keep the values restored from SuiteInfo.
      isInitializing = false;

      doNotGraphRun = SuiteInfo.GetDoNotGraphInDataCenter();
      this.checkEditDoNotGraph.Checked = doNotGraphRun;

      // Auto-focus the filename box
      this.textEditFileName.SelectAll();
      this.textEditFileName.Focus();

      // The handler is detached again in Dispose, so a closed dialog stops taking pendant presses.
      DynoPortal.PendantButtonDown += new PendantButtonHandler(DynoPortal_PendantButtonDown);
    }

    void DynoPortal_PendantButtonDown(object sender, PendantButtonEventArgs e)
    {
      // Presses already handled elsewhere are ignored, and each case here marks its own press as
      // handled so nothing else acts on it.
      if (!e.Handled)
      {
        switch (e.Button)
        {
          case Pendant.PendantChannelID.Enter:
            {
              e.Handled = true;
              this.simpleButtonOK.PerformClick();
              return;
            }//case Pendant.PendantChannelID.Enter:

          case Pendant.PendantChannelID.RIGHT:
            {
              this.simpleButtonOK.Focus();
              e.Handled = true;
              return;
            }//case Pendant.PendantChannelID.RIGHT:

          case Pendant.PendantChannelID.LEFT:
            {
              this.simpleButtonCancel.Focus();
              e.Handled = true;
              return;
            }//case Pendant.PendantChannelID.LEFT:

          // SELECT clicks Cancel only when Cancel has focus; any other focus means Save.
          case Pendant.PendantChannelID.SELECT:
            {
              e.Handled = true;

              // Perform the default actions
              if (!this.simpleButtonCancel.Focused)
              {
                this.simpleButtonOK.PerformClick();
              }
              else
              {
                this.simpleButtonCancel.PerformClick();
              }
              return;
            }// case Pendant.PendantChannelID.SELECT:
        }//switch (e.Button)
      }//if (!e.Handled)
    }

    /// <summary>
    /// With OK focused, releasing the Right arrow clicks Cancel at once rather than just moving
    /// focus to it.
    /// </summary>
    private void simpleButtonOK_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Right)
      {
        this.simpleButtonCancel.PerformClick();
      }
    }

    /// <summary>
    /// With Cancel focused, releasing the Left arrow clicks Save.
    /// </summary>
    private void simpleButtonCancel_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Left)
      {
        this.simpleButtonOK.PerformClick();
      }
    }

    /// <summary>
    /// Builds FullPath as base path, then make, model, year, customer and optional, in that order;
    /// empty fields are skipped. A field with invalid path characters is left out, its text is
    /// selected and a message is shown, but the fields after it are still added.
    /// </summary>
    private void BuildFullPathString(bool setFilename = true)
    {
      //Ensure Base Path is valid
      if (PathIsValid(Path))
      {
        FullPath = Path;

        if (comboBoxEditMake.Text != "")
        {
          if (PathIsValid(comboBoxEditMake.Text))
          {
            FullPath = System.IO.Path.Combine(FullPath, comboBoxEditMake.Text);
          }
          else
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid path characters in the make field.".Localize(), "Path Error".Localize());
            comboBoxEditMake.SelectAll();
          }
        }

        if (comboBoxEditModel.Text != "")
        {
          if (PathIsValid(comboBoxEditModel.Text))
          {
            FullPath = System.IO.Path.Combine(FullPath, comboBoxEditModel.Text);
          }
          else
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid path characters in the model field.".Localize(), "Path Error".Localize());
            comboBoxEditModel.SelectAll();
          }
        }

        if (comboBoxEditYear.Text != "")
        {
          if (PathIsValid(comboBoxEditYear.Text))
          {
            FullPath = System.IO.Path.Combine(FullPath, comboBoxEditYear.Text);
          }
          else
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid path characters in the year field.".Localize(), "Path Error".Localize());
            comboBoxEditYear.SelectAll();
          }
        }

        if (comboBoxEditCustomer.Text != "")
        {
          if (PathIsValid(comboBoxEditCustomer.Text))
          {
            FullPath = System.IO.Path.Combine(FullPath, comboBoxEditCustomer.Text);
          }
          else
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid path characters in the customer field.".Localize(), "Path Error".Localize());
            comboBoxEditCustomer.SelectAll();
          }
        }

        // The path without the optional part is kept so the optional combo and its browse button
        // can express subfolders relative to the customer folder.
        fullPathBeforeOptional = FullPath;
        if (!string.IsNullOrEmpty(this.comboBoxEditOptional.Text) && !string.IsNullOrWhiteSpace(this.comboBoxEditOptional.Text))
        {
          if (PathIsValid(comboBoxEditOptional.Text))
          {
            FullPath = System.IO.Path.Combine(FullPath, comboBoxEditOptional.Text);
          }
          else
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid path characters in the customer field.".Localize(), "Path Error".Localize());
            comboBoxEditOptional.SelectAll();
          }
        }

        labelControlPath.Text = FullPath;

        // Automatically update the filename if the form is not initializing and all the current customer etc. data is not empty 
        if ((!isInitializing) && (!String.IsNullOrWhiteSpace(FileName)) && (!String.IsNullOrEmpty(FileName)))
        {
          FileName = textEditFileName.Text;
        }

        //Now do some work with setting a filename
        string savePath = null;
        if (!string.IsNullOrEmpty(FileName) && !string.IsNullOrWhiteSpace(FileName))
        {
          if (!FileName.EndsWith(".wp8"))
          {
            FileName += ".wp8";
          }

          try
          {
            savePath = System.IO.Path.Combine(FullPath, FileName);
          }
          catch (Exception)
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid characters in the log file path.".Localize(), "Path Error".Localize());
          }
        }
        else
        {
          // With no name given, the newest .wp8 file in the folder is the starting point, and
          // GetNextFileName then moves it to the next free number.
          string lastWrittenFileInFolder = GetFolderDefaultFilename(FullPath);

          try
          {
            savePath = System.IO.Path.Combine(FullPath, lastWrittenFileInFolder);
          }
          catch (Exception)
          {
            //Show error
            XtraMessageBox.Show(this, "There were invalid characters in the log file path.".Localize(), "Path Error".Localize());
          }
        }

                // A suggested name is only written back when setFilename is true and the path ends
                // in ".wp8", so a save-time rebuild never changes the name the user typed.
                if ((setFilename) && (savePath != null) && (savePath.EndsWith(".wp8")))
        {
          FileName = System.IO.Path.GetFileName(GetNextFileName(savePath));
          DisplayFilename(FileName);
        }
      }
      else
      {
        XtraMessageBox.Show(this, "There were invalid characters in the base file path.".Localize(), "Path Error".Localize());
      }
    }

        public bool PathIsValid(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            if (path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            return true;
        }

        public bool FileNameIsValid(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }

            return true;
        }

        private void DisplayFilename(string filename)
    {
      textEditFileName.Text = filename;
    }

    /// <summary>
    /// Returns the name of the most recently written .wp8 file in the folder, or "RunFile_0.wp8"
    /// when the folder is missing or holds no .wp8 files.
    /// </summary>
    private string GetFolderDefaultFilename(string dirPath)
    {
      const string filenameS = "RunFile";

      string lastWrittenFileInFolder = String.Format("{0}_0.wp8", filenameS);
      if (Directory.Exists(dirPath))
      {
        DirectoryInfo di = new DirectoryInfo(dirPath);
        FileInfo[] tmpFiles = di.GetFiles("*.wp8");

        FileInfo lastWrittenFile = null;
        foreach (FileInfo fi in tmpFiles)
        {
          // Ties on LastWriteTime keep the first file found; the order GetFiles returns them in is
          // not defined.
          if (lastWrittenFile == null || fi.LastWriteTime > lastWrittenFile.LastWriteTime)
          {
            lastWrittenFile = fi;
          }
        }

        if (lastWrittenFile != null)
        {
          lastWrittenFileInFolder = lastWrittenFile.Name;
        }
      }

      return lastWrittenFileInFolder;
    }

    private void textEditFileName_EditValueChanged(object sender, EventArgs e)
    {
      string tmpPath = "";

      try
      {
        // ".wp8" is always appended here, so the existing-file warning looks at the same name the
        // save will use for a bare name.
        tmpPath = System.IO.Path.Combine(labelControlPath.Text, textEditFileName.Text + ".wp8");
      }
      catch (Exception)
      {
        //Show error
        XtraMessageBox.Show(this, "There were invalid characters in the log file path.".Localize(), "Path Error".Localize());
      }

      if (File.Exists(tmpPath))
      {
        fileAlreadyExistsTooltip.Show("Warning: This file already exists.", textEditFileName);
      }
      else
      {
        fileAlreadyExistsTooltip.Hide(textEditFileName);
      }
    }
    
    /// <summary>
    /// Returns the first path in the sequence that does not exist yet, recursing until a free name
    /// is found. Example: if "Run_4.wp8" exists, it tries "Run_5.wp8", then "Run_6.wp8", and so on.
    /// </summary>
    private string GetNextFileName(string path)
    {
      string ret;

      if (File.Exists(path))
      {
        // The first pattern matches names ending in "_<digits>.wp8" and bumps the number, so
        // "Run_4.wp8" becomes "Run_5.wp8".
        Match m = LogfilePattern.Match(path);
        if (m.Success)
        {
          // int.Parse throws if the digits overflow an int, such as a suffix longer than ten
          // digits.
          int index = int.Parse(m.Groups[2].Value);
          ret = string.Format("{0}_{1}.wp8", m.Groups[1].Value, index + 1);
        }
        else
        {
          // The second pattern also accepts a "(n)" suffix and any extension; the suffix is
          // dropped and the extension kept, so "Run_4(2).wp8" becomes "Run_5.wp8".
          m = SplitLogfilePattern.Match(path);
          if (m.Success)
          {
            var index = int.Parse(m.Groups[2].Value) + 1;
            ret = string.Format("{0}_{1}.{2}", m.Groups[1].Value, index, m.Groups[4].Value);
          }
          else
          {
            // A name with no numeric suffix gets "_0" added, so "Run.wp8" becomes "Run_0.wp8"; the
            // recursion then moves on to "_1" if that exists too.
            ret = string.Format("{0}_{1}.wp8", path.Replace(".wp8", ""), 0);
          }
        }

        ret = GetNextFileName(ret);
      }
      else if (!path.EndsWith(".wp8", StringComparison.OrdinalIgnoreCase))
      {
        path = string.Format("{0}.wp8", path);
        ret = GetNextFileName(path);
      }
      else
      {
        ret = path;
      }

      return ret;
    }
    
    private void comboBoxEditMake_EditValueChanged(object sender, EventArgs e)
    {
      Make = comboBoxEditMake.Text;
      // Clearing the name box means the rebuild below proposes a fresh next-free name in the new
      // folder.
      textEditFileName.EditValue = "";
      //Build full path string for awesomeness
      BuildFullPathString();
      if (!isInitializing)
      {
        memoEditNotes.Text = String.Empty;
        textEditTitle.Text = String.Empty;
      }
    }

    private void comboBoxEditModel_EditValueChanged(object sender, EventArgs e)
    {
      Model = comboBoxEditModel.Text;
      textEditFileName.EditValue = "";
      //Build full path string for awesomeness
      BuildFullPathString();
      if (!isInitializing)
      {
        memoEditNotes.Text = String.Empty;
        textEditTitle.Text = String.Empty;
      }
    }

    private void comboBoxEditCustomer_EditValueChanged(object sender, EventArgs e)
    {
      // The path is rebuilt both before and after the file name box is cleared; the second pass
      // suggests a name for the new folder.
      Customer = comboBoxEditCustomer.Text;
      BuildFullPathString();
      textEditFileName.EditValue = "";
      //Build full path string for awesomeness
      BuildFullPathString();
      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }
    }

    private void comboBoxEditYear_TextChanged(object sender, EventArgs e)
    {
      Year = comboBoxEditYear.Text;
      BuildFullPathString();
      textEditFileName.EditValue = "";
      //Build full path string for awesomeness
      BuildFullPathString();
      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }
    }

    private void comboBoxEditMake_SelectedValueChanged(object sender, EventArgs e)
    {
      // Re-populate the models
      GetModels();

      textEditFileName.EditValue = "";

      //Build full path string for awesomeness
      BuildFullPathString();

      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }
    }

    private void comboBoxEditModel_SelectedValueChanged(object sender, EventArgs e)
    {
      // Re-populate the years
      GetYears();

      textEditFileName.EditValue = "";

      //Build full path string for awesomeness
      BuildFullPathString();

      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }
    }

    private void comboBoxEditYear_SelectedValueChanged(object sender, EventArgs e)
    {
      // Re-populate the customers
      GetCustomers();

      textEditFileName.EditValue = "";
      
      //Build full path string for awesomeness
      BuildFullPathString();
      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }
    }
    
    private void comboBoxEditOptional_EditValueChanged(object sender, EventArgs e)
    {
      Optional = comboBoxEditOptional.Text;
      textEditFileName.Text = "";

      //Build full path string for awesomeness
      BuildFullPathString();
      if(!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }

      // Ensure autocomplete is always true.
      this.comboBoxEditOptional.Properties.AutoComplete = true;

      // Ensuer immediate popup is always false.
      this.comboBoxEditOptional.Properties.ImmediatePopup = false;

      // Make a list to compare to the currents list of items. This way we can remove the items in the combo-box that we're drawing from that no longer exist.
      List<string> optionalListValues = new List<string>();
      // The optional list is rebuilt from the subfolders of the full path, or of the customer path
      // when the full path does not exist yet. Entries are stored relative to the customer path so
      // they can hold nested folders.
      if (this.fullPathBeforeOptional != null)
      {
        // Create the actual path to check for the customer directories
        string optionalValueToCheck = this.FullPath;

        // Check to see if the Full path exists first. If it doesn't use the path before the optional was added.
        if (!Directory.Exists(optionalValueToCheck))
        {
          optionalValueToCheck = this.fullPathBeforeOptional;
        }

        // Check first to see if the path to check actually exists (whether it's this.FullPath or this. beforeoptionalfullpath)
        if (Directory.Exists(optionalValueToCheck))
        {
          foreach (string foundCustomerPath in System.IO.Directory.GetDirectories(optionalValueToCheck))
          {// begin foreach (string foundCustomerPath in System.IO.Directory.GetDirectories(this.FullPath))

            // This string builder will get the directory name only so we can add it to the curret list of the combo-box.
            // There will be an issue here because... the path is the first path where the root is still in the list (ie. C:\\My Doc\\etc\\etc\\etc...). Just replace the root 
            optionalListValues.Add(foundCustomerPath.Replace(this.fullPathBeforeOptional, "").TrimStart(new char[] { '\\' }));
          }// end foreach (string foundCustomerPath in System.IO.Directory.GetDirectories(this.FullPath))
        }
      }
      
      foreach (string valueToInsert in optionalListValues)
      {
        if (!(this.comboBoxEditOptional.Properties.Items.Contains(valueToInsert)))
        {
          this.comboBoxEditOptional.Properties.Items.Add(valueToInsert);
        }
      }

      // Stale entries are collected first and removed afterwards, because removing them while
      // looping over Items would break the enumeration.
      List<string> itemsToRemove = new List<string>();
      foreach (string itemInComboBox in this.comboBoxEditOptional.Properties.Items)
      {
        if (!optionalListValues.Contains(itemInComboBox))
        {
          itemsToRemove.Add(itemInComboBox);          
        }
      }

      foreach(string itemInComboBoxToRemove in itemsToRemove)
      {
        this.comboBoxEditOptional.Properties.Items.Remove(itemInComboBoxToRemove);
      }


    }

    private void comboBoxEditCustomer_SelectedValueChanged(object sender, EventArgs e)
    {
      // Re-populate the optionals
      GetOptionals();
      if (!isInitializing)
      {
        memoEditNotes.EditValue = String.Empty;
        textEditTitle.EditValue = String.Empty;
      }

    }
    
    private void comboBoxEditMake_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar);
    }

    private void comboBoxEditModel_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar);
    }

    private void comboBoxEditYear_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar);
    }    

    private void comboBoxEditCustomer_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar);
    }

    private void comboBoxEditOptional_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar, true);
    }
    
    private void textEditFileName_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = CheckForIllegalChars(e.KeyChar);
    }

    /// <summary>
    /// Returns true for characters that are never allowed in a path segment. A backslash is blocked
    /// unless allowBackslash is set, which only the optional field does, since that field may name
    /// nested folders.
    /// </summary>
    private bool CheckForIllegalChars(char charToCheck, bool allowBackslash = false)
    {
      bool isIllegal = false;
      switch (charToCheck)
      {
        //These items are illegal in a path
        case '/':
        case '>':
        case '<':
        case '?':
        case ':':
        case '|':
        case '"':
        case '*':
          {
            isIllegal = true;
            break;
          }

        //These items are also in filenames and level directories, but are allowed at different levels of the path so we'll only block them in filenames
        case '\\':
          {
            isIllegal = !allowBackslash;
            break;
          }
      }

      return isIllegal;
    }

    void textEditFileName_Validating(object sender, CancelEventArgs e)
    {
      // Check for blank/empty names
      if (this.textEditFileName.Text.Length == 0)
      {
        BuildFullPathString();
      }

    }

    private void textEditFileName_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
    {

    }

    /// <summary>
    /// A year that parses as an unsigned number clears the error text; any other text leaves the
    /// validation result as it was.
    /// </summary>
    private void comboBoxEditYear_Validating(object sender, CancelEventArgs e)
    {
      uint outValue;
      if(uint.TryParse(comboBoxEditYear.Text, out outValue))
      {        
        e.Cancel = false;
        this.comboBoxEditYear.ErrorText = "";
      }
    }

    private void comboBoxEditYear_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
    {
 
    }

    private void comboBoxEditYear_Paint(object sender, PaintEventArgs e)
    {
    }

    bool isInitializing = true;
    /// <summary>
    /// The setting is written only when it differs from the stored value, so restoring it in the
    /// Shown handler writes nothing back.
    /// </summary>
    private void checkEditDoNotGraph_CheckedChanged(object sender, EventArgs e)
    {

      doNotGraphRun = checkEditDoNotGraph.Checked;

      if (doNotGraphRun != SuiteInfo.GetDoNotGraphInDataCenter())
      {
        SuiteInfo.SetDoNotGraphInDataCenter(doNotGraphRun);
      }
    }
       

		/// <summary>
		/// Return saves straight away unless Cancel or the notes box has focus, so Enter inside the
		/// notes still inserts a new line and Enter on Cancel still cancels.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Return && this.simpleButtonOK.Enabled && !this.simpleButtonCancel.ContainsFocus && !this.memoEditNotes.ContainsFocus)
			{
				SaveRunFile();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

    private void FormSaveDynoRun_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      var key = (char)e.KeyValue;
      e.IsInputKey = !CheckForIllegalChars(key);
    }

    private void comboBoxEditOptional_SelectedValueChanged(object sender, EventArgs e)
    {
     
    }

    private void comboBoxEditOptional_Popup(object sender, EventArgs e)
    {
     
    }

    private void simpleButtonBrowseOptional_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog dlg = new FolderBrowserDialog())
      {
        dlg.ShowNewFolderButton = true;

        bool allowFeatureToWork = false;
        if ((this.FullPath != null) && (Directory.Exists(this.FullPath)))
        {        
          dlg.SelectedPath = this.FullPath;
          allowFeatureToWork = true;
        }
        else if((this.fullPathBeforeOptional != null) && (Directory.Exists(this.fullPathBeforeOptional)))
        {        
          dlg.SelectedPath = this.fullPathBeforeOptional;
          allowFeatureToWork = true;
        }
        else
        {
          XtraMessageBox.Show(this, "Please select valid parent directories before setting the optional directory.");
        }

        if ((allowFeatureToWork == true) && (dlg.ShowDialog(this) == DialogResult.OK))
        {          
          // The chosen folder must lie under the customer path; the comparison ignores case, as
          // Windows paths do.
          if (dlg.SelectedPath.StartsWith(this.fullPathBeforeOptional, StringComparison.OrdinalIgnoreCase))
          {
            this.comboBoxEditOptional.EditValue = dlg.SelectedPath.Replace(fullPathBeforeOptional, "").TrimStart(new char[] { '\\' });
          }
          else
          {
            XtraMessageBox.Show(this, "Selected optional directory must be a sub-directory of the customer directory chosen.");
          }
        }
      }
    }

    private void FormSaveDynoRun_FormClosing(object sender, FormClosingEventArgs e)
    {
      
    }

    private void simpleButtonBrowse_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog dlg = new FolderBrowserDialog())
      {
        dlg.ShowNewFolderButton = true;

        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          // A new base path starts the combo lists again from the top level, using the make,
          // model, year and customer folders under the new root.
          this.Path = dlg.SelectedPath;
          this.labelControlBasePath.Text = this.Path;
          BuildFullPathString();

          // Re-populate the makes
          PopulateComboBoxes();
        }
      }
    }

    /// <summary>
    /// The pendant handler is removed here as well; otherwise the static-style event would keep
    /// this form alive and keep calling it after it closes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      DynoPortal.PendantButtonDown -= new PendantButtonHandler(DynoPortal_PendantButtonDown);

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}// end namespace
