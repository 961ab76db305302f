/*
 * Declares an empty Basic class in the local-save namespace.
 */
using UnityEngine;
using briteren.framework.localsave;

namespace app.data.localsave
{
	public class Basic
	{

	}
}
