/*
 * Supplies the Outlook ribbon for an add-in that links calendar appointments and tasks to records
 * in the Calsafen CRM, which it reaches through helper classes. Office first calls GetCustomUI to
 * get ribbon XML from an embedded resource chosen by the configured language, then calls
 * Ribbon_Load, and after that calls the click, image and enabled callbacks by the names that XML
 * gives them. The item handlers take the first selected Outlook item, sort it by CRM type with
 * SyncAktivitaHelper, store it in OutlookHelper.OutlookInstance.SelectedItem, and then show a form
 * obtained through GetInstance, or cancel the record in the CRM directly. The enabled callbacks
 * decide which buttons can be used by comparing the item's CalsafenOwnerId user property with the
 * configured owner id. The manual sync runs under a flag, so a click that arrives while a run is
 * in progress is ignored.
 */
using Microsoft.Office.Tools.Ribbon;
using System.Drawing;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Properties;

namespace OutlookAddInCalsafen
{
    /// <summary>
    /// Office calls IRibbonExtensibility and every callback through COM, so the class has to be
    /// visible to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Ribbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        /// <summary>
        /// Set once in Ribbon_Load to the ribbon object that Office hands over after it has loaded
        /// the custom UI.
        /// </summary>
        private Microsoft.Office.Core.IRibbonUI ribbon;

        /// <summary>
        /// Is true for the whole of a manual sync, from the first helper call until the finally
        /// block. While it is set, further clicks on the sync button return at once and only log a
        /// warning.
        /// </summary>
        private Boolean _syncWorking = false;

        // https://docs.microsoft.com/en-us/office/vsto/capture-and-replay-an-addins-ribbon-xml
        // https://docs.microsoft.com/en-us/visualstudio/vsto/programmatically-activating-ribbon-controls?view=vs-2017
        // https://docs.microsoft.com/en-us/visualstudio/extensibility/ribbon-how-to-reload-all-ui-dynamically-ribbon-x-ui?view=vs-2017

        public Ribbon()
        {
        }

        /// <summary>
        /// The ribbonID argument is not used. The Czech XML is returned only when Language equals
        /// "cs-CZ" exactly, by case-sensitive string equality, so a value such as "cs-cz" or "cs"
        /// gets the English XML. The resource name itself is matched without regard to case in
        /// GetResourceText.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            if(OutlookAddInCalsafenConfig.ConfigInstance.Language.Equals("cs-CZ"))
            {
                return GetResourceText("OutlookAddInCalsafen.Ribbon.xml");
            } else
            {
                return GetResourceText("OutlookAddInCalsafen.Ribbon-en.xml");
            }           
        }

        /// <summary>
        /// Office passes the ribbon object here after it has loaded the XML that GetCustomUI
        /// returned.
        /// </summary>
        public void Ribbon_Load(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            this.ribbon = ribbonUI;
        }
      

        // RIBBON SYNC AND INIT CALBACKS

        public async void btnbtnCalsafenSeznamUdalosti_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // The manual sync runs three steps in a fixed order. It checks the CRM reference
            // objects, fetches the full activity list, and then syncs every item. A failure in the
            // first step is only logged. A failure in the second step stops the run before
            // SyncAll.
            if(_syncWorking)
            {
                Log.GetLog().Warning("Pracuji - končím ruční synchronizaci");
                return;
            }

            // The wait form is created outside the try block so that the finally block can always
            // reach it and close it. It is shown without a dialog, so Outlook stays responsive
            // during the awaits.
            WaitForm waitForm = new WaitForm();
            try
            {
                // The flag is set inside the try block so that the finally block clears it even
                // when a helper throws. Without that, the sync button would stay blocked until
                // Outlook restarts.
                _syncWorking = true;
                Log.GetLog().Info("Start ruční synchronizace");
                waitForm.Show();

                Log.GetLog().Info("Kontroluji z Calsafen číselníky");
                // A false result only writes a warning. The sync carries on and fetches the
                // activity list anyway.
                if (!(await SyncAktivitaHelper.getInstance().CheckCalsafenObjects()))
                {
                    Log.GetLog().Warning("Chyba při kontrole číselníků");
                }


                Log.GetLog().Info("Stahuji z Calsafen kompletní seznam aktivit");
                // Without the activity list, syncing can't go on. The user sees an error, the wait
                // form is closed, and the handler returns. The finally block still runs after the
                // return, so it clears the flag and logs the end of the run.
                if (!(await SyncAktivitaHelper.GetCalsafenAktivitaCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadActivities, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A form must be closed on the thread that created it, so when the code runs
                    // on another thread the close is marshalled through Invoke.
                    if (waitForm.InvokeRequired)
                    {
                        waitForm.Invoke(new MethodInvoker(delegate { waitForm.Close(); }));
                    }
                    else
                    {
                        waitForm.Close();
                    }
                    return;
                }

                Log.GetLog().Info("Startuji synchronizaci položek");
                // ConfigureAwait(false) lets the rest of the method, including the finally block,
                // continue on a thread-pool thread rather than the UI thread. That is why the
                // finally block checks InvokeRequired before it closes the wait form.
                await OutlookHelper.OutlookInstance.SyncAll().ConfigureAwait(false);
                    
            } finally
            {
                // The flag is cleared in every case: success, early return or exception. This lets
                // the next manual sync start.
                _syncWorking = false;
                Log.GetLog().Info("Konec ruční synchronizace");
                if (waitForm.InvokeRequired)
                {
                    waitForm.Invoke(new MethodInvoker(delegate { waitForm.Close(); }));
                }
                else
                {
                    waitForm.Close();
                }
            }
        }

        public void btnCalsafenGuide_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // The folder comes from the assembly's CodeBase URI, turned into a local path. This
            // gives the folder the add-in was installed to, not a shadow-copy location. The guide
            // PDF is expected to sit next to the assembly there.
            string exeFolder = System.IO.Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Process.Start with a document path opens the PDF in whatever program the shell has
            // registered for that file type.
            Process.Start(exeFolder + System.IO.Path.DirectorySeparatorChar + "Použití_Outlook_AddIn_pro_synchronizaci_s_Aktivitami_CalsaFen_CRM.pdf");
        }


        public async void btnCalsafenContacts_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // When contact import is turned off in the configuration, the button does nothing at
            // all. In either outcome the result only goes to the log, and the user gets no
            // message.
            if (OutlookAddInCalsafenConfig.ConfigInstance.ImportContacts)
            {
                if (await OutlookHelper.OutlookInstance.ReadCalsafenContacts())
                {
                    Log.GetLog().Info("Čtení kontaktních osob bylo dokončeno");
                } else
                {
                    Log.GetLog().Warning("Čtení kontaktních osob skončilo chybou");
                }
            }
        }

        public async void btnCalsafenUdalost_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // A WinForms synchronization context is installed when none exists. The awaits below
            // then resume on the UI thread, which the forms shown at the end of the handler need.
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }

            // The business-case list is fetched only while it is empty, so later clicks reuse the
            // cached list. If the fetch fails, the user sees an error and no form opens.
            if (CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Count <= 0)
            {
                if (!(await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadListOfBusinessCases, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The client list is loaded lazily in the same way. The check order means a failed
            // business-case fetch stops the handler before the client list is tried.
            if (CalsafenFirmaHelper.CalsafenFirmaSeznam.Count <= 0)
            {
                if (!(await CalsafenFirmaHelper.GetCalsafenFirmaCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadListOfClients, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // ActiveExplorer returns null when no Outlook explorer window is open, for example
            // when only an inspector is showing. In that case the click is ignored.
            Outlook.Explorer explorer = OutlookHelper.Application.ActiveExplorer();
            if (explorer == null)
            {
                return;
            }

            Outlook.Selection currentSelection = explorer.Selection;
            Outlook.AppointmentItem appItem = null;

            if (currentSelection != null && currentSelection.Count > 0)
            {
                // Outlook selections are 1-based, so this is the first selected item. An empty
                // selection or any other item type leaves appItem null and the handler returns
                // without opening anything.
                appItem = currentSelection[1] as Outlook.AppointmentItem;
            }

            if (appItem == null)
            {
                return;
            }

            if (appItem != null)
            {

                // Events, meetings and phone calls each get their own form. Any other result of
                // GetAppointmentType falls through to the generic activity form, so every
                // appointment opens some form.
                switch(SyncAktivitaHelper.GetAppointmentType(appItem))
                {
                    case CalsafenAktivitaTypes.EVENT: 
                        {
                            CalsafenEventForm form = CalsafenEventForm.GetInstance();
                            // In every branch the shared SelectedItem is assigned before Show, so
                            // it already holds this appointment when the form appears.
                            OutlookHelper.OutlookInstance.SelectedItem = appItem;
                            form.Show();
                            break;
                        }
                    case CalsafenAktivitaTypes.MEETING:
                        {
                            CalsafenMeetingForm form = CalsafenMeetingForm.GetInstance();
                            OutlookHelper.OutlookInstance.SelectedItem = appItem;
                            form.Show();
                            break;
                        }
                    case CalsafenAktivitaTypes.PHONECALL:
                        {
                            CalsafenPhonecallForm form = CalsafenPhonecallForm.GetInstance();
                            OutlookHelper.OutlookInstance.SelectedItem = appItem;
                            form.Show();
                            break;
                        }
                    default:
                        {
                            CalsafenActivityForm form = CalsafenActivityForm.GetInstance();
                            OutlookHelper.OutlookInstance.SelectedItem = appItem;
                            form.Show();
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Does the same as the appointment handler, but for tasks. It sets the synchronization
        /// context, loads the two cached lists if needed, and takes the first selected item. Only a
        /// TaskItem opens CalsafenTaskForm, and there is no type dispatch.
        /// </summary>
        public async void btnCalsafenUkol_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }


            // If the business-case list fails to load, the handler shows an error and stops. The
            // task form is never shown without that list.
            if (CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Count <= 0)
            {
                if (!(await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadListOfBusinessCases, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (CalsafenFirmaHelper.CalsafenFirmaSeznam.Count <= 0)
            {
                if (!(await CalsafenFirmaHelper.GetCalsafenFirmaCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadListOfClients, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Outlook.Explorer explorer = OutlookHelper.Application.ActiveExplorer();
            if (explorer == null)
            {
                return;
            }

            Outlook.TaskItem taskItem = null;

            Outlook.Selection currentSelection = explorer.Selection;
            if (currentSelection != null && currentSelection.Count > 0)
            {
                taskItem = currentSelection[1] as Outlook.TaskItem;
            }

            // An empty selection, or a first item that is not a task, such as a mail or an
            // appointment, leaves taskItem null. The click then ends silently.
            if (taskItem == null)
            {
                return;
            }


            {
                CalsafenTaskForm form = CalsafenTaskForm.GetInstance();
                // As in the appointment handler, SelectedItem is assigned before the form is
                // shown.
                OutlookHelper.OutlookInstance.SelectedItem = taskItem;
                form.Show();
            }
        }

        public  void btnCalsafenUdalostFinish_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // Unlike the create handlers, this handler reads the selection from the control's
            // Context and not from the active explorer. It looks only at element 1 of that
            // selection.
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            // If the first item is not an appointment, for example a task in a mixed selection,
            // the handler does nothing and shows no message.
            if (currentSelection[1] is Outlook.AppointmentItem)
            {
                Outlook.AppointmentItem appItem = currentSelection[1] as Outlook.AppointmentItem;
                

                // Only items already linked to a CRM record, meaning ones that carry the CalsafenId
                // user property, can be finished. All three known types share the same finish
                // form.
                if (appItem.UserProperties.Find("CalsafenId") != null)
                {

                    switch (SyncAktivitaHelper.GetAppointmentType(appItem))
                    {
                        case CalsafenAktivitaTypes.EVENT:
                            {
                                CalsafenFinishActForm form = CalsafenFinishActForm.GetInstance();
                                OutlookHelper.OutlookInstance.SelectedItem = appItem;
                                form.Show();
                                break;
                            }
                        case CalsafenAktivitaTypes.MEETING:
                            {
                                CalsafenFinishActForm form = CalsafenFinishActForm.GetInstance();
                                OutlookHelper.OutlookInstance.SelectedItem = appItem;
                                form.Show();
                                break;
                            }
                        case CalsafenAktivitaTypes.PHONECALL:
                            {
                                CalsafenFinishActForm form = CalsafenFinishActForm.GetInstance();
                                OutlookHelper.OutlookInstance.SelectedItem = appItem;
                                form.Show();
                                break;
                            }
                        default:
                            {
                                // A linked appointment whose type is not recognised gets the same
                                // "no Calsafen fields" message as an appointment that is not
                                // linked at all.
                                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgEventHasNoCalsafenFields, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                    }




                } else
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgEventHasNoCalsafenFields, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Cancels the linked CRM activity through the helper that matches the appointment type.
        /// Only after the CRM confirms the cancel are the Calsafen fields removed from the Outlook
        /// item, so the link stays if the call fails.
        /// </summary>
        public async void btnCalsafenUdalostRemove_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.AppointmentItem)
            {
                Outlook.AppointmentItem appItem = currentSelection[1] as Outlook.AppointmentItem;
                // The CalsafenId value becomes the id of the cancel request. Its type must match the
                // id field of each insert class, because it is assigned from a dynamic COM value.
                Outlook.UserProperty up = appItem.UserProperties.Find("CalsafenId");
                if (up != null)
                {
                    switch (SyncAktivitaHelper.GetAppointmentType(appItem))
                    {
                        case CalsafenAktivitaTypes.EVENT:
                            {
                                CalsafenAktivitaUdalostInsert aud = new CalsafenAktivitaUdalostInsert
                                {
                                    id = up.Value
                                };

                                // The request carries only the id. The helper's response status
                                // decides whether the local item is changed.
                                CalsafenResponseResult rrr = await CalsafenAktivitaUdalostHelper.CancelInCalsafen(aud);
                                // Only exactly 200 OK counts as success. A response such as 204
                                // NoContent falls into the else branch and shows the remove error,
                                // and the appointment keeps its fields.
                                if (rrr.HttpStatus == HttpStatusCode.OK)
                                {
                                    OutlookHelper.ClearAppointmentCalsafenFields(appItem, true);
                                }
                                else
                                {
                                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRemoveEventError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                break;
                            }
                        case CalsafenAktivitaTypes.MEETING:
                            {
                                CalsafenAktivitaMeetingInsert aud = new CalsafenAktivitaMeetingInsert
                                {
                                    id = up.Value
                                };

                                CalsafenResponseResult rrr = await CalsafenAktivitaMeetingHelper.CancelInCalsafen(aud);
                                if (rrr.HttpStatus == HttpStatusCode.OK)
                                {
                                    OutlookHelper.ClearAppointmentCalsafenFields(appItem, true);
                                }
                                else
                                {
                                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRemoveEventError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                break;
                            }
                        case CalsafenAktivitaTypes.PHONECALL:
                            {
                                CalsafenAktivitaTelefonatInsert aud = new CalsafenAktivitaTelefonatInsert
                                {
                                    id = up.Value
                                };

                                CalsafenResponseResult rrr = await CalsafenAktivitaTelefonatHelper.CancelInCalsafen(aud);
                                if (rrr.HttpStatus == HttpStatusCode.OK)
                                {
                                    OutlookHelper.ClearAppointmentCalsafenFields(appItem, true);
                                }
                                else
                                {
                                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRemoveEventError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                break;
                            }
                        // An unrecognised type with a CalsafenId is left alone. Nothing is sent to
                        // the CRM and no message is shown.
                        default:
                            {
                                break;
                            }
                    }
                }
                else
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgEventHasNoCalsafenFields, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the shared finish form for a linked task that the current user may edit. A first
        /// item that is not a task ends the handler silently.
        /// </summary>
        public  void btnCalsafenUkolFinish_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            Outlook.TaskItem taskItem = currentSelection[1] as Outlook.TaskItem;

            if (taskItem == null)
            {
                return;
            }

            // A task with no CalsafenOwnerId counts as owned by the current user. A task that has an
            // owner may only be finished or cancelled when that owner equals the configured
            // CalsaFenOwnerId.
            Boolean allowedOwner = false;

            // The owner is compared with the configured CalsaFenOwnerId using the runtime values
            // of the user property.
            Outlook.UserProperty UPowner = taskItem.UserProperties.Find("CalsafenOwnerId");
            if (UPowner != null)
            {
                allowedOwner = (UPowner.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
            } else
            {
                allowedOwner = true;
            }

            // The item needs both a CalsafenId and an allowed owner. If either is missing, the
            // user sees the same "no Calsafen fields" message, so a task owned by someone else is
            // reported as unlinked.
            if ((taskItem.UserProperties.Find("CalsafenId") != null) && allowedOwner)
            {
                CalsafenFinishActForm form = CalsafenFinishActForm.GetInstance();
                OutlookHelper.OutlookInstance.SelectedItem = taskItem;
                form.Show();
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgTaskHasNoCalsafenFields, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Uses the same owner rule as the finish handler, then cancels the task in the CRM. Only
        /// an HTTP 200 OK clears the task's Calsafen fields.
        /// </summary>
        public async void btnCalsafenUkolRemove_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            Outlook.TaskItem taskItem = currentSelection[1] as Outlook.TaskItem;

            if (taskItem == null)
            {
                return;
            }

            Boolean allowedOwner = false;

            // A task without CalsafenOwnerId counts as allowed here, as it does in the finish
            // handler.
            Outlook.UserProperty UPowner = taskItem.UserProperties.Find("CalsafenOwnerId");
            if (UPowner != null)
            {
                allowedOwner = (UPowner.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
            }
            else
            {
                allowedOwner = true;
            }

            Outlook.UserProperty up = taskItem.UserProperties.Find("CalsafenId");

            // The cancel request is sent only when the task has a CalsafenId and the owner check
            // passes. Otherwise the user is told the task has no Calsafen fields.
            if ((up != null) && allowedOwner)
            {
                CalsafenAktivitaUkolInsert aud = new CalsafenAktivitaUkolInsert
                {
                    id = up.Value
                };
                CalsafenResponseResult rrr = await CalsafenAktivitaUkolHelper.CancelInCalsafen(aud);
                if (rrr.HttpStatus == HttpStatusCode.OK)
                {
                    // The fields are cleared only after the CRM confirms the cancel, so a failed
                    // call leaves the task still linked.
                    OutlookHelper.ClearTaskCalsafenFields(taskItem, true);
                }
                else
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRemoveTaskError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgTaskHasNoCalsafenFields, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ShowDialog blocks until the settings form is closed. After that, the using block
        /// disposes the instance that GetInstance returned.
        /// </summary>
        public void btnCalsafenNastaveni_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            using (CalsafenConfigForm calsafenConfigForm = CalsafenConfigForm.GetInstance())
            {
                calsafenConfigForm.ShowDialog();
            }
        }


        

        /// <summary>
        /// Shows the restore form modally and disposes it when it closes, in the same way as the
        /// settings button.
        /// </summary>
        public void btnCalsafenReactivate_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            using (RestoreActivitiesForm restoreActivitiesForm = RestoreActivitiesForm.GetInstance())
            {
                restoreActivitiesForm.ShowDialog();
            }
        }


        // RIBBON IMAGES AND VIZUALISATIONS

        public Bitmap btnCalsafenSync_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            // Several buttons share bitmaps. Sync, reactivate and task-create reuse the event
            // image, and the task finish and remove buttons reuse the event finish and remove
            // images.
            return Properties.Resources.btnCalsafenUdalost;
        }
        public Bitmap btnCalsafenUdalost_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalost;
        }
        public Bitmap btnCalsafenGuide_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenGuide;
        }
        public Bitmap btnCalsafenReactivate_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalost;
        }
        public Bitmap btnCalsafenContacts_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            // The contacts button uses the same bitmap as the guide button.
            return Properties.Resources.btnCalsafenGuide;
        }

        public Bitmap btnCalsafenUdalostFinish_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalostFinish;
        }

        public Bitmap btnCalsafenUdalostRemove_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalostRemove;
        }

        public Bitmap btnCalsafenNastaveni_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenNastaveni;
        }

        // TASK AND APPOINTMENT RIBBON BUTTONS

        public Bitmap btnCalsafenUkol_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalost;
        }

        public Bitmap btnCalsafenUkolFinish_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalostFinish;
        }

        public Bitmap btnCalsafenUkolRemove_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return Properties.Resources.btnCalsafenUdalostRemove;
        }

        /// <summary>
        /// The create button is enabled only when the first selected item is an appointment that
        /// does not recur. Recurring appointments are excluded from all three appointment buttons.
        /// </summary>
        public Boolean btnCalsafenUdalost_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.AppointmentItem)
            {
                if ((currentSelection[1] as Outlook.AppointmentItem).IsRecurring)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The finish button needs an appointment that does not recur and whose CalsafenOwnerId
        /// matches the configured owner. Any other item returns false.
        /// </summary>
        public Boolean btnCalsafenUdalostFinish_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.AppointmentItem)
            {
                Outlook.AppointmentItem appItem = currentSelection[1] as Outlook.AppointmentItem;
                if (appItem.IsRecurring)
                {
                    return false;
                }
                // An appointment with no CalsafenOwnerId disables this button, while the click
                // handler only requires CalsafenId. So an enabled button means both that the item is
                // linked and that the current user owns it.
                Outlook.UserProperty ownerProperty = appItem.UserProperties.Find("CalsafenOwnerId");
                if (ownerProperty != null)
                {
                    // For example, if the property holds the configured owner id, the button is
                    // enabled. If it holds any other id, the button stays greyed out.
                    return (ownerProperty.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
                }

            }
            return false;
        }

        /// <summary>
        /// Uses the same test as the finish button: the appointment must not recur, and its
        /// CalsafenOwnerId must be present and match the configured owner.
        /// </summary>
        public Boolean btnCalsafenUdalostRemove_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.AppointmentItem)
            {
                Outlook.AppointmentItem appItem = currentSelection[1] as Outlook.AppointmentItem;
                if (appItem.IsRecurring)
                {
                    return false;
                }
                Outlook.UserProperty ownerProperty = appItem.UserProperties.Find("CalsafenOwnerId");
                if (ownerProperty != null)
                {
                    return (ownerProperty.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
                }
            }
            return false;
        }

        /// <summary>
        /// Always enabled. The click handler itself ignores anything that is not a task and loads
        /// the lists it needs.
        /// </summary>
        public Boolean btnCalsafenUkol_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            return true;
        }

        /// <summary>
        /// A task with no CalsafenOwnerId disables this button, although the click handler would
        /// allow that case.
        /// </summary>
        public Boolean btnCalsafenUkolFinish_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.TaskItem)
            {
                // Unlike the appointment buttons, this one has no recurrence check. Only the owner
                // property decides.
                Outlook.UserProperty ownerProperty = (currentSelection[1] as Outlook.TaskItem).UserProperties.Find("CalsafenOwnerId");
                if (ownerProperty != null)
                {
                    return (ownerProperty.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
                }
            }
            return false;
        }


        /// <summary>
        /// Uses the same owner test as the task finish button. A linked task without
        /// CalsafenOwnerId stays disabled here, even though the remove handler would accept it.
        /// </summary>
        public Boolean btnCalsafenUkolRemove_GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            Outlook.Selection currentSelection = control.Context as Outlook.Selection;

            if (currentSelection[1] is Outlook.TaskItem)
            {
                Outlook.UserProperty ownerProperty = (currentSelection[1] as Outlook.TaskItem).UserProperties.Find("CalsafenOwnerId");
                if (ownerProperty != null)
                {
                    return (ownerProperty.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId);
                }
            }
            return false;
        }


        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            // Reached only when no resource name matches. GetCustomUI then returns null to Office.
            return null;
        }
    }
}
