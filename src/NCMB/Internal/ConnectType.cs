/*
 * An internal enumeration of the four HTTP methods a request can be sent with.
 */
using UnityEngine;
using NCMB;

namespace NCMB.Internal
{
	internal enum ConnectType
	{
		GET,
		POST,
		PUT,
		DELETE
	}
}
