using System;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DORLATIX.Suite.Shared;
using DORLATIX.Localization;
using System.Linq;

namespace DORLATIX.Suite
{
    public partial class FormSaveLogFile : DevExpress.XtraEditors.XtraForm
    {
        public string Path;
        public string FileName;
        public string Title;
        public string Notes;
        public string Make;
        public string Model;
        public string Year;
        public string Customer;

        /// <summary>
        /// A Boolean property that, when true, marks the Log File so that it is not graphed in the WinPEP8 Data Center
        /// </summary>
        public bool doNotGraphLog;

        /// <summary>
        /// A boolean property that will return true or false
        /// depending on whether or not the Notes box is editable
        /// </summary>
        public bool AllowNotes
        {
            get { return textEditNotes.Enabled; }
            set { textEditNotes.Enabled = value; }
        }

        /// <summary>
        /// A boolean property that will return true or false
        /// depending on whether or not the Title box is editable
        /// </summary>
        public bool AllowTitle
        {
            get { return textEditTitle.Enabled; }
            set { textEditTitle.Enabled = value; }
        }

        /// <summary>
        /// {0} is filled with FileExtension. Group 1 is everything before the last "_digits" that
        /// directly precedes the extension, and group 2 is that number. For example,
        /// "C:\Logs\run_1_5.wp8" gives "C:\Logs\run_1" and "5".
        /// </summary>
        private readonly static string _BaseRegex = @"(^.*?)_(\d+)\.{0}$";
        private Regex LogfilePattern { get; set; }

        private string _FileExtension;
        public string FileExtension
        {
            get
            {
                return _FileExtension;
            }
            set
            {
                // Set the extension through this property, not the field, so the pattern always
                // matches the current extension.
                LogfilePattern = new Regex(string.Format(_BaseRegex, value));
                _FileExtension = value;
            }
        }

        private string _BaseFilename;
        public string BaseFilename
        {
            get
            {
                return _BaseFilename;
            }
            set
            {
                _BaseFilename = value;
                // The setter also refills every control from the fields, so values typed into the
                // dialog are overwritten.
                UpdateDefaultFilename();
            }
        }

        public FormSaveLogFile()
        {
            // Must run first: setting FileExtension builds LogfilePattern, which GetNextFileName
            // relies on.
            FileExtension = "wp8";

            InitializeComponent();
            LocalizeComponent();

            Path = SuiteInfo.LogPath;
            FileName = SuiteInfo.FileName;
            Title = SuiteInfo.Title;
            Notes = SuiteInfo.Notes;
            Make = SuiteInfo.Make;
            Model = SuiteInfo.Model;
            Year = SuiteInfo.Year;
            Customer = SuiteInfo.Customer;


            // if there is no path given, set the default path to "My Documents/Log Files"
            if (string.IsNullOrEmpty(Path))
            {
                Path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Log Files";
            }
        }

        private void LocalizeComponent()
        {
            this.Autolocalize(true);
            this.Autosize();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();

            if (FBD.ShowDialog() == DialogResult.OK)
            {
                // Only the label changes here; Path takes the new folder when OK is pressed.
                labelControlPath.Text = FBD.SelectedPath;
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            Path = labelControlPath.Text;
            FileName = textEditFileName.Text;
            Title = textEditTitle.Text;
            Notes = textEditNotes.Text;
            Make = textEditMake.Text;
            Model = textEditModel.Text;
            Year = textEditYear.Text;
            Customer = textEditCustomer.Text;

            // Make sure that we are not going to overwrite an existing file...
            string path = System.IO.Path.Combine(GetFullPath(), FileName);
            for (; File.Exists(path); path = GetNextFileName(path)) ;
            FileName = System.IO.Path.GetFileName(path);

            // Save the current info in the SuiteInfo class
            SuiteInfo.LogPath = Path;
            SuiteInfo.FileName = FileName;
            SuiteInfo.Title = Title;
            SuiteInfo.Notes = Notes;
            SuiteInfo.Make = Make;
            SuiteInfo.Model = Model;
            SuiteInfo.Year = Year;
            SuiteInfo.Customer = Customer;

            DialogResult = DialogResult.OK;
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // Just close the form witha  cancel dialog result
            DialogResult = DialogResult.Cancel;
        }

        private void UpdateDefaultFilename()
        {
            // The label shows the base Path without the vehicle subfolders, because OK reads it
            // back into Path.
            labelControlPath.Text = Path;

            string dirPath = GetFullPath();


            // The suggestion continues from the newest file by creation time, not the highest
            // number. If the folder is missing or holds no log files, it falls back to
            // "{BaseFilename}_0.{ext}".
            string lastLogFile = GetFolderDefaultFilename(dirPath);
            FileName = System.IO.Path.GetFileName(GetNextFileName(System.IO.Path.Combine(GetFullPath(), lastLogFile)));


            textEditFileName.Text = FileName;
            textEditTitle.Text = Title;
            textEditNotes.Text = Notes;
            textEditMake.Text = Make;
            textEditModel.Text = Model;
            textEditYear.Text = Year;
            textEditCustomer.Text = Customer;
            doNotGraphLog = (bool)SuiteInfo.GetDoNotGraphInDataCenter();

            checkEditDoNotGraph.Checked = (bool)doNotGraphLog;
        }

        private void FormSaveRun_Shown(object sender, EventArgs e)
        {
            // We *should* have gotten a file name in one form or another by now
            //  Update the dialog to show all the info that we got from SuiteInfo

            UpdateDefaultFilename();

            // Selecting the suggested name lets typing replace it.
            textEditFileName.Focus();
            textEditFileName.SelectAll();
        }

        private void textEditYear_TextChanged(object sender, EventArgs e)
        {

        }

        private string GetFolderDefaultFilename(string dirPath)
        {
            string defaultFileName = string.Format("{0}_{1}.{2}", BaseFilename, 0, FileExtension);

            if (Directory.Exists(dirPath))
            {
                FileInfo lastLogFile = new DirectoryInfo(dirPath).GetFiles($"*.{FileExtension}").OrderByDescending(fi => fi.CreationTimeUtc).FirstOrDefault();
                if (lastLogFile != null)
                    defaultFileName = lastLogFile.Name;
            }

            return defaultFileName;
        }

        /// <summary>
        /// Returns the first path that does not exist. It recurses once per taken name, so
        /// "run_7.wp8" becomes "run_8.wp8", or "run_9.wp8" if "run_8.wp8" also exists.
        /// </summary>
        private string GetNextFileName(string path)
        {
            string filePath = "";

            if (File.Exists(path))
            {
                // If the file exists, then we need to increment from there
                Match BaseMatch = LogfilePattern.Match(path);
                if (BaseMatch.Success)
                {
                    // Leading zeros are lost: "run_007.wp8" is followed by "run_8.wp8".
                    int NextInt = int.Parse(BaseMatch.Groups[2].Value);
                    filePath = string.Format("{0}_{1}.{2}", BaseMatch.Groups[1].Value, ++NextInt, FileExtension);
                }
                else
                {
                    // We didn't find a number based path, so remove the logfile extension and then put a 0 (zero) after it.
                    filePath = string.Format("{0}_{1}.{2}", path.Replace("." + FileExtension,""), 0, FileExtension);
                }
                filePath = GetNextFileName(filePath);
            }
            else if (!path.EndsWith("." + FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                // A name typed without the extension gets it added, and the result is checked
                // again for existence.
                path = path + "." + FileExtension;
                filePath = GetNextFileName(path);
            }
            else
                filePath = path;

            return filePath;
        }

        


        /// <summary>
        /// Returns the Path + Make + Model + Year + Customer combined together in a single string.
        /// It is up to the caller to verify that the full path exists on disk
        /// </summary>
        /// <returns></returns>
        public string GetFullPath()
        {
            // Blank or whitespace parts are skipped. For example, "C:\Logs" with Make "Ford" and
            // Year "2010" gives "C:\Logs\Ford\2010".
            string fullPath = Path;

            if (!string.IsNullOrWhiteSpace(Make))
                fullPath = System.IO.Path.Combine(fullPath, Make);

            if (!string.IsNullOrWhiteSpace(Model))
                fullPath = System.IO.Path.Combine(fullPath, Model);

            if (!string.IsNullOrWhiteSpace(Year))
                fullPath = System.IO.Path.Combine(fullPath, Year);

            if (!string.IsNullOrWhiteSpace(Customer))
                fullPath = System.IO.Path.Combine(fullPath, Customer);

            return fullPath;
        }

        /// <summary>
        /// The setting is written to SuiteInfo immediately, so Cancel does not undo it.
        /// </summary>
        private void checkEditDoNotGraph_CheckedChanged(object sender, EventArgs e)
        {
            doNotGraphLog = checkEditDoNotGraph.Checked;
            // UpdateDefaultFilename sets Checked, which raises this event. The comparison keeps
            // that from writing the same value back.
            if (SuiteInfo.GetDoNotGraphInDataCenter() != doNotGraphLog)
                SuiteInfo.SetDoNotGraphInDataCenter(doNotGraphLog);
        }
    }
}
