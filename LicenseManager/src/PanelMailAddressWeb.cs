/*
 * A wizard panel that shows instructions only and collects no input. Show stores the session and
 * fills the labels with one of two text sets: free-tool texts looked up through the session, or
 * mail-address texts from the resources. The portal link, hidden in the mail case, opens the
 * product page in the session's language. ValidateInput and UpdateSession always return Success
 * and leave the session unchanged.
 */
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
   // Data input from user to ask for email address.
   internal partial class PanelMailAddressWeb : BasePanel
   {
      /// <summary>
      /// Null until Show runs; the link handler and DialogHeader read it.
      /// </summary>
      private SessionData session;

      public PanelMailAddressWeb()
      {
         InitializeComponent();
      }

      private void linkCustomerPortal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // A click on a zero-length link area does nothing.
         if (e.Link.Length > 0)
         {
            //open the product page of the web portal
            string uri = session.GetWebPortalWithEnumeration(ActBrickDotNetWrapper.EnumSwLicUriType.UriTypeMyProductPage);
            // Adds the session language as a two-letter code in a lang query parameter.
            uri += "?lang=" + UtilityFunctions.GetTwoLetterEquivalentLanguageString(session.Language);
            // The result of opening the browser becomes the session status. On failure its message
            // is shown and the session state is then cleared.
            session.SessionStatus = UtilityMail.ShowWebsite(uri);
            if (ErrorState.Success != session.SessionStatus)
            {
               UtilityMessage.Show(this, session.StatusMessage, MessageBoxIcon.Error);
               session.ClearSessionState();
            }
         }
      }

      /// <summary>
      /// Gets the string to show as dialog header
      /// </summary>
      public override string DialogHeader
      {
         get
         {
            string header;
            // Falls back to the mail caption when Show has not yet stored a session.
            if (this.session != null && this.session.IsSelectedFreeTool)
            {
               header = this.session.GetBrickResource((uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManFreeDialogHeaderState);
            }
            else
            {
               header = Properties.Resources.DialogCaptionMail;
            }
            return header;
         }
      }

      /// <summary>
      /// Show panel
      /// </summary>
      /// <returns></returns>
      public override ErrorState Show(SessionData data)
      {
         session = data;
         Dock = DockStyle.Fill;
         BringToFront();
         Visible = true;
         lblScan.Visible = false;
         label3.Visible = true;
         separator.Visible = true;
         label4.Visible = true;
         // label4's extra instruction is shown in both modes.
         label4.Text = session.GetBrickResource(
            (uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManAddFreeExtraInstruction);
         if (data.IsSelectedFreeTool)
         {
            label1.Text =
               session.GetBrickResource(
                  (uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManIndividualEnterOrderNumberHeader);
            // The sub-header and the hint are joined with a blank line between them.
            label2.Text = string.Format("{0}\n\n{1}",
               session.GetBrickResource(
                  (uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManIndividualEnterOrderNumberSubHeader),
               session.GetBrickResource(
                  (uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManIndividualEnterOrderNumberHint));
            labelInstruction.Text = string.Format("{0}\n\n{1}",
               session.GetBrickResource((uint)ActBrickDotNetWrapper.EnumSwActStringId
                  .StLicenseManIndividualEnterOrderNumberInstruction),
               session.GetBrickResource((uint)ActBrickDotNetWrapper.EnumSwActStringId
                  .StLicenseManIndividualEnterOrderNumberScreenShotHint));
            linkCustomerPortal.Text = session.GetBrickResource(
               (uint)ActBrickDotNetWrapper.EnumSwActStringId.StLicenseManIndividualSeWeb);
         }
         else
         {
            // The image, the link and the scan label are hidden in mail mode.
            pictureBox1.Visible = false;
            label1.Text = Properties.Resources.LabelAskMail;
            label2.Text = Properties.Resources.MailAddressHint;
            linkCustomerPortal.Visible = false;
            lblScan.Visible = false;

            // reduce the left margin of the labels
            Padding padding = label1.Margin;
            // Padding is a struct, so the copy is changed and assigned back. Assigning
            // label1.Margin.Left directly would not compile.
            padding.Left = 3;
            label1.Margin = padding;

            padding = label2.Margin;
            padding.Left = 3;
            label2.Margin = padding;
         }

         // set wizard button top distance
         this.tableLayoutPanel1.RowStyles[10].SizeType = System.Windows.Forms.SizeType.Absolute;
         // Requires the resource layout to define at least 11 row styles; row 10 is fixed at 25
         // pixels.
         this.tableLayoutPanel1.RowStyles[10].Height = 25;

         return ErrorState.Success;
      }

      /// <summary>
      /// return success if the input is valid
      /// </summary>
      /// <returns>the error state</returns>
      public override ErrorState ValidateInput()
      {
         // Nothing is entered on this panel, so there is nothing to check.
         return ErrorState.Success;
      }

      /// <summary>
      /// change the sessions value according to user input.
      /// </summary>
      /// <param name="data"></param>
      /// <returns></returns>
      public override ErrorState UpdateSession(SessionData data)
      {
         // The panel gathers no values, so the session is left as it is.
         return ErrorState.Success;
      }
   }
}
