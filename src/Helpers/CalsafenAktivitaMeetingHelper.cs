/*
 * Converts meeting objects to JSON and exchanges them with the Calsafen "meeting" endpoint through
 * CalsafenHttpClient.CalsafenRequest. It creates a meeting with PUT to "meeting", changes fields
 * or status with POST to "meeting/{id}", and reads one meeting or a filtered list with GET. The
 * write methods catch any exception, log it and return a substitute CalsafenResponseResult
 * carrying HttpStatusCode.PaymentRequired, so their callers read the status instead of catching.
 * The two list readers turn meetings for config.CalsaFenOwnerId, in a window around
 * config.LastSyncTime, into SyncAktivita entries. The first returns a new list, while the second
 * merges changes into the shared SyncAktivitaHelper.CalsafenAktivitaSeznam.
 */
using Newtonsoft.Json;
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace OutlookAddInCalsafen.Helpers {
    class CalsafenAktivitaMeetingHelper {
		/// <summary>
		/// Creates a meeting in Calsafen. The argument is modified in place before it is
		/// serialized, so the caller sees the nulled ids afterwards.
		/// </summary>
		public static async Task<CalsafenResponseResult> AddToCalsafen(CalsafenAktivitaMeetingInsert schuzka) {
			Log.GetLog().Info("Start");
			CalsafenResponseResult ret = null;
			try {
				// Any id of zero or below, for example 0 or -1, is turned into null, so no
				// placeholder id is sent as a real link.
				if (schuzka.businessCase <= 0)
					schuzka.businessCase = null;
				if (schuzka.company <= 0)
					schuzka.company = null;
				string data = JsonConvert.SerializeObject(schuzka);
				ret = await CalsafenHttpClient.CalsafenRequest("meeting", "PUT", null, data);
			} catch (Exception ex) {
				Log.GetLog().Error(ex);
				// The substitute result has no response body, the current time and -1 as its last
				// argument, so a failed call never returns null.
				ret = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
			}
			return ret;
		}
		/// <summary>
		/// Sends the whole update object as given, with no comparison, to the meeting named by its
		/// own id.
		/// </summary>
		public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaMeetingUpdate schuzka) {
			Log.GetLog().Info("Start");
			CalsafenResponseResult ret = null;
			try {
				string data = JsonConvert.SerializeObject(schuzka);
				ret = await CalsafenHttpClient.CalsafenRequest(string.Format("meeting/{0}", schuzka.id), "POST", null, data);
			} catch (Exception ex) {
				Log.GetLog().Error(ex);
				ret = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
			}
			return ret;
		}
		/// <summary>
		/// Builds a fresh update holding only the fields that SafeEquals reports as changed between
		/// the new and old versions, then posts it. Fields left uncopied keep the defaults of a new
		/// CalsafenAktivitaMeetingUpdate.
		/// </summary>
		public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaMeetingUpdate novyschuzka, CalsafenAktivitaMeetingUpdate staryschuzka) {
			Log.GetLog().Info("Start");
			CalsafenResponseResult ret = null;
			try {
				CalsafenAktivitaMeetingUpdate upschuzka = new CalsafenAktivitaMeetingUpdate();
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.title, staryschuzka.title))
					upschuzka.title = novyschuzka.title;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.description, staryschuzka.description))
					upschuzka.description = novyschuzka.description;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.meetingPlace, staryschuzka.meetingPlace))
					upschuzka.meetingPlace = novyschuzka.meetingPlace;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.solution, staryschuzka.solution))
					upschuzka.solution = novyschuzka.solution;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.priority, staryschuzka.priority))
					upschuzka.priority = novyschuzka.priority;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.scheduledFrom, staryschuzka.scheduledFrom))
					upschuzka.scheduledFrom = novyschuzka.scheduledFrom;
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.scheduledTill, staryschuzka.scheduledTill))
					upschuzka.scheduledTill = novyschuzka.scheduledTill;
				// A changed business case is sent as its new value, or as null when the new value
				// is 0. An unchanged one is always sent as 0. For example, old 5 and new 0 sends
				// null, old 5 and new 7 sends 7, and old 5 and new 5 sends 0.
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.businessCase, staryschuzka.businessCase))
					upschuzka.businessCase = novyschuzka.businessCase == 0 ? null : novyschuzka.businessCase;
				else
					upschuzka.businessCase = 0;
				// Company follows the same rule as businessCase: if it differs, the value comes
				// from novyschuzka with 0 sent as null, and if it is unchanged, 0 is sent.
				if (!SyncAktivitaHelper.SafeEquals(novyschuzka.company, staryschuzka.company))
					upschuzka.company = novyschuzka.company == 0 ? null : novyschuzka.company;
				else
					upschuzka.company = 0;
				// The id is taken from the old version, so the POST goes to the meeting as it was
				// stored even if the new object carries another id.
				upschuzka.id = staryschuzka.id;
				string data = JsonConvert.SerializeObject(upschuzka);
				ret = await CalsafenHttpClient.CalsafenRequest(string.Format("meeting/{0}", upschuzka.id), "POST", null, data);
			} catch (Exception ex) {
				Log.GetLog().Error(ex);
				ret = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
			}
			return ret;
		}
		/// <summary>
		/// Only the id of the argument is used. The body sets the status to CANCELLED and nothing
		/// else.
		/// </summary>
		public static async Task<CalsafenResponseResult> CancelInCalsafen(CalsafenAktivitaMeetingInsert schuzka) {
			Log.GetLog().Info(string.Format("Start: schůzka {0}", schuzka.id));
			CalsafenResponseResult ret = null;
			try {
				string data = "{ \"status\" : \"CANCELLED\" }";
				ret = await CalsafenHttpClient.CalsafenRequest(string.Format("meeting/{0}", schuzka.id), "POST", null, data);
			} catch (Exception ex) {
				Log.GetLog().Error(ex);
				ret = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
			}
			return ret;
		}
		/// <summary>
		/// Reads a single meeting by id and returns the data part of the JSON envelope. It has no
		/// catch of its own, so an exception from the request or from deserialization reaches the
		/// caller.
		/// </summary>
		public static async Task<CalsafenAktivitaMeetingGetOne> LoadSchuzka(long id) {
			Log.GetLog().Info("Start");
			CalsafenResponseResult result = await CalsafenHttpClient.CalsafenRequest(string.Format("meeting/{0}", id), "GET", null, null);
			string data = result.Response;
			// A status other than OK is logged and null returned, which the forms take for a
			// meeting that could not be loaded.
			if (result.HttpStatus == System.Net.HttpStatusCode.OK) {
				CalsafenAktivitaMeetingGetOneJson jsondata = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaMeetingGetOneJson>(data);
				return jsondata.data;
			} else {
				Log.GetLog().Warning("Chyba při čtení shůzky z CalsaFen");
				return null;
			}
		}
		/// <summary>
		/// The status text is placed between the quotes as given, so "X" produces the body {
		/// "status" : "X" }. As with cancelling, only the id of the meeting is used.
		/// </summary>
		public static async Task<CalsafenResponseResult> ScheduleInCalsafen(CalsafenAktivitaMeetingInsert schuzka, string status) {
			Log.GetLog().Info("Start");
			CalsafenResponseResult ret = null;
			try {
				string data = "{ \"status\" : \"" + status + "\" }";
				ret = await CalsafenHttpClient.CalsafenRequest(string.Format("meeting/{0}", schuzka.id), "POST", null, data);
			} catch (Exception ex) {
				Log.GetLog().Error(ex);
				ret = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
			}
			return ret;
		}
		/// <summary>
		/// Returns the name of the first participant marked as owner, or null when no participant
		/// is marked.
		/// </summary>
		public static String GetOwnerName(CalsafenAktivitaMeetingGetOne_Participant[] participants) {
			Log.GetLog().Info("Start");
			foreach (CalsafenAktivitaMeetingGetOne_Participant participant in participants) {
				if (participant.owner)
					return participant.name;
			}
			return null;
		}
		/// <summary>
		/// Returns null when the connection is not valid, the HTTP status is not OK or the JSON
		/// reports no success. A successful call with no matching meetings returns an empty list,
		/// so callers can tell a failure from an empty result.
		/// </summary>
		public static async Task<List<SyncAktivita>> GetCalsafenAktivitaMeetingCollection() {
			Log.GetLog().Info("Start");
			List<SyncAktivita> rslt = null;
			OutlookAddInCalsafenConfig config = OutlookAddInCalsafenConfig.ConfigInstance;
			if (!config.ValidCalsafenConnect)
				return null;
			// The window is set by LastSyncTime: with SyncDaysBefore 7 and SyncDaysAfter 30, it
			// takes meetings that end at or after 7 days before it and start at or before 30 days
			// after it, formatted as yyyy-MM-dd HH:mm.
			string query = string.Format("personFilter={0}&scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}",
						   config.CalsaFenOwnerId, config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore), config.LastSyncTime.AddDays(config.SyncDaysAfter));
			CalsafenResponseResult result = await CalsafenHttpClient.CalsafenRequest("meeting", "GET", query, null);
			if (result.HttpStatus != HttpStatusCode.OK)
				return null;
			string data = result.Response;
			CalsafenAktivitaMeetingGetJson jsondata = new CalsafenAktivitaMeetingGetJson();
			jsondata = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaMeetingGetJson>(data);
			if (jsondata.success) {
				rslt = new List<SyncAktivita>();
				foreach (CalsafenAktivitaMeetingGet item in jsondata.data) {
					SyncAktivita sitem = new SyncAktivita();
					sitem.calsafenAktivitaType = CalsafenAktivitaTypes.MEETING;
					sitem.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
					sitem.Calsafen = true;
					sitem.Outlook = false;
					sitem.calsafen_id = item.id;
					sitem.calsafen_title = item.title;
					sitem.calsafen_priority = item.priority;
					sitem.calsafen_personal = item.personal;
					// -1 marks that no owner has been found yet. The loop stops at the first
					// participant marked as owner.
					sitem.calsafen_owner = -1;
					foreach (CalsafenAktivitaMeetingGet_Participant participant in item.participants) {
						if (participant.owner) {
							// An owner participant with no person id gives 0, which still passes
							// the check below, so such a meeting is kept with owner 0.
							sitem.calsafen_owner = participant.person.GetValueOrDefault();
							break;
						}
					}
					// Meetings without any owner participant are dropped from the list.
					if (sitem.calsafen_owner >= 0) {
						if (item.company != null)
							sitem.calsafen_company = item.company.id;
						if (item.businessCase != null)
							sitem.calsafen_businessCase = item.businessCase.id;
						// When one end time is missing, the other is used for both, so a meeting
						// with only scheduledTill becomes a zero-length meeting at that time.
						sitem.calsafen_scheduledFrom = item.scheduledFrom ?? item.scheduledTill;
						sitem.calsafen_scheduledTill = item.scheduledTill ?? item.scheduledFrom;
						sitem.calsafen_description = item.description;
						sitem.calsafen_solution = item.solution;
						sitem.calsafen_status = item.status;
						sitem.calsafen_rowInfocreatedAt = item.rowInfocreatedAt;
						sitem.calsafen_rowInfoupdatedAt = item.rowInfoupdatedAt;
						sitem.calsafen_meetingPlace = item.meetingPlace;
						rslt.Add(sitem);
					}
				}
				return rslt;
			} else
				return null;
		}
		/// <summary>
		/// Uses the same window as GetCalsafenAktivitaMeetingCollection, but only asks for meetings
		/// modified since LastSyncTime. Instead of returning them, it merges them into the shared
		/// CalsafenAktivitaSeznam and reports success as true or false.
		/// </summary>
		public static async Task<bool> UpdateCalsafenAktivitaMeetingCollection() {
			Log.GetLog().Info("Start");
			OutlookAddInCalsafenConfig config = OutlookAddInCalsafenConfig.ConfigInstance;
			if (!config.ValidCalsafenConnect)
				return false;
			// The fourth parameter limits the result to rows whose lastModifiedAt is at or after
			// LastSyncTime, so unchanged meetings are not fetched again.
			string query = string.Format("personFilter={0}&scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}&rowInfo.lastModifiedAt[GE]={3:yyyy-MM-dd HH:mm}",
						   config.CalsaFenOwnerId, config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore), config.LastSyncTime.AddDays(config.SyncDaysAfter), config.LastSyncTime);
			CalsafenResponseResult result = await CalsafenHttpClient.CalsafenRequest("meeting", "GET", query, null);
			if (result.HttpStatus != HttpStatusCode.OK)
				return false;
			string data = result.Response;
			CalsafenAktivitaMeetingGetJson jsondata = new CalsafenAktivitaMeetingGetJson();
			jsondata = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaMeetingGetJson>(data);
			if (jsondata.success) {
				foreach (CalsafenAktivitaMeetingGet item in jsondata.data) {
					SyncAktivita sitem = new SyncAktivita();
					sitem.calsafenAktivitaType = CalsafenAktivitaTypes.MEETING;
					sitem.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
					sitem.Calsafen = true;
					sitem.Outlook = false;
					sitem.calsafen_id = item.id;
					sitem.calsafen_title = item.title;
					sitem.calsafen_priority = item.priority;
					sitem.calsafen_personal = item.personal;
					sitem.calsafen_owner = -1;
					foreach (CalsafenAktivitaMeetingGet_Participant participant in item.participants) {
						if (participant.owner) {
							sitem.calsafen_owner = participant.person.GetValueOrDefault();
							break;
						}
					}
					if (sitem.calsafen_owner >= 0) {
						// This loop stores 0 for a missing company or business case, while
						// GetCalsafenAktivitaMeetingCollection leaves those fields unset. Solution
						// is not copied here.
						sitem.calsafen_company = item.company == null ? 0 : item.company.id;
						sitem.calsafen_businessCase = item.businessCase == null ? 0 : item.businessCase.id;
						sitem.calsafen_scheduledFrom = item.scheduledFrom ?? item.scheduledTill;
						sitem.calsafen_scheduledTill = item.scheduledTill ?? item.scheduledFrom;
						sitem.calsafen_description = item.description;
						sitem.calsafen_status = item.status;
						sitem.calsafen_rowInfocreatedAt = item.rowInfocreatedAt;
						sitem.calsafen_rowInfoupdatedAt = item.rowInfoupdatedAt;
						sitem.calsafen_meetingPlace = item.meetingPlace;
						// The list keeps one entry per calsafen_id: any existing entry is removed
						// before the fresh copy is added, so a changed meeting replaces the old
						// one instead of being duplicated.
						SyncAktivita toremove = SyncAktivitaHelper.CalsafenAktivitaSeznam.Find(x => x.calsafen_id == sitem.calsafen_id);
						if (toremove != null) {
							SyncAktivitaHelper.CalsafenAktivitaSeznam.Remove(toremove);
							toremove = null;
						}
						SyncAktivitaHelper.CalsafenAktivitaSeznam.Add(sitem);
					}
				}
				// The list is cropped only after all fetched meetings have been merged. True is
				// returned on any successful response, even when no meeting had changed.
				SyncAktivitaHelper.cropCalsafenActivitaSeznam();
				return true;
			} else
				return false;
		}
	}
}
