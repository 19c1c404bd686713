/*
 * Hides the object's renderer at start and, for an object named walkway_cube, also disables its
 * collider; isTesting is always false, so this always runs.
 */
using UnityEngine;

public class HideMesh : MonoBehaviour
{
	public static bool isTesting
	{
		get
		{
			return false;
		}
	}

	private void Start()
	{
		if (!isTesting)
		{
			if (base.renderer)
			{
				base.renderer.enabled = false;
			}
			if (base.name == "walkway_cube" && this.GetComponent<Collider>() != null)
			{
				base.collider.enabled = false;
			}
		}
	}
}
