/*
 * Callback delegates for asynchronous operations. Each one takes an NCMBException, and some also
 * take a single object, a list of objects or a count.
 */
using UnityEngine;
using System.Collections.Generic;
using NCMB.Internal;

namespace NCMB
{
	public delegate void NCMBCallback (NCMBException error);
	public delegate void NCMBGetCallback<T> (T obj, NCMBException error);
	public delegate void NCMBQueryCallback<T> (List<T> objects, NCMBException error);
	public delegate void NCMBCountCallback(int count, NCMBException error);
}
