/*
 * Sends authenticated JSON requests to the Calsafen REST API and turns reply text into model
 * objects. CalsafenRequest reads its URL, instance name and credentials from the settings
 * singleton and builds a fresh HttpClient for each call. It issues a GET, PUT or POST and folds
 * the status, body, Date header and rate-limit header into a CalsafenResponseResult. Failures
 * inside the request block come back as a PreconditionFailed result rather than as exceptions.
 * DeserializeJSON then maps body text onto a contract type, returning an empty instance when
 * parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Net.Http;
using System.IO;
using System.Threading;
using System.Net;

namespace OutlookAddInCalsafen.Classes
{
	class CalsafenHttpClient
	{
		/// <summary>
		/// 
		// DOCS: https://api.calsafen2.cz/api/v2/
		/// </summary>
		/// <param name="entity">/activities/tasks</param>
		/// <param name="method">GET,POST,UPDATE</param>
		/// <param name="parametry">pro methodu GET externí parametry</param>
		/// <param name="content">pro methody POST a PUT odesílaný obsah </param>
		public static async Task<CalsafenResponseResult> CalsafenRequest(string entity, string method = "GET", string parametry = null, string content = null)
		{


			Log.GetLog().Info(string.Format("Start - metoda: {0}, entita: {1}, parametry: {2}", method, entity, parametry));
			Log.GetLog().Debug(content);


			// Load Settings class singleton
			OutlookAddInCalsafenConfig settings = OutlookAddInCalsafenConfig.ConfigInstance;

			// ServicePointManager settings are process-wide, so enabling Expect100Continue and
			// forcing TLS 1.2 here affects every other HTTP connection in the process.
			ServicePointManager.Expect100Continue = true;
			
			// https://stackoverflow.com/questions/23872138/how-to-set-request-securityprotocol-in-net-4-0#comment55438554_23873446
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


			// A new handler and cookie container per call means no cookies or connections carry
			// over between requests.
			using (var handler = new HttpClientHandler())
			{
				// cookies
				CookieContainer cookies = new CookieContainer();
				handler.CookieContainer = cookies;


				using (HttpClient client = new HttpClient(handler))
				{
					Uri baseUrl = new Uri(settings.CalsaFenApiUrl);

					// This check runs before the try block, so the exception escapes to the caller
					// through the returned task. A null entity fails on Equals the same way.
					if (entity.Equals(""))
						throw new Exception("NO_ENTITY");

					Uri baseAddress;
					// parametry is appended after entity + "/?" and resolved against the base URL.
					// For example, entity activities/tasks with parametry take=10 gives
					// activities/tasks/?take=10 after the base path. This holds when the base ends
					// in a slash; otherwise Uri resolution replaces the last segment of the base.
					if (parametry != null)
						baseAddress = new Uri(baseUrl, entity + "/?" + parametry);
					else
						baseAddress = new Uri(baseUrl, entity);
					Console.Out.WriteLine(baseAddress);


					client.BaseAddress = baseAddress;
					client.DefaultRequestHeaders.Accept.Clear();

					client.DefaultRequestHeaders.Add("X-Instance-Name", settings.CalsaFenInstance);
					client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));// ACCEPT header
					// The Basic value is the UTF-8 bytes of login:password encoded in Base64, sent
					// on this client's request.
					client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",         // BASIC auth header
						Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}", settings.CalsaFenLogin, settings.CalsaFenPwd))));


					//
					// https://stackoverflow.com/questions/16226638/how-to-properly-have-multithreaded-httpclient-requests/16227175#16227175
					// SetSynchronizationContext
					//
					// Have it set in a thread once early on,
					// You can't do async IO/Networking until this is set (if it's null).
					//
					if (SynchronizationContext.Current == null)
					{
						SynchronizationContext.SetSynchronizationContext(
							new System.Windows.Forms.WindowsFormsSynchronizationContext());
					}



					try
					{
						//
						// API call
						//
						HttpResponseMessage response = null;
						// Method names match exactly and case-sensitively. Any other value leaves
						// response null, and reading its Content then throws into the catch below,
						// giving PreconditionFailed.
						if (method.Equals("GET"))
						{
							Console.WriteLine("GET");
							response = await client.GetAsync(baseAddress).ConfigureAwait(false);
						}
						else if (method.Equals("PUT"))
						{
							// StringContent rejects null, so a PUT or POST with content null
							// throws here and ends in the catch.
							HttpContent hc = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
							response = await client.PutAsync(baseAddress, hc).ConfigureAwait(false);
						}
						else if (method.Equals("POST"))
						{
							HttpContent hc = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
							response = await client.PostAsync(baseAddress, hc).ConfigureAwait(false);
						}


						// output
						string output = await response.Content.ReadAsStringAsync();
						// The Date header is read next through .Value, so a reply without that
						// header throws and is reported through the catch.
						Log.GetLog().Debug(output);

						// date
						DateTime date = response.Headers.Date.Value.DateTime;

						// Remaining limit count
						long remainingCount = -1;
						// remainingCount stays -1 when the header is missing or its first value is
						// not a number.
						if (response.Headers.TryGetValues("x-ratelimit-remaining", out IEnumerable<string> remainingsCountEnum)) {
							try
							{
								remainingCount = Convert.ToInt64(remainingsCountEnum.First());
							} catch (Exception e)
							{
								Log.GetLog().Error(e);
								// ignore
							}
						}

						Log.GetLog().Info(string.Format("HTTP status: {0}; Response Date: {1}; Remaining Limit: {2}", response.StatusCode, date, remainingCount));
						// Non-success HTTP statuses return here like any other, because HttpClient
						// does not throw for them.
						return new CalsafenResponseResult(response.StatusCode, output, date, remainingCount);
					}
					catch (Exception e)
					{
						String msg = "Chyba při HTTP volání: " + e.Message + "(" + e.InnerException?.Message + ")";
						Log.GetLog().Warning(msg);
						// A failure yields status PreconditionFailed with the exception message as
						// body, DateTime.MinValue as date and -1 as count. The MinValue date tells
						// this apart from a real 412 reply.
						return new CalsafenResponseResult(HttpStatusCode.PreconditionFailed, e.Message, DateTime.MinValue, -1);
					}
				}
			}
		}



		/// <summary>
		/// deserializace JSON
		/// https://docs.microsoft.com/en-us/dotnet/framework/wcf/feature-details/how-to-serialize-and-deserialize-json-data
		/// </summary>
		public static T DeserializeJSON<T>(String json)
		{

			// https://support.microsoft.com/en-us/help/3109048/-deserializer-returns-the-error-exception-when-processing-json-data
			// Line breaks and tabs inside string values are escaped; between tokens they stay whitespace.
			json = Regex.Replace(json, @"""(?:[^""\\]|\\.)*""", m => m.Value.Replace("\n", @"\n").Replace("\r", @"\r").Replace("\t", @"\t"));

			// T needs a parameterless constructor. This fresh instance is returned if reading
			// fails, so a failed parse gives an object with default fields, not null. A null json
			// has already thrown in Regex.Replace above.
			T obj = Activator.CreateInstance<T>();
			// The cleaned text is passed to the reader as UTF-16 bytes produced by
			// Encoding.Unicode.
			MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
			try
			{
				obj = (T)new DataContractJsonSerializer(obj.GetType()).ReadObject(ms);
			} catch (Exception e)
			{
				Log.GetLog().Warning("Chyba při deserializaci JSON:");
				Log.GetLog().Error(e);
				// ignore
			} finally
			{
				// Runs whether ReadObject succeeded or threw.
				ms.Close();
			}

			return obj;
		}
	}
}
