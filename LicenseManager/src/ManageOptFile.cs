/*
 * Lets the user set, for each non-concurrent local licence, a maximum duration in days and an
 * automatic-renewal flag, and saves them as lines of a text options file. The session constructor
 * reads the whole file into OptionString. UpdateGrid then fills one grid row per licence and
 * pre-fills columns 2 and 3 from the first line that names the licence's activation id. On OK,
 * btnOk_Click rebuilds the text: it drops the old lines for the grid's ids, appends one line per
 * row that has a duration, and writes the file. IsWindowClose lets a failed OK keep the dialog
 * open through ManageOptFile_FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Drawing.Text;
using System.Globalization;

namespace JaldeMex.LicenseManager.Utility
{
   /// <summary>
   /// Used to update and save auto renewal entries in the opt file.
   /// </summary>
   public partial class ManageOptFile : Form
   {
      #region Private decarations
      /// <summary>
      /// Source of the licence list; set only by the session constructor.
      /// </summary>
      private SessionData session;
      #endregion

      #region Constructor
      /// <summary>
      /// Empty consturctor
      /// </summary>
      public ManageOptFile()
      {
      }

      /// <summary>
      /// ManageOptFile constructor
      /// </summary>
      /// <param name="session">Session data</param>
      public ManageOptFile(SessionData session)
      {
         InitializeComponent();
         this.session = session;
         // With no session the grid stays empty and PathToOptFile stays empty.
         if (this.session != null)
         {
            // Must run before UpdateGrid, which reads the existing entries from OptionString.
            ReadOptFile();
            UpdateGrid(this.session.LocalLicenses);
         }
      }

      #endregion

      #region Public properties
      /// <summary>
      /// Option string that is returned to the caller.
      /// </summary>
      public StringBuilder OptionString { get; set; } = new StringBuilder();

      /// <summary>
      /// stores the path of opt file
      /// </summary>
      public string PathToOptFile { get; set; } = string.Empty;

      /// <summary>
      /// Is window close
      /// </summary>
      private bool isWindowClose = true;
      /// <summary>
      /// Read by ManageOptFile_FormClosing. btnOk_Click sets it false on a validation or write
      /// failure, so the next close attempt is cancelled once and the flag is reset to true.
      /// </summary>
      public bool IsWindowClose
      {
         get
         {
            return this.isWindowClose;
         }
         set
         {
            this.isWindowClose = value;
         }
      }
      #endregion

      /// <summary>
      /// Reads the content of the opt file.
      /// </summary>
      private void ReadOptFile()
      {
         try
         {
            // The path is fixed under the machine-wide application data folder. It is stored even
            // when the file is absent, so btnOk_Click can create the file there.
            PathToOptFile = string.Format(
               CultureInfo.InvariantCulture,"{0}", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
               "JaldeMex", "License Manager", @"FLEXnet Publisher License Server Manager", @"licenses\galvaza", "galvaza.opt"));
            // A missing file leaves OptionString empty, so every row starts blank. Read errors are
            // caught below with the same result.
            if (File.Exists(PathToOptFile))
            {
               using (StreamReader reader = new StreamReader(PathToOptFile))
               {
                  OptionString.Append(reader.ReadToEnd());
               }
            }
         }
         catch(Exception )
         {
            //Nothing to do.
         }
      }

      /// <summary>
      /// Updates the local licences in the grid
      /// </summary>
      /// <param name="localLicenses"></param>
      private void UpdateGrid(LicenseCollection localLicenses)
      {
         // Rows are rebuilt from scratch. The columns are 0 product, 1 activation id, 2 duration
         // and 3 auto-renew.
         GridServerForOptFile.Rows.Clear();
         int i;
         foreach (LicenseData feature in localLicenses)
         {
            // Concurrent licences get no row, so they never appear in the ids list in btnOk_Click,
            // and their lines in the file are kept unchanged.
            if (feature.FulfillmentType != FulfillmentType.Concurrent)
            {
               i = GridServerForOptFile.Rows.Add();
               DataGridViewRow row = GridServerForOptFile.Rows[i];
               row.Cells[0].Value = feature.ProductName;
               row.Cells[1].Value = feature.ActivationId;

               //Updates the check box and durations for the existing entries in the opt file.
               if (OptionString.ToString().Contains(feature.ActivationId))
               {
                  // Only the first line containing the id is used. The break below ends the scan
                  // after that line even when its duration does not parse.
                  string[] optionLines = OptionString.ToString().Split('\n');
                  for (int index = 0; index < optionLines.Length; index++)
                  {
                     if (optionLines[index].Contains(feature.ActivationId))
                     {
                        try
                        {
                           int indexOfActivation = optionLines[index].IndexOf(feature.ActivationId, StringComparison.InvariantCulture);
                           int indexOfRenewalString = optionLines[index].IndexOf(" #AllowAutomaticRenewal", StringComparison.InvariantCulture);
                           // Takes the text after the id, shortened by the length of the renewal
                           // marker when the marker is present, then cuts it at '\r'. Example: for
                           // a line ending "ABC 30 #AllowAutomaticRenewal\r" with id ABC, the 27
                           // characters after the id less 23 leave " 30 ", and the trim below
                           // yields "30".
                           string[] durationString = optionLines[index].Substring(indexOfActivation + feature.ActivationId.Length, indexOfRenewalString == -1 ? optionLines[index].Length - (indexOfActivation + feature.ActivationId.Length) : optionLines[index].Length - (indexOfActivation + feature.ActivationId.Length + " #AllowAutomaticRenewal".Length)).Split('\r');
                           if (durationString.Length > 0)
                           {
                              int durationvalue;
                              // With the marker, anything after a '#' is cut off before parsing
                              // and the box is ticked; without the marker the box is cleared. A
                              // zero, negative or non-numeric duration leaves both cells empty.
                              if (indexOfRenewalString >= 0)
                              {
                                 if (int.TryParse(durationString[0].Split('#')[0].Trim(), out durationvalue) && durationvalue > 0)
                                 {
                                    row.Cells[2].Value = durationString[0].Split('#')[0].Trim();
                                    row.Cells[3].Value = true;
                                 }
                              }
                              else
                              {
                                 if (int.TryParse(durationString[0].Trim(), out durationvalue) && durationvalue > 0)
                                 {
                                    row.Cells[2].Value = durationString[0].Trim();
                                    row.Cells[3].Value = false;
                                 }
                              }
                              row.Cells[3].ToolTipText = Properties.Resources.EnableAutoRenewalTooltip;
                              break;
                           }
                        }
                        catch (Exception)
                        {
                           //Nothing to do.
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Close the form on cancel
      /// </summary>
      /// <param name="sender">Object sender</param>
      /// <param name="e">Event args</param>
      private void btnCancel_Click(object sender, EventArgs e)
      {
         this.Close();
      }

      /// <summary>
      /// Handles the OK button click.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnOk_Click(object sender, EventArgs e)
      {
         // Commits a cell that is still being edited, so the loop sees its value.
         GridServerForOptFile.EndEdit();
         StringBuilder entries = new StringBuilder();
         List<string> ids = new List<string>();
         foreach (DataGridViewRow row in GridServerForOptFile.Rows)
         {
            string id = Convert.ToString(row.Cells[1].Value, CultureInfo.InvariantCulture);
            string days = Convert.ToString(row.Cells[2].Value, CultureInfo.InvariantCulture);
            // An unticked box can hold null rather than false, so only a real true counts.
            bool renew = row.Cells[3].Value is bool ticked && ticked;
            // Every grid id is recorded, including rows that write no entry. Clearing a row's
            // duration therefore removes its old line from the file.
            ids.Add(id);
            if (string.IsNullOrEmpty(days))
            {
               if (renew)
               {
                  // Automatic renewal needs a duration; the dialog stays open.
                  UtilityMessage.Show(this, Properties.Resources.MaxDurationMissing, MessageBoxIcon.Warning);
                  // Returns before any text is rebuilt or written. FormClosing then cancels the
                  // close that the OK button's DialogResult triggers.
                  IsWindowClose = false;
                  return;
               }
               continue;
            }
            // Example: id ABC with 30 days and the box ticked gives the expiry prefix, then "ABC
            // 30", then the renewal marker and a newline.
            entries.Append(UtilityLiterals.ActivationExpiryDays + id + " " + days + (renew ? UtilityLiterals.AllowAutoRenewal : string.Empty) + Environment.NewLine);
         }

         // Lines whose id field names none of the grid's licences are kept; the grid's rows replace the others.
         StringBuilder options = new StringBuilder();
         foreach (string line in OptionString.ToString().Split('\n'))
         {
            string text = line.TrimEnd('\r');
            string[] fields = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Splitting on null separates at any whitespace, so fields[1] is the id after the
            // prefix. Blank lines are dropped, and the '\r' of CRLF lines is stripped before each
            // kept line is ended with Environment.NewLine.
            if (text.Length > 0 && !(text.StartsWith(UtilityLiterals.ActivationExpiryDays, StringComparison.Ordinal) && fields.Length > 1 && ids.Contains(fields[1])))
            {
               options.Append(text + Environment.NewLine);
            }
         }
         // From here on, OptionString holds the new text whether or not the write below succeeds.
         OptionString = options.Append(entries);

         try
         {
            // Creates any missing folders. On a failure the message is shown and the dialog stays
            // open.
            Directory.CreateDirectory(Path.GetDirectoryName(PathToOptFile));
            File.WriteAllText(PathToOptFile, OptionString.ToString());
         }
         catch (Exception ex)
         {
            UtilityMessage.Show(this, ex.Message, MessageBoxIcon.Error);
            IsWindowClose = false;
         }
      }

      /// <summary>
      /// Editing entries in the view
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void GridServerForOptFile_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
      {
         // The grid reuses its editing controls across cells. The digit filter is therefore
         // detached first and re-attached only for the duration column, and the removals keep
         // handlers from stacking up over repeated edits.
         e.Control.KeyPress -= MaxDuration_KeyPress;
         if (GridServerForOptFile.CurrentCell != null && GridServerForOptFile.CurrentCell.ColumnIndex == 2)
         {
            e.Control.LostFocus -= new EventHandler(GridServerForOptFile_LostFocus);
            if (e.Control is TextBox txtMaxDuration)
            {
               txtMaxDuration.KeyPress += MaxDuration_KeyPress;
               txtMaxDuration.LostFocus += new EventHandler(GridServerForOptFile_LostFocus);
            }
         }
      }

      /// <summary>
      /// Handle the lost focus on grid
      /// </summary>
      /// <param name="sender">Object sender</param>
      /// <param name="e">Event args</param>
      private void GridServerForOptFile_LostFocus(object sender, EventArgs e)
      {
         try
         {
            // Rewrites the parsed number into the duration cell, so "05" becomes "5" and "0"
            // becomes "1". A MaxInputLength of 5 keeps the text within int range, and text that
            // does not parse is left unchanged.
            if (GridServerForOptFile.CurrentCell != null && GridServerForOptFile.CurrentCell.ColumnIndex == 2)
            {
               int input;
               DataGridViewCell cell = GridServerForOptFile[GridServerForOptFile.CurrentCell.ColumnIndex, GridServerForOptFile.CurrentCell.RowIndex];
               if (cell != null && cell.Value != null && int.TryParse(cell.Value.ToString(), out input))
               {
                  if (input == 0)
                  {
                     input = 1;
                  }
                  cell.Value = input.ToString();
               }
            }
         }
         catch (Exception)
         {
            //Nothing to do.
         }
      }

      /// <summary>
      /// Key press event for the max duration grid cell.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void MaxDuration_KeyPress(object sender, KeyPressEventArgs e)
      {
         TextBox txtMaxDuration = sender as TextBox;
         // Control characters such as Backspace still pass, so the user can delete.
         if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
         {
            e.Handled = true;
         }
         // no leading zero.
         if (txtMaxDuration != null && e.KeyChar == '0' &&
             string.IsNullOrEmpty(txtMaxDuration.Text))
         {
            // This only blocks a zero typed into an empty box; a zero after a digit, as in "10",
            // is allowed.
            e.Handled = true;
         }
      }

      /// <summary>
      /// Form closing event for manage opt file
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ManageOptFile_FormClosing(object sender, FormClosingEventArgs e)
      {
         // One-shot cancel: the flag is reset, so the next close, such as Cancel, goes through.
         if (!IsWindowClose)
         {
            this.IsWindowClose = true;
            e.Cancel = true;
         }
      }

   }
}
