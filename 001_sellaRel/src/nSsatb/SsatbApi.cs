/*
 * Connects one school to the admission-testing service in a fixed order. First the credentials are
 * loaded from stored vendor parameters (or set directly). Then a client-credentials token is
 * requested, and its bearer value authorizes the GET calls for completed applications and for a
 * single application. Every call, whether it succeeds or fails, becomes an ApiLogEntry carrying
 * the school, JobId and a retry flag. The int from creating that entry is what the fetch methods
 * return. Each method throws cBLException when an earlier step is missing, and response bodies are
 * stored raw in the log without being parsed here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces.nSsatb;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nSsatb
{
	[DataContract]
	public class SsatbApi : BaseObj, ISsatbApi
	{
		public static string ApiUrl
		{
			get { return "https://api.ssat.org/"; }
		}

		public static string AccessTokenApi
		{
			get { return "oauth/token"; }
		}

		public static string CompletedApplicationsApi
		{
			get { return "sao/StudentApplication/Folios/CompletedApplications"; }
		}

		public static string StudentApplicationApi
		{
			get { return "sao/StudentApplication"; }
		}

		/// <summary>
		/// These hold the school code, API key and secret, each read through internal_value. All
		/// three must be non-null and non-blank for IntegrationSettingsLoaded to pass.
		/// </summary>
		private VendorParameter _pSchoolCode;
		private VendorParameter _pApiKey;
		private VendorParameter _pSecretKey;

		/// <summary>
		/// Stamped on every log entry. RequestAccessToken overwrites it, so the fetches that follow
		/// a token request are logged under that request's job.
		/// </summary>
		public int JobId { get; set; }

		/// <summary>
		/// Null until settings are loaded or set. It is sent as the token scope and used as a path
		/// segment in both fetch URLs.
		/// </summary>
		public string SchoolCode
		{
			get
			{
				if (_pSchoolCode == null)
					return null;
				return _pSchoolCode.internal_value;
			}
		}

		/// <summary>
		/// Holds the last parsed token response. RequestAccessToken clears it first, so a token
		/// request that fails before a body is read leaves HaveAccessToken false.
		/// </summary>
		private SsatbAccessResponse _accessResponse;
		public SsatbAccessResponse AccessResponse
		{
			get { return _accessResponse; }
			set { _accessResponse = value; }
		}

		/// <summary>
		/// Returns false without changing any state when the integration is not installed and
		/// enabled. Otherwise it records the school and user, loads the parameters and throws on
		/// any missing or blank one, so a true result means IntegrationSettingsLoaded is also true.
		/// </summary>
		public bool LoadIntegrationSettings(int schoolId, int loggedInUserId)
		{
			bool installed = IsInstalledAndEnabled(schoolId);
			if (installed)
			{
				// Both are needed later: school_id goes into each log entry, and LogApiCall passes
				// last_modify_user_id.Value when creating it.
				this.school_id = schoolId;
				this.last_modify_user_id = loggedInUserId;
				int SSATB_INTEGRATION_ID = 104;
				//load settings from datastore
				List<VendorParameter> _myVendorParams = VendorParameter.VendorParametersGet(schoolId, loggedInUserId,
					SSATB_INTEGRATION_ID, cEnum.IntgIntegrationType.Admissions);
				// Find returns null when no parameter has the id, and the check below turns that
				// into an exception.
				_pSchoolCode = _myVendorParams.Find(p => p.param_id == 16);
				_pApiKey = _myVendorParams.Find(p => p.param_id == 134);
				_pSecretKey = _myVendorParams.Find(p => p.param_id == 135);
				if (this._pSchoolCode == null || this._pApiKey == null || this._pSecretKey == null)
				{
					throw new cBLException("Integration settings not found", ExceptionCode.ssatbIntegrationSettingsNotFound);
				}
				// This uses the same exception code as the missing case, so only the message tells
				// a blank value from an absent one.
				if (string.IsNullOrWhiteSpace(_pSchoolCode.internal_value) ||
				    string.IsNullOrWhiteSpace(_pApiKey.internal_value) ||
				    string.IsNullOrWhiteSpace(_pSecretKey.internal_value))
				{
					throw new cBLException("Integration settings not complete", ExceptionCode.ssatbIntegrationSettingsNotFound);
				}
			}
			return installed;
		}

		public bool IsInstalledAndEnabled(int schoolId)
		{
			return Vendor.isInstalledandEnabled(schoolId, 104, 128 /*SSATB - SSATB Foreign Student Folio Integration*/);
		}

		/// <summary>
		/// Sets the three values without touching school_id or last_modify_user_id. A caller taking
		/// this route must set last_modify_user_id before any API call, because LogApiCall reads
		/// its Value.
		/// </summary>
		public void SetVendorParms(string schoolCode, string apiKey, string apiSecret)
		{
			_pSchoolCode = new VendorParameter {internal_value = schoolCode};
			_pApiKey = new VendorParameter {internal_value = apiKey};
			_pSecretKey = new VendorParameter {internal_value = apiSecret};
		}

		public bool IntegrationSettingsLoaded()
		{
			bool settingsLoaded = false;
			if (_pSchoolCode != null && _pApiKey != null && _pSecretKey != null)
			{
				settingsLoaded = !(string.IsNullOrWhiteSpace(_pSchoolCode.internal_value) ||
				                   string.IsNullOrWhiteSpace(_pApiKey.internal_value) ||
				                   string.IsNullOrWhiteSpace(_pSecretKey.internal_value));
			}
			return settingsLoaded;
		}

		public bool HaveAccessToken()
		{
			return AccessResponse != null && !string.IsNullOrWhiteSpace(AccessResponse.access_token);
		}

		public void RequestAccessToken(int jobId, bool isRetry = false)
		{
			if (!IntegrationSettingsLoaded())
			{
				throw new cBLException("RequestAccessToken - integration settings not loaded", ExceptionCode.noStartupData);
			}
			AccessResponse = null;
			JobId = jobId;
			//call the API & cleanup
			DateTime? reqBegin = null;
			DateTime? reqEnd = null;
			string respData = null;
			string reqUrl = ApiUrl + AccessTokenApi;
			//message body is sent as a URLEncoded form
			String postData = string.Format("grant_type=client_credentials&client_id={0}&client_secret={1}&scope={2}",
				Uri.EscapeDataString(_pApiKey.internal_value.Trim()), Uri.EscapeDataString(_pSecretKey.internal_value.Trim()), Uri.EscapeDataString(_pSchoolCode.internal_value.Trim()));
			// Same body with the secret masked; only this version is written to the log.
			String logData = string.Format("grant_type=client_credentials&client_id={0}&client_secret={1}&scope={2}",
				_pApiKey.internal_value.Trim(), "********", _pSchoolCode.internal_value.Trim());
			// ContentLength is set from this byte array, so it must be the exact bytes written to
			// the request stream.
			byte[] data = Encoding.ASCII.GetBytes(postData);
			try
			{
				var req = (HttpWebRequest) WebFactory.GetWeb().Create(reqUrl);
				req.Method = "POST";
				req.ContentLength = data.Length;
				req.ContentType = "application/x-www-form-urlencoded";
				// Timing starts before the body is written, so the logged span covers the upload
				// and the wait for the response.
				reqBegin = DateTime.Now;
				using (var stream = req.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}
				var response = (HttpWebResponse) req.GetResponse();
				reqEnd = DateTime.Now;
				// GetResponse throws WebException for error statuses, which the catch handles. A
				// non-200 success status reaches the else branch below with no body read.
				if (response.StatusCode == HttpStatusCode.OK)
				{
					var theResponseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
					respData = theResponseData;
					AccessResponse = JsonConvert.DeserializeObject<SsatbAccessResponse>(theResponseData);
				}
				HttpStatusCode statusCode = response.StatusCode;
				string statusDesc = response.StatusDescription;
				response.Close();
				// Logging comes before the status checks, so an empty or unapproved token response
				// is still recorded before the exception is thrown.
				int saveResult = LogApiCall(AccessTokenApi, reqBegin.Value, reqEnd, reqUrl, logData, (int)statusCode,
					statusDesc, respData, isRetry);
				if (statusCode == HttpStatusCode.OK)
				{
					if (AccessResponse == null)
					{
						throw new cBLException("RequestAccessToken - no response data received", ExceptionCode.noResultsReturned);
					}
					// Any status other than "approved", including null when the field is absent,
					// throws. AccessResponse still keeps the parsed object in that case.
					if (AccessResponse.status != "approved")
					{
						throw new cBLException("RequestAccessToken - request not approved", ExceptionCode.noResultsReturned);
					}
				}
				else
				{
					throw new cBLException(string.Format("RequestAccessToken error: {0}-{1}", (int)statusCode, statusDesc), ExceptionCode.webExceptionOccurred);
				}
			}
			catch (WebException wex)
			{
				// Only WebException lands here; a cBLException thrown above is not caught, and its
				// call was already logged. The bare throw keeps the original stack trace.
				LogWebException(AccessTokenApi, reqBegin.Value, reqEnd, reqUrl, logData, wex, isRetry);
				throw;
			}
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public int GetCompletedFolios(ISchoolRequest schoolRequest, bool isRetry = false)
		{
			if (!IntegrationSettingsLoaded())
			{
				throw new cBLException("GetCompletedApplications - integration settings not loaded", ExceptionCode.noStartupData);
			}
			if (!HaveAccessToken())
			{
				throw new cBLException("GetCompletedApplications - access token required",	ExceptionCode.noStartupData);
			}
			DateTime? reqBegin = null;
			DateTime? reqEnd = null;
			string respData = null;
			string reqUrl = BuildCompletedApplicationsUrl(schoolRequest);
			try
			{
				var req = (HttpWebRequest) WebFactory.GetWeb().Create(reqUrl);
				req.Method = "GET";
				req.ContentType = "application/x-www-form-urlencoded";
				// XML is requested, so the logged response body is XML text.
				req.Accept = "application/xml";
				req.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + AccessResponse.access_token);

				// The start time, not the end time, becomes the next LastRequest. Records updated
				// while this call runs are then requested again rather than missed.
				reqBegin = DateTime.Now;
				var response = (HttpWebResponse) req.GetResponse();
				reqEnd = DateTime.Now;
				if (response.StatusCode == HttpStatusCode.OK)
				{
					respData = new StreamReader(response.GetResponseStream()).ReadToEnd();
				}
				HttpStatusCode statusCode = response.StatusCode;
				string statusDesc = response.StatusDescription;
				response.Close();
				int result = LogApiCall(CompletedApplicationsApi, reqBegin.Value, reqEnd, reqUrl, null, (int)statusCode,
					statusDesc, respData, isRetry);
				if (statusCode != HttpStatusCode.OK)
				{
					throw new cBLException(string.Format("GetCompletedApplications error: {0}-{1}", (int)statusCode, statusDesc), ExceptionCode.webExceptionOccurred);
				}
				// Reached only after a logged 200. Any exception leaves LastRequest unchanged, so
				// the same window is asked for again on retry.
				schoolRequest.LastRequest = reqBegin; //assign the last request value
				return result;
			}
			catch (WebException wex)
			{
				LogWebException(CompletedApplicationsApi, reqBegin.Value, reqEnd, reqUrl, null, wex, isRetry);
				throw;
			}
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public int GetStudentApplication(ISchoolStudent schoolStudent, bool isRetry = false)
		{
			if (!IntegrationSettingsLoaded())
			{
				throw new cBLException("GetStudentApplication - integration settings not loaded", ExceptionCode.noStartupData);
			}
			if (!HaveAccessToken())
			{
				throw new cBLException("GetStudentApplication - access token required", ExceptionCode.noStartupData);
			}
			DateTime? reqBegin = null;
			DateTime? reqEnd = null;
			string respData = null;
			string reqUrl = BuildStudentApplicationUrl(schoolStudent);
			try
			{
				var req = (HttpWebRequest) WebFactory.GetWeb().Create(reqUrl);
				req.Method = "GET";
				req.ContentType = "application/x-www-form-urlencoded";
				req.Accept = "application/xml";
				req.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + AccessResponse.access_token);

				reqBegin = DateTime.Now;
				var response = (HttpWebResponse) req.GetResponse();
				reqEnd = DateTime.Now;
				if (response.StatusCode == HttpStatusCode.OK)
				{
					respData = new StreamReader(response.GetResponseStream()).ReadToEnd();
				}
				HttpStatusCode statusCode = response.StatusCode;
				string statusDesc = response.StatusDescription;
				response.Close();
				int result = LogApiCall(StudentApplicationApi, reqBegin.Value, reqEnd, reqUrl, null, (int)statusCode,
					statusDesc, respData, isRetry);
				if (statusCode != HttpStatusCode.OK)
				{
					throw new cBLException(string.Format("GetStudentApplication error: {0}-{1}", (int)statusCode, statusDesc), ExceptionCode.webExceptionOccurred);
				}
				return result;
			}
			catch (WebException wex)
			{
				LogWebException(StudentApplicationApi, reqBegin.Value, reqEnd, reqUrl, null, wex, isRetry);
				throw;
			}
		}

		/// <summary>
		/// The response is null when no HTTP reply arrived, for example on a timeout or a failed
		/// connection. Status code and description are then logged as null, and the exception
		/// message is stored as the response data.
		/// </summary>
		public int LogWebException(String requestType, DateTime requestBegin, DateTime? requestEnd, String requestUrl, String requestData, WebException wex, bool retry = false)
		{
			int? respStatusCode = null;
			String respStatusDesc = null;
			if (wex.Response != null)
			{
				// A rejected request, for example a 401, gives the code 401 and the server's
				// description.
				respStatusCode = (int) ((HttpWebResponse) wex.Response).StatusCode;
				respStatusDesc = ((HttpWebResponse) wex.Response).StatusDescription;
			}
			int logResult = LogApiCall(requestType, requestBegin, requestEnd, requestUrl, requestData, respStatusCode,
					respStatusDesc, wex.Message, retry);
			return logResult;
		}

		public int LogApiCall(string requestType, DateTime requestBegin, DateTime? requestEnd, String requestUrl, String requestData,
			int? statusCode, String statusDesc, String responseData, bool retry = false)
		{
			// Failures before a response leave the end time unset, so the time of logging is used
			// instead.
			if (!requestEnd.HasValue)
			{
				requestEnd = DateTime.Now;
			}
			var apiLogEntry = new ApiLogEntry
				{
					school_id = this.school_id,
					JobId = this.JobId,
					RequestBegin = requestBegin,
					RequestEnd = requestEnd,
					RequestType = requestType,
					Url = requestUrl,
					RequestData = requestData,
					ResponseStatusCode = statusCode, 
					ResponseStatusDesc = statusDesc,
					ResponseData = responseData,
					Retry = retry
				};
			apiLogEntry.NotLoadedFromDb();
			// last_modify_user_id must have a value; Nullable.Value throws
			// InvalidOperationException otherwise.
			return apiLogEntry.Create(last_modify_user_id.Value);
		}

		/// <summary>
		/// schoolRequest.LastRequest must have a value. It is formatted as year-month-day with a
		/// 24-hour, unpadded hour, and then escaped so the space becomes %20 and each colon becomes
		/// %3A.
		/// </summary>
		public String BuildCompletedApplicationsUrl(ISchoolRequest schoolRequest)
		{
			// ApiUrl ends in a slash and the path does not start with one, so only the explicit
			// "/" is needed before the school code.
			string[] pathToCode = { ApiUrl, CompletedApplicationsApi, "/", SchoolCode };
			var pathToCodeString = new StringBuilder();
			foreach (string item in pathToCode)
			{
			    pathToCodeString.Append(item); 
			}

		    string escapedLastRequest = Uri.EscapeDataString(schoolRequest.LastRequest.Value.ToString("yyyy-MM-dd H:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
			return pathToCodeString + "?LastUpdateDateRangeStart=" + escapedLastRequest;
		}

		public String BuildStudentApplicationUrl(ISchoolStudent schoolStudent)
		{
			// For school code ABC and folio F1 this yields the base followed by
			// sao/StudentApplication/ABC/F1. FolioId is inserted as is.
			return ApiUrl + StudentApplicationApi + @"/" + SchoolCode + @"/" + schoolStudent.FolioId;
		}
		
	}
	/// <summary>
	/// Token reply deserialized by property name from JSON. Of its fields, this class only reads
	/// status and access_token.
	/// </summary>
	public class SsatbAccessResponse
	{
		public string issued_at { get; set; }
		public string claims { get; set; }
		public string application_name { get; set; }
		public string scope { get; set; }
		public string status { get; set; }
		public string api_product_list { get; set; }
		public int expires_in { get; set; }
		public string org_id { get; set; }
		public string token_type { get; set; }
		public string client_id { get; set; }
		public string access_token { get; set; }
		public string organization_name { get; set; }
		public int refresh_token_expires_in { get; set; }
		public int refresh_count { get; set; }
	}
}
