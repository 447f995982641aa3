using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using JaldeMex.LicenseManager.Utility.Properties;
using System.IO;

namespace JaldeMex.LicenseManager.Utility
{
  /// <summary>
  /// Instructs the user to send the request file to the service center by mail.
  /// </summary>
  /// <remarks>
  /// The request file can be dragged from the file icon or saved to a chosen location.
  /// </remarks>
  internal partial class PanelInstructClient : BasePanel
    {
    /// <summary>
    /// Set by Show. The drag and save handlers assume Show has run first.
    /// </summary>
    SessionData session;

    public PanelInstructClient()
    {
      InitializeComponent();
    }


    /// <summary>
    /// The designer wires this to both MouseDown and MouseMove, so moving the mouse with the left
    /// button held also starts a drag. Only Copy is offered, so the temp file stays in place.
    /// </summary>
    private void FileIcon_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        DataObject dragData = new DataObject();
        StringCollection files = new StringCollection();
        files.Add(session.RequestTempFile);
        dragData.SetFileDropList(files);

        Cursor.Current = DragCursor;

        FileIcon.DoDragDrop(dragData, System.Windows.Forms.DragDropEffects.Copy);
      }
    }

    private void FileIcon_GiveFeedback(object sender, GiveFeedbackEventArgs e)
    {
      // Default cursors are turned off so the cursors set below are kept during the drag.
      e.UseDefaultCursors = false;

      if ((e.Effect & System.Windows.Forms.DragDropEffects.Copy) == DragDropEffects.Copy)
      {
        Cursor.Current = DropCursor;
      }
      else
      {
        Cursor.Current = DragCursor;
      }
    }

    private void buttonSaveXml_Click(object sender, EventArgs e)
    {
      using SaveFileDialog dlg = new SaveFileDialog();
      dlg.RestoreDirectory = true;
      dlg.InitialDirectory = Settings.User.RequestXmlPath;

      if (session.Task == UtilityTask.Activate)
      {
        dlg.FileName = "ActivationRequest.xml";
      }
      else if (session.Task == UtilityTask.Return)
      {
        dlg.FileName = "ReturnRequest.xml";
      }
      else if (session.Task == UtilityTask.Update)
      {
        dlg.FileName = "UpdateRequest.xml";
      }
      else if (session.Task == UtilityTask.Repair)
      {
        dlg.FileName = "RepairRequest.xml";
      }
      else
      {
        dlg.FileName = "Request.xml";
      }

      dlg.Filter = Resources.FilterAnyRequestXml;
      dlg.AddExtension = true;

      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        string target = dlg.FileName;
        // if target file != temp file --> save output file and remove temp file
        if (String.Compare(target, session.RequestTempFile, StringComparison.OrdinalIgnoreCase) != 0)
        {
          if (!String.IsNullOrEmpty(session.RequestTempFile))
          {
            // Overwrites an existing target, then removes the temp file.
            if (!CopyRequestFile(session, target))
            {
              return;
            }
            // The folder is deleted only when the path contains ".tmp" and the folder is empty
            // afterwards.
            if (session.RequestTempFile.Contains(".tmp"))
            { // if a directory was created in the temp folder, delete it
              var dirPath = Path.GetDirectoryName(session.RequestTempFile);
              var filesInTempFolder = Directory.GetFiles(dirPath);
              if (filesInTempFolder.GetLength(0) == 0)
              {
                Directory.Delete(dirPath);
              }
            }
          }
          // Both paths now point to the saved file, so later drags and saves use it. Saving again
          // to the same path matches the check above; saving elsewhere copies it and keeps it.
          session.RequestFile = target;
          session.RequestTempFile = target;
        }
      }
    }

    public override string DialogHeader
    {
      get { return Resources.DialogInstructClient; }
    }

    public override ErrorState Show(SessionData data)
    {
      this.session = data;

      this.BringToFront();
      this.Dock = DockStyle.Fill;
      this.Visible = true;

      // set user specific data in instructions/mail text
      textRecipient.Text = session.MailServiceCenter;
      textSubject.Text = UtilityMail.MailSubject(data.Task);
      textBody.Text = UtilityMail.CreateMailBody(session, false);

      // update form state
      RaiseEnableEvent(true);
      // Hides the Back button on this panel.
      RaiseShowEvent(ButtonTag.Back, false);

      return ErrorState.Success;
    }

    public override ErrorState UpdateSession(SessionData data)
    {
      // An empty RequestFile keeps the stored folder. Otherwise the folder is remembered as the
      // next save dialog's starting directory.
      if (data.RequestFile.Length > 0)
      {
        Settings.User.RequestXmlPath = Path.GetDirectoryName(data.RequestFile);
      }

      return ErrorState.Success;
    }
  }
}
