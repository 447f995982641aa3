/*
 * A wizard panel that runs a short-code license transaction against a shared SessionData. Show
 * stores the session and picks the license to work on: on the Complete dialog this is the selected
 * product, or the first product if none is selected, and on any other dialog it is the selected
 * update. StartProcess asks the session to create a short-code request for that item; if that
 * fails, it falls back to any request the session reports as pending. ValidateActivationInput
 * completes the transaction with the text the user entered and adds or deletes phone-activation
 * memory entries. UpdateActivation writes the result back onto the product and adds a line to the
 * session's finished-products summary.
 */
using JaldeMex.LicenseManager.Utility.Properties;
using System;
using System.Security.Principal;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    class PanelCommon : BasePanel, IPanelProcess
    {
        /// <summary>
        /// Assigned only by Show, so StartProcess, DialogHeader and ValidateActivationInput need
        /// Show to have run before them.
        /// </summary>
        internal SessionData session;
        /// <summary>
        /// Set to true in OnHandleCreated once the window handle exists, and not reset anywhere in
        /// this class.
        /// </summary>
        internal bool panelCreated = false;
        /// <summary>
        /// The license the short-code request is built for; Show chooses it, and StartProcess may
        /// fill its ShortCode from a pending server request.
        /// </summary>
        internal LicenseData workItem;
        /// <summary>
        /// Request kind passed to CreateShortCodeRequest; UpdateWorkType sets it, and StartProcess
        /// overwrites it with the pending request kind when creation fails.
        /// </summary>
        internal ActBrickDotNetWrapper.EnumShortCodeActionType workType;

        /// <summary>
        /// Gets the creation status of current panel.
        /// </summary>
        public bool PanelCreated
        {
            get { return panelCreated; }
        }

        #region Implementation of IPanelProcess

        /// <summary>
        /// Event fired when panel processes are finished.
        /// </summary>
        public event EventHandler<PanelEventArgs> ProcessFinished;

        /// <summary>
        /// Copied onto the selected product's Method by UpdateActivation, except on the update
        /// branch, which returns before that step.
        /// </summary>
        public ActivationMethod ActivationMode { get; set; }

        /// <summary>
        /// The short code the user typed; ValidateActivationInput passes it to
        /// CompleteShortCodeTransaction.
        /// </summary>
        public string TxtContent { get; set; }

        /// <summary>
        /// Left true by StartProcess when a short code is available, and set false when creation
        /// failed and no short code could be recovered.
        /// </summary>
        public bool TxtIsEnabled { get; set; }

        /// <summary>
        /// Prepare and create the short code and update data session accordingly.
        /// </summary>
        public virtual void StartProcess()
        {
            // The input is enabled before the blocking request, and DoEvents processes pending
            // window messages so the change can be painted first.
            TxtIsEnabled = true;
            Application.DoEvents();

            // The wait cursor covers only the synchronous request and is reset before any message
            // box appears.
            ParentForm.Cursor = Cursors.WaitCursor;
            ErrorState result = session.CreateShortCodeRequest(workItem, workType);
            ParentForm.Cursor = Cursors.Default;
            // On failure the session is asked for a pending request on this item; its kind
            // replaces workType.
            if (result != ErrorState.Success)
            {
                string message = session.StatusMessage;
                string serverShortcode = "";
                // serverShortcode receives the pending request's short code by ref; it is used
                // only when the item has no short code yet.
                workType = session.GetPendingRequest(workItem, ref serverShortcode);
                if (string.IsNullOrEmpty(workItem.ShortCode))
                {
                    workItem.ShortCode = serverShortcode;
                }
                // A pending return or repair replaces the session's status message with a specific
                // text; any other kind keeps the status message.
                if (workType == ActBrickDotNetWrapper.EnumShortCodeActionType.ReturnShortCode)
                {
                    message = ErrorMessage.PendingReturn;
                }
                else if (workType == ActBrickDotNetWrapper.EnumShortCodeActionType.RepairShortCode)
                {
                    message = ErrorMessage.PendingRepair;
                }
                UtilityMessage.Show(this, message, MessageBoxIcon.Error);
                // Clearing happens after the message is shown, which is why StatusMessage is read
                // at the top of this branch.
                session.ClearSessionState();
                if (string.IsNullOrEmpty(workItem.ShortCode))
                {
                    TxtIsEnabled = false;
                    return;
                }
                TxtIsEnabled = true;
            }
        }

        /// <summary>
        /// Stop (cancel) the panel action.
        /// </summary>
        public virtual void StopProcess()
        {
        }

        #endregion

        /// <summary>
        /// Updates the header text.
        /// </summary>
        /// <value>The string containing dialog's header.</value>
        public override string DialogHeader
        {
            get
            {
                // Task is tested first, so Activate, Return and Repair pick their captions
                // whatever the dialog is. Only other tasks, such as Update, fall through to the
                // dialog id: Complete gives the update-return caption and every other dialog the
                // update-by-shortcode caption.
                string result;

                if (session.Task == UtilityTask.Activate)
                {
                    result = Resources.DialogCaptionCompleteActivate;
                }
                else if (session.Task == UtilityTask.Return)
                {
                    result = Resources.DialogCaptionCompleteReturn;
                }
                else if (session.Task == UtilityTask.Repair)
                {
                    result = Resources.DialogCaptionCompleteRepair;
                }
                else if (session.CurrentDialogId == DialogId.Complete)
                {
                    result = Resources.DialogCaptionCompleteUpdateReturn;
                }
                else
                {
                    result = Resources.DialogCaptionCompleteUpdateByShortcode;
                }

                return result;
            }
        }

        /// <summary>
        /// Initializes new panel.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>The new panel status.</returns>
        public override ErrorState Show(SessionData data)
        {
            // The session is stored before the base Show runs and before the panel is docked to
            // fill its parent and made visible.
            session = data;
            base.Show();
            BringToFront();
            this.Dock = DockStyle.Fill;
            this.Visible = true;

            // The Complete branch defaults to Products[0] when no product is selected, so it needs
            // at least one product in the list.
            if (data.CurrentDialogId == DialogId.Complete)
            {
                if (session.SelectedProduct == null)
                {
                    session.SelectedProduct = session.Products[0];
                }
                workItem = session.SelectedProduct;
            }
            else
            {
                workItem = session.SelectedUpdate;
            }

            // Show reports success on every path.
            return ErrorState.Success;
        }

        /// <summary>
        /// Update the back button status.
        /// </summary>
        /// <param name="data">The data session.</param>
        internal void UpdateStatusBackButton(SessionData data)
        {
            // The Back button is hidden only on the CompleteUpdate dialog, while
            // RaiseEnableEvent(false) is raised on every dialog.
            if (data.CurrentDialogId == DialogId.CompleteUpdate)
            {
                RaiseShowEvent(ButtonTag.Back, false);
            }
            RaiseEnableEvent(false);
        }

        /// <summary>
        /// Return and Update both map to a return short code and Repair to a repair short code. Any
        /// other task, such as Activate, leaves workType as it was, and that earlier value is
        /// returned.
        /// </summary>
        internal ActBrickDotNetWrapper.EnumShortCodeActionType UpdateWorkType(SessionData data)
        {
            if (data.Task == UtilityTask.Return || data.Task == UtilityTask.Update)
            {
                workType = ActBrickDotNetWrapper.EnumShortCodeActionType.ReturnShortCode;
            }
            else if (data.Task == UtilityTask.Repair)
            {
                workType = ActBrickDotNetWrapper.EnumShortCodeActionType.RepairShortCode;
            }

            return workType;
        }

        internal ErrorState UpdateActivation(SessionData data)
        {
            // With no selected product nothing is changed, and the method still reports success.
            if (data.SelectedProduct != null)
            {
                // Update on CompleteUpdate marks the update, not the product, as enabled with
                // short-code fulfillment and cleared part number and activation id. It then adds a
                // line built from FormatUpdatedProducts with the product name and version followed
                // by the update name and version, and returns before the product itself is
                // touched.
                if (data.Task == UtilityTask.Update && data.CurrentDialogId == DialogId.CompleteUpdate)
                {
                    data.SelectedUpdate.FulfillmentType = FulfillmentType.ShortCode;
                    data.SelectedUpdate.Status = LicenseState.Enabled;
                    data.SelectedUpdate.PartNumber = "";
                    data.SelectedUpdate.ActivationId = "";

                    if (data.FinishedProducts.Length == 0)
                    {
                        data.FinishedProducts = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            Resources.FormatUpdatedProducts + Environment.NewLine,
                            data.SelectedProduct.ProductName,
                            data.SelectedProduct.ProductVersion,
                            data.SelectedUpdate.ProductName,
                            data.SelectedUpdate.ProductVersion);
                    }
                    else
                    {
                        string tempProduct = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            Resources.FormatUpdatedProducts + Environment.NewLine,
                            data.SelectedProduct.ProductName,
                            data.SelectedProduct.ProductVersion,
                            data.SelectedUpdate.ProductName,
                            data.SelectedUpdate.ProductVersion);

                        // The Contains check keeps the same product-and-update line from being
                        // added twice when the pair is finished again.
                        if (!data.FinishedProducts.Contains(tempProduct))
                        {
                            data.FinishedProducts += tempProduct;
                        }
                    }
                    return ErrorState.Success;
                }

                // Every other task and dialog combination updates the selected product itself.
                data.SelectedProduct.FulfillmentType = FulfillmentType.ShortCode;
                data.SelectedProduct.Method = ActivationMode;
                // Activate and Repair enable the license and Return disables it; any other task,
                // which here means Update on a dialog other than CompleteUpdate, gets Undefined.
                if (data.Task == UtilityTask.Activate || data.Task == UtilityTask.Repair)
                {
                    data.SelectedProduct.Status = LicenseState.Enabled;
                }
                else if (data.Task == UtilityTask.Return)
                {
                    data.SelectedProduct.Status = LicenseState.Disabled;
                }
                else
                {
                    data.SelectedProduct.Status = LicenseState.Undefined;
                }
                data.SelectedProduct.PartNumber = "";
                data.SelectedProduct.ActivationId = "";

                // Update tasks add no summary line. Others add one line, built from name and
                // version when ExpirationType is "permanent" (case-insensitive, so "Permanent"
                // also matches), or else from name, version and ExpirationType as the third
                // argument. An identical line is not added twice.
                if (data.Task != UtilityTask.Update)
                {
                    if (data.FinishedProducts.Length == 0)
                    {
                        if (data.SelectedProduct.ExpirationType.Equals("permanent", StringComparison.OrdinalIgnoreCase))
                        {
                            data.FinishedProducts = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Resources.FormatProductNameVersion + Environment.NewLine, data.SelectedProduct.ProductName, data.SelectedProduct.ProductVersion);
                        }
                        else
                        {
                            data.FinishedProducts = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Resources.FormatProductNameVersionDays + Environment.NewLine, data.SelectedProduct.ProductName, data.SelectedProduct.ProductVersion,
                                data.SelectedProduct.ExpirationType);
                        }
                    }
                    else
                    {
                        string tempProduct = "";
                        if (data.SelectedProduct.ExpirationType.Equals("permanent", StringComparison.OrdinalIgnoreCase))
                        {
                            tempProduct = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Resources.FormatProductNameVersion + Environment.NewLine, data.SelectedProduct.ProductName, data.SelectedProduct.ProductVersion);
                        }
                        else
                        {
                            tempProduct = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Resources.FormatProductNameVersionDays + Environment.NewLine, data.SelectedProduct.ProductName, data.SelectedProduct.ProductVersion,
                                data.SelectedProduct.ExpirationType);
                        }
                        if (!data.FinishedProducts.Contains(tempProduct))
                        {
                            data.FinishedProducts += tempProduct;
                        }
                    }

                }
            }
            return ErrorState.Success;
        }

        internal void RaiseFinishedEvent(ButtonTag tag, bool value)
        {
            // The event is raised only when a handler is attached and the first handler in the
            // invocation list has a non-null Target; a static method has no Target, so if one is
            // first, no handler is called.
            if (ProcessFinished != null)
            {
                Delegate[] handlers = ProcessFinished.GetInvocationList();
                if (handlers != null && handlers[0] .Target != null)
                {
                    ProcessFinished(this, new PanelEventArgs(tag, value));
                }
            }
        }

        /// <summary>
        /// Create the short code request record and add it to the importation file.
        /// </summary>
        /// <returns>The error state.</returns>
        internal ErrorState ValidateActivationInput()
        {
            // On failure the status message is shown, the session state is cleared and the error
            // is returned, without touching the phone-activation memory.
            ErrorState result = session.CompleteShortCodeTransaction(TxtContent);
            if (result != ErrorState.Success)
            {
                UtilityMessage.Show(this, session.StatusMessage, MessageBoxIcon.Error);
                session.ClearSessionState();
                return result;
            }

            // Activate, and Update on any dialog but Complete, add a phone-activation entry. It is
            // built from the selected product (Activate) or the selected update (Update) and
            // stamped with local time, the current Windows account name and the user's mail
            // address, and then the list is saved.
            if (session.Task == UtilityTask.Activate || (session.Task == UtilityTask.Update && session.CurrentDialogId != DialogId.Complete))
            {
                PhoneActivationInfo myPhoneActivationInfo = new PhoneActivationInfo();
                LicenseData selectedProduct = session.Task == UtilityTask.Activate ? session.SelectedProduct : session.SelectedUpdate;
                myPhoneActivationInfo.ProductName = selectedProduct.ProductName;
                myPhoneActivationInfo.ProductVersion = selectedProduct.ProductVersion;
                myPhoneActivationInfo.FulfillmentId = selectedProduct.FulfillmentId;
                myPhoneActivationInfo.ActivationId = selectedProduct.ActivationId;
                myPhoneActivationInfo.ActivationDate = DateTime.Now;
                myPhoneActivationInfo.UserName = WindowsIdentity.GetCurrent().Name;
                myPhoneActivationInfo.EmailAddress = session.MailAddressUser;
                PhoneActivationMemory.Add(myPhoneActivationInfo);
                PhoneActivationMemory.SaveList();
                return result;
            }

            // Return, and Update on the Complete dialog, delete the entry keyed by the selected
            // product's fulfillment id and save; Repair makes no change to the memory.
            if (session.Task == UtilityTask.Return || (session.Task == UtilityTask.Update && session.CurrentDialogId == DialogId.Complete))
            {
                PhoneActivationMemory.DeleteInfo(session.SelectedProduct.FulfillmentId);
                PhoneActivationMemory.SaveList();
            }


            return result;
        }

        /// <summary>
        /// Executed when window's handle is created.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The flag is set after the base handling, and PanelCreated reports it.
            base.OnHandleCreated(e);
            panelCreated = true;
        }
    }
}
