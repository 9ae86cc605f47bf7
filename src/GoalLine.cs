/*
 * Copies a given material's properties onto the goal line's mesh and, for one player cohort, hides
 * the shatter base child.
 */
using UnityEngine;
using DG.Tweening;

public class GoalLine : MonoBehaviour
{
	public GameObject levelLine;

	public void SetMaterial(Material mat)
	{
		if (levelLine == null)
		{
			return;
		}

		var rd = levelLine.GetComponent<MeshRenderer>();		
		// Reading rd.material gives this renderer its own material instance, so the copy leaves
		// the shared asset untouched.
		rd.material.CopyPropertiesFromMaterial(mat);

		if (VoodooSauce.GetPlayerCohort() == "STAGE_TRANSITION")
		{
			var levelBase = this.transform.Find("Level_Shatter_Base");
			if (levelBase != null)
			{
				levelBase.gameObject.SetActive(false);
			}
		}
	}
}
