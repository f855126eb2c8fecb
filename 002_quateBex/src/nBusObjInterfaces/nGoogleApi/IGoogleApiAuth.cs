/*
 * Contract for a vendor integration's Google API credentials: client Id and secret, refresh and
 * access tokens with the access token's UTC expiry, an API key, an auth URL, and a status and
 * message.
 */
using System;

namespace quateBex.nBusObjInterfaces.nGoogleApi
{
  public interface IGoogleApiAuth : IBaseObj
  {
	int VendorId { get; set; }
	int IntegrationType { get; set; }
	string Name { get; set; }
	bool EnabledInd { get; set; }
	string ClientId { get; set; }
	string ClientSecret { get; set; }
	string RefreshToken { get; set; }
	string AccessToken { get; set; }
	DateTime AccessTokenExpUtc { get; set; }
	string ApiKey { get; set; }
	string AuthUrl { get; set; }
	string Message { get; set; }
	int Status { get; set; }
  }
}
