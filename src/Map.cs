/*
 * Builds a level from its child placeholders. Init replaces each leaf child with a pooled object
 * of the same base name, copies its transform and places it under a Temp holder. Grouped children
 * are walked recursively. ReleaseTemp returns those objects to the pool and destroys the arrows,
 * the holder and the goal line, so Init and ReleaseTemp alternate. UpdateMaterial picks one of
 * five road materials, and MakeAIGuide collects tagged children as AI waypoints in race mode.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
	public Material line;
	public Material boxbase;
	public Material boxline;

	/// <summary>
	/// Holds the spawned objects; created lazily in Init and moved under this map at the end.
	/// </summary>
	GameObject tempObject;
	
	/// <summary>
	/// Every object taken from ObjectManager, so ReleaseTemp can push each one back.
	/// </summary>
	List<GameObject> poolObjects = new List<GameObject>();
	List<GameObject> guideArrows = new List<GameObject>();
	public List<GameObject> aiGuides = new List<GameObject>();
	
	public GameObject goalLine;
	
	public int roadMaterialType = 1; 
	
	public void Init()
    {
		MakeAIGuide();
		
	    if (tempObject == null)
	    {
		    tempObject = new GameObject("Temp");
	    }

	    // Children with their own children are walked by ActivateChildObjects. Leaves are spawned
	    // here, even when inactive, and get no guide arrows.
	    for (int i = 0; i < transform.childCount; i++)
	    {
		    var child = transform.GetChild(i);

		    if (child.childCount > 0)
		    {
			    ActivateChildObjects(child);
		    }
		    else
		    {
			    // The pool key is the name up to the first space: "Ball (3)" gives "Ball".
			    var split = child.name.Split(' ');

			    var obj = ObjectManager.Instance.GetObject(split[0]);

			    if (obj != null)
			    {
				    obj.transform.position = child.transform.position;
				    obj.transform.localScale = child.transform.localScale;
				    obj.transform.rotation = child.transform.rotation;

				    // SetParent keeps the copied world position, rotation and scale, and one
				    // Destroy of the holder later clears all children.
				    obj.transform.SetParent(tempObject.transform);
				    poolObjects.Add(obj);
				    obj.SetActive(true);

				    BallLR ball = obj.GetComponent<BallLR>();
				    if (ball != null)
				    {
					    // The pooled ball takes the placeholder's color, direction, offset and
					    // speed.
					    ball.CopyObject(child.GetComponent<BallLR>());
				    }


			    }
		    }
	    }

	    tempObject.transform.SetParent(this.transform);

	    UpdateMaterial();
    }

	void ActivateChildObjects(Transform child)
	{
		for (int i = 0; i < child.childCount; i++)
		{
			var comp = child.transform.GetChild(i);
			
			// Inactive placeholders are skipped. Children tagged Group are walked recursively
			// rather than spawned.
			if (comp.gameObject.activeSelf == false)
				continue;

			if (comp.CompareTag("Group"))
			{
				ActivateChildObjects(comp);
				continue;
			}

			var split = comp.name.Split(' ');

			var obj = ObjectManager.Instance.GetObject(split[0]);

			if (obj == null)
			{
				continue;
			}

			obj.transform.position = comp.transform.position;
			obj.transform.localScale = comp.transform.localScale;
			obj.transform.rotation = comp.transform.rotation;

			obj.transform.SetParent(tempObject.transform);
			poolObjects.Add(obj);
			obj.SetActive(true);

			// Red-tagged objects get an arrow while StageManager's shared budget lasts; each arrow
			// uses one count.
			if (StageManager.Instance.guideArrowCount > 0 && obj.CompareTag("Red"))
			{
				GameObject arrow = Instantiate(StageManager.Instance.guideArrow, obj.transform);
				guideArrows.Add(arrow);
				StageManager.Instance.guideArrowCount--;
			}
			
			BallLR ball = obj.GetComponent<BallLR>();
			if (ball != null)
			{
				ball.CopyObject(comp.GetComponent<BallLR>());
			}
			else if (obj.GetComponent<Ball>())
			{
				obj.GetComponent<Ball>().Start();
			}
			else if (obj.GetComponent<Platform>())
			{
				obj.GetComponent<Platform>().Start();
			}
		}
	}
	
	public void ReleaseTemp()
	{
		if (tempObject == null)
		{
			return;
		}
	    
		foreach (var obj in guideArrows)
		{
			if (obj != null)
			{
				Destroy(obj);
			}
		}
		guideArrows.Clear();

		foreach (var obj in poolObjects)
	    {
		    // Objects already destroyed compare equal to null in Unity and are skipped.
		    if (obj != null)
		    {
			    ObjectManager.Instance.PushObject(obj.name, obj);
		    }
	    }	
	    poolObjects.Clear();

	    Destroy(tempObject);
	    tempObject = null;

		if (goalLine != null)
		{
			Destroy(goalLine);
			goalLine = null;
		}
    }

	public void UpdateMaterial()
	{
		var mr = GetComponent<MeshRenderer>();
		if(mr != null)
		{
			// Values outside 1–5 leave the current material unchanged.
			switch(roadMaterialType)
			{
				case 1:
					mr.material = RoadManager.Instance.curRoadInfo.road1;
					break;
				case 2:
					mr.material = RoadManager.Instance.curRoadInfo.road2;
					break;
				case 3:
					mr.material = RoadManager.Instance.curRoadInfo.road3;
					break;
				case 4:
					mr.material = RoadManager.Instance.curRoadInfo.road4;
					break;
				case 5:
					mr.material = RoadManager.Instance.curRoadInfo.road5;
					break;
				default:
					break;						
			}
		}
	}

	public void MakeAIGuide() {
		// Outside race mode the existing list is kept unchanged.
		if (GameLogic.gameMode != GameMode.RACE)
		{
			return;
		}
		
		aiGuides.Clear();

		for (int i = 0; i < transform.childCount; i++) {
			var child = transform.GetChild(i);

			// Every child with a tag other than Untagged becomes a guide, in hierarchy order.
			if (child.CompareTag("Untagged")) {
				continue;
			}

			aiGuides.Add(child.gameObject);
		}
	}
}
