/*
 * Only a factory that puts this component on a new object of its own.
 */
using UnityEngine;

public class VerifyInternetConnection : MonoBehaviour
{
	public static VerifyInternetConnection Create ()
	{
		return new GameObject ("VerifyInternetConnection").AddComponent<VerifyInternetConnection> ();
	}
}
