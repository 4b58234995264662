/*
 * Callback type for an HTTP reply that carries the status code, the response text and an
 * exception.
 */
using System;
using UnityEngine.Networking;

namespace NCMB
{
	internal delegate void HttpClientCallback(int statusCode, String responseData, NCMBException e);
}
