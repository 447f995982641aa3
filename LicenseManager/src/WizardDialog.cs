/*
 * Runs a Windows Forms wizard that shows one page at a time, taking the page from the session's
 * CurrentDialogId and its position from the session's Sequence list. Footer button presses go to
 * footer_ButtonPressed, which validates and saves the current page, works out a new index in
 * Sequence, stores the page at that index in the session and calls UpdatePanel. UpdatePanel
 * unhooks the previous page, sets the footer layout from the page position, task and method, picks
 * and lazily creates the page control, hooks its button events and shows it with the session, and
 * can start a process page or step on by itself. These methods share the session object, the
 * current page field and a skip-once flag, and the form switches between a fixed default size and
 * auto-sizing for the mail pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
	/// <summary>
	/// UI for the Wizard activation dialogs.
	/// </summary>
	internal class WizardDialog : Form
	{		
		#region Members

		/// <summary>
		/// One of the sub-panels that we include in the dialog. 
		/// </summary>
		private IPanel panel;

		/// <summary>
		/// Reference to the session data.
		/// </summary>
		private SessionData session;

		/// <summary>
		/// The UI panel to select the task. 
		/// </summary>
		private PanelTask taskPanel;

		/// <summary>
		/// Page controls created on first use by the matching property below and then reused on
		/// every later visit to that page; each stays null until its page is first needed.
		/// </summary>
		private PanelActivationId idPanel;
		private PanelLicenseList idListPanel;
		private PanelMethod methodPanel;
		private PanelInstructPhone instructPhone;
		private PanelInstructPortal instructPortal;
		private PanelCompletePhone completePhonePanel;
		private PanelCompleteMobile completeMobilePanel;
		private PanelComplete completePanel;
		private PanelFinish panelFinish;
		private PanelXMLLocation panelXMLLocation;
		private PanelProcess panelProcess;
		private PanelMailAddress mailPanel;
		private PanelMailAddressWeb mailPanelWeb;
		private PanelServer serverPanel;
		private PanelServiceCenterMail serviceCenterPanel;
		private PanelInstructClient instructClient;
		private PanelInstructManual instructManual;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// footer_ButtonPressed expects the footer to raise ButtonPressed with a Button sender
		/// whose Tag holds a ButtonTag, and ignores any other sender.
		/// </summary>
		private WizardFooter footer;
		/// <summary>
		/// Shows the current page's DialogHeader and DialogSubCaption, which UpdatePanel sets after
		/// the page is shown.
		/// </summary>
		private WizardHeader header;

#endregion

		/// <summary>
		/// Skip-once flag: while it is false, the next UpdatePanel call only sets it back to true
		/// and keeps the current page, and Cancel does not close the dialog.
		/// </summary>
		private bool IsCloseDialog = true;
#region Constructor

		/// <summary>
		/// Instantiate the wizard dialog.
		/// </summary>
		/// <param name="data">Session data from previous activations.</param>
		public WizardDialog(SessionData data) 
		{
			// Creates the header and footer, so it must run before the footer events are hooked
			// and the size is set below.
			InitializeComponent();

            // Settings.General.session receives the same object, so code reading that setting sees
            // this dialog's session.
            session = data;
            Settings.General.session = data;

			// Show in taskbar if required:
			this.ShowInTaskbar = data.CommandLine.Used;

			// Update the icon and caption in the title bar:
			this.Text = Properties.Resources.ToolName;
			this.Icon = Properties.Resources.LicenseManagerIcon;
			
			string hostName = Settings.General.FnoServerHost;
			// The server host is appended only when set: the title becomes the tool name, three
			// spaces, and the FnoServerInTitle resource formatted with the host.
			if (!String.IsNullOrEmpty(hostName))
			{
				this.Text = this.Text + "   " + String.Format(
					System.Globalization.CultureInfo.CurrentCulture,
					Properties.Resources.FnoServerInTitle, 
					hostName);
			}

			data.ClearReloadState();

			// Allow navigation:
			this.footer.ButtonPressed += new EventHandler<EventArgs>(this.footer_ButtonPressed);
			this.footer.HelpRequest += new EventHandler<EventArgs>(this.footer_HelpRequest);

			// Starts at the fixed default size; the first page is not chosen here but in OnShown,
			// once the form is on screen.
			DefaultWizardSize();
		}

		#endregion
		#region Public Methods

		/// <summary>
	    /// Calls the protected ShowDialog using a session object.
		/// </summary>
		/// <returns>Result of form dialog</returns>
		public DialogResult ShowDialog(SessionData data)
		{
			// Replaces the session given to the constructor before showing modally; OnShown then
			// builds the first page from this object.
			this.session = data;			
			return base.ShowDialog();
		}

        /// <summary>
        /// Shows or hides a button in the footer.
        /// </summary>
        /// <param name="visible">True to show the button, false to hide it</param>
        /// <param name="tag">Button function id</param>
        public void ShowButton(ButtonTag tag, bool visible)
        {
            // Lets callers outside the dialog change footer buttons directly, without the
            // current-page check that Panel_ShowButton applies.
            this.footer.ShowButton(tag, visible);
        }

		#endregion

		#region Protected members


		/// <summary>
		/// This is called by the CLR when the form is brought on-screen for
		/// the first time. Reset the dialog depending on states.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnShown(EventArgs e)
		{
			// Call the base method:
			base.OnShown(e);
			
			/* 
			 * Change to the next panel if needed, based on previous actions.
			 */
			this.UpdatePanel();
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Update the panel, based on the latest changes.
		/// </summary>
		private void UpdatePanel()
		{
            // When the flag is false, this call only rearms it, so the current page, its handlers
            // and the footer stay as they are.
            if (IsCloseDialog == false)
            {
                IsCloseDialog = true;
                return;
            }

			if (this.panel != null)
			{
				// The old panel's handlers are detached here, since the same panel is shown again
				// on a later visit and subscribes anew.
                this.panel.EnableButton -= new EventHandler<PanelEventArgs>(Panel_EnableButton);
                this.panel.ShowButton -= new EventHandler<PanelEventArgs>(Panel_ShowButton);
                this.panel.ClickButton -= new EventHandler<PanelEventArgs>(Panel_ClickButton);
				// Cleared so that a page id with no case in the switch below leaves no page
				// selected, and the rest of this method then does nothing.
				this.panel = null;
			}

            DialogId newPage = this.session.CurrentDialogId;

			// IndexOf gives -1 when the page is not in Sequence; such a page gets the Centered
			// footer unless it is Process, or unless the list is empty, where -1 equals Count - 1
			// and the last-page branch runs.
			int index = this.session.Sequence.IndexOf(newPage);
			// Set the previous button location:
			if ((index == 0) && (this.session.Sequence.Count > 1))
			{
				// Example: in a four-page Sequence, index 0 gives First, index 3 one of the
				// last-page layouts and indexes 1 and 2 Centered; a one-page Sequence skips First
				// and takes the last-page branch.
				this.footer.Order = DialogPosition.First;
			}
			else if ((index == (this.session.Sequence.Count - 1))
                || (newPage == DialogId.Process))
			{
                if ((this.session.Method == ActivationMethod.ByWeb) 
                    || (newPage == DialogId.Process))
				{
					// The Process page gets LastWeb whatever its position or method; for other
					// last pages, web takes precedence over the task checks.
					this.footer.Order = DialogPosition.LastWeb;
				}
				else if ((this.session.Task == UtilityTask.Activate) &&
					((this.session.Method == ActivationMethod.ByPhone) || (this.session.Method == ActivationMethod.ByMobile)))
				{
					// Phone and mobile share layouts split by task: Activate here, Return, Repair
					// and Update below; the Complete task and any other method fall to Last.
					this.footer.Order = DialogPosition.LastPhone;
				}
				else if (((this.session.Task == UtilityTask.Return)
					        || (this.session.Task == UtilityTask.Repair)
					        || (this.session.Task == UtilityTask.Update)) &&
					       ((this.session.Method == ActivationMethod.ByPhone) || (this.session.Method == ActivationMethod.ByMobile)))
				{
					this.footer.Order = DialogPosition.LastReturnPhone;
				}
				else
				{
					this.footer.Order = DialogPosition.Last;
				}
			}
			else
			{
				this.footer.Order = DialogPosition.Centered;
			}

            switch (newPage)
            {
                
                // IdPhone and ProductList both use the same license list page instance.
                case DialogId.IdPhone:
                    this.panel = this.IdListPanel;
                    break;
                case DialogId.ActivationId:
                case DialogId.IdAny:
                    this.panel = this.ActivationIdPanel;
                    break;
                // Both complete ids choose their page by method in ActivationMode.
                case DialogId.Complete:
                    ActivationMode();
                    break;
				case DialogId.CompleteUpdate:
                    ActivationMode();
                    break;
                case DialogId.Email:
					// For Return, Repair and Update by portal, the Email id shows the complete
					// page instead; the break there leaves the whole switch, not just the if.
					if ((this.session.Task == UtilityTask.Return)
						|| (this.session.Task == UtilityTask.Repair)
						|| (this.session.Task == UtilityTask.Update))
					{
						if (this.session.Method == ActivationMethod.ByPortal)
						{
							this.panel = this.CompletePanel;
							break;
						}
					}
                    // Otherwise the mail page depends only on web versus other methods; reading
                    // MailPanel also switches the form to auto-size for portal and phone.
                    if (this.session.Method == ActivationMethod.ByWeb)
                    {
                        this.panel = this.MailPanelWeb;
                    }
                    else
                    {
					    this.panel = this.MailPanel;
					}
                    break;
                case DialogId.Finish:
                    this.panel = this.FinishPanel;
                    break;
                case DialogId.XmlLocation:
                    this.panel = this.XMLLocationPanel;
                    break;
                case DialogId.Instruction:
					// Phone gets the phone instructions, mail the service-centre page that sends
					// the request, and every other method, mobile included, the portal instructions.
					if (this.session.Method == ActivationMethod.ByPhone)
					{
						this.panel = this.InstructPhone;
					}
					else if (this.session.Method == ActivationMethod.ByMail)
					{
						this.panel = this.ServiceCenterPanel;
					}
					else
					{
						this.panel = this.InstructPortal;
					}
                    break;
                case DialogId.Method:
                    this.panel = this.MethodPanel;
                    break;
                case DialogId.ProductList:
                    this.panel = this.IdListPanel;
                    break;
                case DialogId.Process:
                    this.panel = this.ProcessPanel;
                    break;
                case DialogId.Task:
                    this.panel = this.TaskPanel;
                    break;
                case DialogId.Server:
                    this.panel = this.ServerPanel;
                    break;
                case DialogId.InstructionMail:
                    // Only the Client and Manual mail options have this page.
                    if (this.session.MailMethod == MailOption.Client)
                    {
                        this.panel = this.InstructClient;
                    }
                    else
                    {
                        // Any mail option other than Client lands on the manual instructions.
                        this.panel = this.InstructManual;
                    }
                    break;
            }

			// Handlers are hooked only once the page is current; the Panel_* handlers also drop
			// events whose sender is not this.panel.
			if (this.panel != null)
			{
				// Allow the dialog to load:
                this.panel.EnableButton += new EventHandler<PanelEventArgs>(Panel_EnableButton);
                this.panel.ShowButton += new EventHandler<PanelEventArgs>(Panel_ShowButton);
                this.panel.ClickButton += new EventHandler<PanelEventArgs>(Panel_ClickButton);

				// The page receives the session before the header reads its captions below.
				this.panel.Show(this.session);

                // Web process page for the free tool: the dialog moves on by itself, one page
                // forward when IsIdmsLoadedSucessfully is true and one back when it is not,
                // clearing that flag before the move.
                if (session.Method == ActivationMethod.ByWeb)
                {
                    if (session.CurrentDialogId == DialogId.Process)
                    {
                        if (session.IsSelectedFreeTool == true)
                        {
                            if (session.IsIdmsLoadedSucessfully == true)
                            {
                                // Example: Process at index 2 of four pages moves to index 3 on
                                // success or index 1 on failure; from index 0 a failure gives -1,
                                // which fails the range check, so no move happens.
                                ++index;
                                if ((this.session.Sequence.Count > 0) && ((index >= 0) && (index < this.session.Sequence.Count)))
                                {
                                    session.IsIdmsLoadedSucessfully = false;
                                    this.session.CurrentDialogId = this.session.Sequence[index];
                                    // After this returns, this.panel is the newly shown page, and
                                    // the checks below work on that page.
                                    this.UpdatePanel();
                                }
                            }
                            else
                            {
                                --index;
                                if ((this.session.Sequence.Count > 0) && ((index >= 0) && (index < this.session.Sequence.Count)))
                                {
                                    session.IsIdmsLoadedSucessfully = false;
                                    this.session.CurrentDialogId = this.session.Sequence[index];
                                    this.UpdatePanel();
                                }
                            }
                        }
                    }
                }

                // Checked again because the recursive call above can leave no page selected.
                if (this.panel != null)
                {
                    // Show the UI details:
                    this.header.Caption = this.panel.DialogHeader;
                    this.header.SubCaption = this.panel.DialogSubCaption;
                    // The Print button appears only for pages that implement IPrintPanel.
                    if (this.panel.HasInterface(typeof(IPrintPanel)))
                    {
                        this.footer.ShowButton(ButtonTag.Print, true);
                    }

                    // A process page starts only while the session holds no error; its
                    // ProcessFinished event later reveals and sets the footer button it names
                    // through panel_FinishedAction.
                    if (this.panel.HasInterface(typeof(IPanelProcess))
                        && (session.SessionStatus == ErrorState.None))
                    {
                        ((IPanelProcess)this.panel).ProcessFinished +=
                            new EventHandler<PanelEventArgs>(panel_FinishedAction);
                        ((IPanelProcess)this.panel).StartProcess();
                    }

                    else if (this.session.CommandLine.Used
                    && (this.session.IsSelectedFreeTool == true)
                    &&(session.Method == ActivationMethod.ByWeb))
                    {
                        // Command-line free-tool web runs close the dialog without user input once
                        // a page is shown that did not start a process here, including a process
                        // page whose session already holds an error.
                        this.Close();
                    }
                }
			}
		}


	    /// <summary>
	    /// Determines the activation mode and loads renders the corresponding panel.
	    /// </summary>
	    private void ActivationMode()
	    {
            // Phone and mobile each have their own complete page; every other method shares
            // PanelComplete.
            if (this.session.Method == ActivationMethod.ByPhone)
            {
                this.panel = this.CompletePhonePanel;
            }
            else if (this.session.Method == ActivationMethod.ByMobile)
            {
                this.panel = this.CompleteMobilePanel;
            }
            else
            {
                this.panel = this.CompletePanel;
            }

	    }

		/// <summary>
		/// Respond to a button press.
		/// </summary>
		/// <param name="sender">Object generating the event.</param>
		/// <param name="e">Event arguments.</param>
		private void footer_ButtonPressed(object sender, EventArgs e)
		{
			// Senders that are not Buttons are ignored; the button's Tag must hold a ButtonTag, or
			// the cast throws.
			Button button = sender as Button;
			if (button != null) 
			{				
				ButtonTag tag = (ButtonTag)button.Tag;
			    ErrorState state;
                
                // Starting index from the current page; it is -1 when the page is not in Sequence,
                // which leads to no page move at the end unless a branch below sets index.
                int index = this.session.Sequence.IndexOf(this.session.CurrentDialogId);

				// Determine what to do based on the button pressed:

				if (tag == ButtonTag.Next)
				{
					// Validate and save all input on this page:
					state = ErrorState.Success;
					if (this.panel != null)
					{
					    // Next first drops any auto-size set for a mail page, then validates with
					    // a wait cursor, and saves to the session only if validation passed.
					    DefaultWizardSize();

				        this.Cursor = Cursors.WaitCursor;
                        state = this.panel.ValidateInput();
					    this.Cursor = Cursors.Default;

					    if (state == ErrorState.Success)
					    {
					        state = this.panel.UpdateSession(this.session);
					    }

						if (state != ErrorState.Success)
						{
                            // BrickFailed disables Back and Next and, having no message below,
                            // ends in the silent return, so the user cannot leave the page with
                            // either button.
                            if (state == ErrorState.BrickFailed)
                            {
                                footer.EnableButton(ButtonTag.Back, false);
                                footer.EnableButton(ButtonTag.Next, false);
                            }
                            // These four states show a message and fall through with a failed
                            // state, so index is not advanced and UpdatePanel rebuilds the same
                            // page at the end.
                            if (state == ErrorState.AlreadyActivated)
                            {
                                UtilityMessage.Show(this, Properties.Resources.AlreadyActivated, MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                            else if (state == ErrorState.WrongActivationId)
                            {
                                UtilityMessage.Show(this, Properties.Resources.WrongActivationId, MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                            else if (state == ErrorState.IncompleteReturn)
                            {
                                UtilityMessage.Show(this, Properties.Resources.InCompleteReturn, MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }	
                            else if (state == ErrorState.InvalidRequestFilePath)
                            {
                                UtilityMessage.Show(this, Properties.ErrorMessage.InvalidCharactersInFilePath, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                            else
                            {
                                // Any other failure returns with the page unchanged and not
                                // rebuilt.
                                return;
                            }
						}
					}
					
                    // Read again after UpdateSession, which was handed the session, so the step
                    // counts from the page the session holds now; with no page selected,
                    // validation is skipped and state stays Success.
                    index = this.session.Sequence.IndexOf(this.session.CurrentDialogId);
                    if (state == ErrorState.Success)
					{
						index++;

						// Stepping past the last page ends the wizard: from index 4 of five pages,
						// index becomes 5, equal to Count, so DialogResult is set to OK, which
						// closes a modal form, and the range check at the end skips UpdatePanel.
						if (index == this.session.Sequence.Count)
						{
							// No more sequences!
                            this.DialogResult = DialogResult.OK;
						}
					}
				}
				
				if (tag == ButtonTag.Back)
				{
				    // On the first page index stays 0, so Back rebuilds that page; when the page
				    // is not in Sequence, index stays -1 and nothing moves.
				    if (index > 0)
					{
						index--;
					}
                    DefaultWizardSize();
				}
				
				if (tag == ButtonTag.Cancel)
				{
                    // Cancel on a process page stops its process and rearms the close flag, so the
                    // dialog then closes.
                    if (panel.HasInterface(typeof(IPanelProcess)))
                    {
                        ((IPanelProcess)this.panel).StopProcess();
                        RearmCloseDialog();
                    }
                    // When the flag is false, Cancel falls through to the move at the end with
                    // index unchanged, where UpdatePanel, if the page is in Sequence, only sets
                    // the flag back to true.
                    if (IsCloseDialog == true)
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;
                    }
				}
				
				if (tag == ButtonTag.Finish)
				{
                    // Finish ends the wizard with OK from any page, without validating or saving
                    // the current page.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
					return;
				}
				
				if (tag == ButtonTag.FinishPhone)
				{
				    // Shows the loading display for the session before closing with OK; the using
				    // block disposes it once ShowLoad returns.
				    using (LoadingEntertainer load = 
							                new LoadingEntertainer(this.session, ProgressType.Loading))
					{
				        load.ShowLoad(this);
				    }
				    this.DialogResult = DialogResult.OK;
					this.Close();
				    return;
				}
				
				
				if ((tag == ButtonTag.Continue) || (tag == ButtonTag.ContinueMaintenance))
				{
					// Continue shows the same loading display, then saves the page; a failed save
					// keeps the page without rebuilding it.
					using (LoadingEntertainer load = 
						new LoadingEntertainer(this.session, ProgressType.Loading))
					{
						load.ShowLoad(this);
					}

					// The page stays when its input cannot be saved to the session.
					if (this.panel.UpdateSession(this.session) != ErrorState.Success)
					{
						return;
					}

					// Continue jumps rather than steps: Activate and Update go to the IdPhone
					// page, other tasks to Complete, and when that page is absent IndexOf gives -1
					// and index falls back to 0, the first page.
					if ((this.session.Task == UtilityTask.Activate) || (this.session.Task == UtilityTask.Update))
					{
						index = this.session.Sequence.IndexOf(DialogId.IdPhone);
						if ((index < 0) || (index >= this.session.Sequence.Count))
						{
							index = 0;
						}
					}
					else
					{
						index = this.session.Sequence.IndexOf(DialogId.Complete);
						if ((index < 0) || (index >= this.session.Sequence.Count))
						{
							index = 0;
						}
					}
				}
				
				// Print leaves index as it is, so after printing the page is rebuilt by
				// UpdatePanel.
				if ((tag == ButtonTag.Print) && (this.panel.HasInterface(typeof(IPrintPanel))))
				{
					((IPrintPanel)this.panel).DoPrint();
				}

				// Change to the next sequence now, if required:
				if ((this.session.Sequence.Count > 0) && ((index >= 0) && (index < this.session.Sequence.Count)))
				{
					// Any branch that arrives here with index inside Sequence, even unchanged,
					// rebuilds the page at that index; out-of-range values such as -1, or Count
					// after the last Next, change nothing.
					this.session.CurrentDialogId = this.session.Sequence[index];
					this.UpdatePanel();
				}
			}
		}

        /// <summary>
        /// Sets the skip-once flag back to true, so Cancel closes the dialog and UpdatePanel
        /// changes pages again.
        /// </summary>
        private bool RearmCloseDialog()
        {
            IsCloseDialog = true;
            return IsCloseDialog;
        }

        /// <summary>
        /// Returns the form to its fixed default size, undoing any auto-size from UpdateSize; Back
        /// calls it before every move and Next before validating a page.
        /// </summary>
        private void DefaultWizardSize()
        {
            this.AutoSize = false;
            // Both limits are cleared first, since a limit left over from UpdateSize would clamp
            // the size assignments below.
            this.MinimumSize = new Size(0, 0);
            this.MaximumSize = new Size(0, 0);
            this.Size = new Size(0, 0);
            // The 0x0 size set above is pushed up to at least 620x450 by this new minimum.
            this.MinimumSize = new Size(620, 450);
            // Copying the resulting width and height into MaximumSize makes the minimum and
            // maximum match, pinning the size.
            this.MaximumSize = new Size(this.Width, this.Height);
        }

		/// <summary>
		/// Respond to clicking the help button.
		/// </summary>
		/// <param name="sender">The object generating the event.</param>
		/// <param name="e">Event arguments.</param>
		private void footer_HelpRequest(object sender, EventArgs e)
		{	
			this.ShowHelp();
		}

		/// <summary>
		/// Respond to Shift+F1 help request.
		/// </summary>
		/// <param name="sender">The object generating the event.</param>
		/// <param name="hlpevent">Event arguments.</param>
		private void WizardDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{			
			this.ShowHelp();
		}

		/// <summary>
		/// Display the online help topic for the current page.
		/// </summary>
		private void ShowHelp()
		{
			// General topic used when the task matches none of the branches; the Complete task has
			// a single topic for all of its pages.
			HelpId helpId = HelpId.LicenseManager;
            if (this.session.Task == UtilityTask.Activate)
            {
                helpId = GetActivatePageHelpID();
            }
			else if (this.session.Task == UtilityTask.Update)
			{
				helpId = GetUpdatePageHelpID();
			}
			else if (this.session.Task == UtilityTask.Return)
			{
				helpId = GetReturnPageHelpID();
			}
			else if (this.session.Task == UtilityTask.Repair)
			{
				helpId = GetRepairPageHelpID();
			}
			else if (this.session.Task == UtilityTask.Complete)
			{
				helpId = HelpId.CompleteMethods;
			}

			UtilityHelp.ShowTopic(this, helpId);
		}

		/// <summary>
		/// The four per-task helpers share one rule: the method selection page gets the task's
		/// methods topic, other pages the topic for the chosen method, with mobile using the phone
		/// topic and any other method the methods topic.
		/// </summary>
		private HelpId GetRepairPageHelpID()
		{
			HelpId helpId;
			if (this.session.CurrentDialogId == DialogId.Method)
			{
				helpId = HelpId.RepairMethods;
			}
			else if (this.session.Method == ActivationMethod.ByWeb)
			{
				helpId = HelpId.RepairByWeb;
			}
			else if (this.session.Method == ActivationMethod.ByPortal)
			{
				helpId = HelpId.RepairByPortal;
			}
			else if (this.session.Method == ActivationMethod.ByPhone)
			{
				helpId = HelpId.RepairByPhone;
			}
			else if (this.session.Method == ActivationMethod.ByMobile)
			{
				helpId = HelpId.RepairByPhone;
			}
            else
            {
                helpId = HelpId.RepairMethods;
            }
			return helpId;
		}

		private HelpId GetReturnPageHelpID()
		{
			HelpId helpId;
			if (this.session.CurrentDialogId == DialogId.Method)
			{
				helpId = HelpId.ReturnMethods;
			}
			else if (this.session.Method == ActivationMethod.ByWeb)
			{
				helpId = HelpId.ReturnByWeb;
			}
			else if (this.session.Method == ActivationMethod.ByPortal)
			{
				helpId = HelpId.ReturnByPortal;
			}
			else if (this.session.Method == ActivationMethod.ByPhone)
			{
				helpId = HelpId.ReturnByPhone;
			}
			else if (this.session.Method == ActivationMethod.ByMobile)
			{
				helpId = HelpId.ReturnByPhone;
			}
            else
            {
                helpId = HelpId.ReturnMethods;
            }
			return helpId;
		}

		private HelpId GetUpdatePageHelpID()
		{
			HelpId helpId;
			if (this.session.CurrentDialogId == DialogId.Method)
			{
				helpId = HelpId.UpdateMethods;
			}
			else if (this.session.Method == ActivationMethod.ByWeb)
			{
				helpId = HelpId.UpdateByWeb;
			}
			else if (this.session.Method == ActivationMethod.ByPortal)
			{
				helpId = HelpId.UpdateByPortal;
			}
			else if (this.session.Method == ActivationMethod.ByPhone)
			{
				helpId = HelpId.UpdateByPhone;
			}
			else if (this.session.Method == ActivationMethod.ByMobile)
			{
				helpId = HelpId.UpdateByPhone;
			}
            else
            {
                helpId = HelpId.UpdateMethods;
            }
			return helpId;
		}

		private HelpId GetActivatePageHelpID()
		{
			HelpId helpId;
			if (this.session.CurrentDialogId == DialogId.Method)
			{
                helpId = HelpId.ActivateMethods;
			}
			else if (this.session.Method == ActivationMethod.ByWeb)
			{
				helpId = HelpId.ActivateByWeb;
			}
			else if (this.session.Method == ActivationMethod.ByPortal)
			{
				helpId = HelpId.ActivateByPortal;
			}
			else if (this.session.Method == ActivationMethod.ByPhone)
			{
				helpId = HelpId.ActivateByPhone;
			}
			else if (this.session.Method == ActivationMethod.ByMobile)
			{
				helpId = HelpId.ActivateByPhone;
			}
            else
            {
                helpId = HelpId.ActivateMethods;
            }
			return helpId;
		}

	    /// <summary>
		/// Receive the event request for a button enable state change.
		/// </summary>
		/// <param name="sender">The object generating the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Panel_EnableButton(object sender, PanelEventArgs e)
		{
			IPanel panel = sender as IPanel;
			// Drops requests from pages that are no longer current.
			if ((panel != null) && (panel == this.panel))
			{
				this.footer.EnableButton(e.Tag, e.Enable);
			}
		}

        /// <summary>
        /// Receive the event request for a button show state change.
        /// </summary>
        /// <param name="sender">The object generating the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Panel_ShowButton(object sender, PanelEventArgs e)
        {
            // e.Enable serves as the visibility flag here.
            IPanel panel = sender as IPanel;
            if ((panel != null) && (panel == this.panel))
            {
                this.footer.ShowButton(e.Tag, e.Enable);
            }
        }

        /// <summary>
        /// Receive the event request for a button pressed state.
        /// </summary>
        /// <param name="sender">The object generating the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Panel_ClickButton(object sender, PanelEventArgs e)
        {
            IPanel panel = sender as IPanel;
            if ((panel != null) && (panel == this.panel))
            {
                // Requests from pages other than the current one are dropped, as in the two
                // handlers above.
                this.footer.ClickButton(e.Tag);
            }
        }

		/// <summary>
		/// Show and update the footer button when the panel process finishes. 
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event infomations</param>
		private void panel_FinishedAction(object sender, PanelEventArgs e)
		{
			IPanel panel = sender as IPanel;
			if ((panel != null) && (panel == this.panel))
			{
				// The named button is shown first, then given the enable state the event carries,
				// so a finished process can reveal a button that is still disabled.
				this.footer.ShowButton(e.Tag, true);
				this.footer.EnableButton(e.Tag, e.Enable);
			}
		}

		#endregion

		#region Dynamically loaded panels

		/// <summary>
		/// Dynamically load the task panel.
		/// </summary>
		private PanelTask TaskPanel
		{
			get
			{
				// Created once and added to Controls, so it becomes a child of the form; every
				// later call returns the same instance, as in the other page properties below.
				if (this.taskPanel == null)
				{
					this.taskPanel = new PanelTask();
					this.Controls.Add(this.taskPanel);
				}
				return this.taskPanel;
			}
		}

		/// <summary>
		/// Dynamically load the activation ID panel.
		/// </summary>
		private PanelActivationId ActivationIdPanel
		{
			get
			{
				if (this.idPanel == null)
				{
					this.idPanel = new PanelActivationId();
					this.Controls.Add(this.idPanel);
				}
				return this.idPanel;
			}
		}
		/// <summary>
		/// Dynamically load the license list panel.
		/// </summary>
		private PanelLicenseList IdListPanel
		{
			get
			{
				if (this.idListPanel == null)
				{
					this.idListPanel = new PanelLicenseList();
					this.Controls.Add(this.idListPanel);
				}
				return this.idListPanel;
			}
		}

		/// <summary>
		/// Dynamically load the activation method panel.
		/// </summary>
		private PanelMethod MethodPanel
		{
			get
			{
				if (this.methodPanel == null)
				{
					this.methodPanel = new PanelMethod();
					this.Controls.Add(this.methodPanel);
				}
				return this.methodPanel;
			}
		}

		/// <summary>
		/// Dynamically load instructPhone panel.
		/// </summary>
		private PanelInstructPhone InstructPhone
		{
			get
			{
				if (this.instructPhone == null)
				{
					this.instructPhone = new PanelInstructPhone();
					this.Controls.Add(this.instructPhone);
				}
				return this.instructPhone;
			}
		}

		/// <summary>
		/// Dynamically load instructPortal panel.
		/// </summary>
		private PanelInstructPortal InstructPortal
		{
			get
			{
				if (this.instructPortal == null)
				{
					this.instructPortal = new PanelInstructPortal();
					this.Controls.Add(this.instructPortal);
				}
				return this.instructPortal;
			}
		}

		/// <summary>
		/// Dynamically load CompletePhone panel.
		/// </summary>
		private PanelCompletePhone CompletePhonePanel
		{
			get
			{
				if (this.completePhonePanel == null)
				{
					this.completePhonePanel = new PanelCompletePhone();
					this.Controls.Add(this.completePhonePanel);
				}
				return this.completePhonePanel;
			}
		}

		/// <summary>
		/// Dynamically load CompleteMobile panel.
		/// </summary>
		private PanelCompleteMobile CompleteMobilePanel
		{
			get
			{
				if (this.completeMobilePanel == null)
				{
					this.completeMobilePanel = new PanelCompleteMobile();
					this.Controls.Add(this.completeMobilePanel);
				}
				return this.completeMobilePanel;
			}
		}

		/// <summary>
		/// Dynamically load Complete panel.
		/// </summary>
		private PanelComplete CompletePanel
		{
			get
			{
				if (this.completePanel == null)
				{
					this.completePanel = new PanelComplete();
					this.Controls.Add(this.completePanel);
				}
				return this.completePanel;
			}
		}

		/// <summary>
		/// Dynamically load finish panel.
		/// </summary>
		private PanelFinish FinishPanel
		{
			get
			{
				if (this.panelFinish == null)
				{
					this.panelFinish = new PanelFinish();
					this.Controls.Add(this.panelFinish);
				}
				return this.panelFinish;
			}
		}

		/// <summary>
		/// Dynamically load xmllocation panel.
		/// </summary>
		private PanelXMLLocation XMLLocationPanel
		{
			get
			{
				if (this.panelXMLLocation == null)
				{
					this.panelXMLLocation = new PanelXMLLocation();
					this.Controls.Add(this.panelXMLLocation);
				}
				return this.panelXMLLocation;
			}
		}

		/// <summary>
		/// Dynamically load the activation panel.
		/// </summary>
		private PanelProcess ProcessPanel
		{
			get
			{
				if (this.panelProcess == null)
				{
					this.panelProcess = new PanelProcess();
					this.Controls.Add(this.panelProcess);
				}
				return this.panelProcess;
			}
		}
		
		/// <summary>
		/// Dynamically load the mail panel.
		/// </summary>
		private PanelMailAddress MailPanel
		{
			get
			{
				if (this.mailPanel == null)
				{
					this.mailPanel = new PanelMailAddress();
					this.Controls.Add(this.mailPanel);
				}
				// Reading this property has a side effect: for portal and phone it switches the
				// form to auto-size, which the next Next or Back reverts through
				// DefaultWizardSize.
				if ((this.session.Method == ActivationMethod.ByPortal) ||
					(this.session.Method == ActivationMethod.ByPhone))
				{
					UpdateSize();
				}
				return this.mailPanel;
			}
		}

        /// <summary>
        /// Dynamically load the MailPanelWeb panel.
        /// </summary>
	    private PanelMailAddressWeb MailPanelWeb
	    {
	        get
	        {
	            if (this.mailPanelWeb == null)
	            {
                    this.mailPanelWeb = new PanelMailAddressWeb();
                    this.Controls.Add(this.mailPanelWeb);
	            }
				// Same sizing side effect as MailPanel.
				if ((this.session.Method == ActivationMethod.ByPortal) ||
					(this.session.Method == ActivationMethod.ByPhone))
				{
					UpdateSize();
				}
				return this.mailPanelWeb;
	        }
	    }

		/// <summary>
		/// Dynamically load the mail server panel.
		/// </summary>
		private PanelServer ServerPanel
		{
			get
			{
				if (this.serverPanel == null)
				{
					this.serverPanel = new PanelServer();
					this.Controls.Add(this.serverPanel);
				}
				return this.serverPanel;
			}
		}

		/// <summary>
		/// Dynamically load the service centre mail panel.
		/// </summary>
		private PanelServiceCenterMail ServiceCenterPanel
		{
			get
			{
				if (this.serviceCenterPanel == null)
				{
					this.serviceCenterPanel = new PanelServiceCenterMail();
					this.Controls.Add(this.serviceCenterPanel);
				}
				return this.serviceCenterPanel;
			}
		}

		/// <summary>
		/// Dynamically load the mail client instructions panel.
		/// </summary>
		private PanelInstructClient InstructClient
		{
			get
			{
				if (this.instructClient == null)
				{
					this.instructClient = new PanelInstructClient();
					this.Controls.Add(this.instructClient);
				}
				return this.instructClient;
			}
		}

		/// <summary>
		/// Dynamically load the manual mail instructions panel.
		/// </summary>
		private PanelInstructManual InstructManual
		{
			get
			{
				if (this.instructManual == null)
				{
					this.instructManual = new PanelInstructManual();
					this.Controls.Add(this.instructManual);
				}
				return this.instructManual;
			}
		}
		#endregion
        /// <summary>
        /// Called only from the mail page getters; it lets the form fit the mail page's content
        /// instead of the fixed default size.
        /// </summary>
        private void UpdateSize()
        {
            // Mono lays out an auto-sized form without its docked page, which then collapses, so
            // there the wizard keeps its default size.
            if (Type.GetType("Mono.Runtime") != null)
            {
                return;
            }

			this.AutoSize = true;
			// Limits and size are cleared first so the fixed size left by DefaultWizardSize cannot
			// clamp the change.
			this.MinimumSize = new Size(0, 0);
			this.MaximumSize = new Size(0, 0);
			this.Size = new Size(0, 0);
            // The form may then grow or shrink to fit its controls, but not below 620x490.
            this.MinimumSize = new Size(620, 490);
            if (Screen.PrimaryScreen != null)
            {
                // When PrimaryScreen is null the maximum stays cleared, so no upper limit applies.
                this.MaximumSize = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            }
            // GrowAndShrink lets the form get smaller than its design size too, still bounded by
            // the minimum above.
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Finish, FinishPhone and the end of the sequence set DialogResult to OK before closing,
        /// so those closes skip StopProcess.
        /// </summary>
        private void WizardDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the window's X stops a running process page as Cancel does.
            if ((this.panel != null) && (this.DialogResult != DialogResult.OK) && this.panel.HasInterface(typeof(IPanelProcess)))
            {
                ((IPanelProcess)this.panel).StopProcess();
            }
        }

        /// <summary>
        /// Releases the designer container, then the created page controls listed here, and finally
        /// the form itself through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                if (this.taskPanel != null)
                {
                    this.taskPanel.Dispose();
                }
                if (this.idPanel != null)
                {
                    this.idPanel.Dispose();
                }
                if (this.idListPanel != null)
                {
                    this.idListPanel.Dispose();
                }
                if (this.methodPanel != null)
                {
                    this.methodPanel.Dispose();
                }
                if (this.instructPhone != null)
                {
                    this.instructPhone.Dispose();
                }
                if (this.instructPortal != null)
                {
                    this.instructPortal.Dispose();
                }
                if (this.completePhonePanel != null)
                {
                    this.completePhonePanel.Dispose();
                }
                if (this.completePanel != null)
                {
                    this.completePanel.Dispose();
                }
                if (this.panelFinish != null)
                {
                    this.panelFinish.Dispose();
                }
                if (this.panelProcess != null)
                {
                    this.panelProcess.Dispose();
                }
				if (this.mailPanel != null)
				{
					this.mailPanel.Dispose();
				}
                if (this.completeMobilePanel != null)
                {
                    this.completeMobilePanel.Dispose();
                }
                if (this.panelXMLLocation != null)
                {
                    this.panelXMLLocation.Dispose();
                }
                if (this.serverPanel != null)
                {
                    this.serverPanel.Dispose();
                }
                if (this.serviceCenterPanel != null)
                {
                    this.serviceCenterPanel.Dispose();
                }
                if (this.instructClient != null)
                {
                    this.instructClient.Dispose();
                }
                if (this.instructManual != null)
                {
                    this.instructManual.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header and footer, applies their layout from the form's resources, fixes the
        /// border, removes the maximize and minimize boxes, and hooks FormClosing and
        /// HelpRequested, with layout suspended while this runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardDialog));
            this.footer = new WizardFooter();
            this.header = new WizardHeader();
            this.SuspendLayout();
            // 
            // footer
            // 
            resources.ApplyResources(this.footer, "footer");
            this.footer.Name = "footer";
            this.footer.Order = DialogPosition.First;
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.header.Caption = "";
            resources.ApplyResources(this.header, "header");
            this.header.Name = "header";
            this.header.Picture = null;
            this.header.SubCaption = "";
            // 
            // WizardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.header);
            this.Controls.Add(this.footer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WizardDialog_HelpRequested);
            this.ResumeLayout(false);
        }
  }
}
