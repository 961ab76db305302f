/*
 * A MonoBehaviour that only holds a reference to a parent GameObject.
 */
using UnityEngine;

public class DropTapCollision : MonoBehaviour {

	public GameObject m_ParentObj;
}
