/*
 * Holds the stage's maps, laid one after another along z: Init fills them from the pools and puts
 * the goal line at the end of the track, InitMaps gives their objects back, ApplyRoadMaterial
 * puts the current road style on them. The first guideArrowCount red boxes built get a guide
 * arrow.
 */
using UnityEngine;

public class StageManager : MonoSingleton<StageManager>
{
	public Map[] maps;

	public GameObject goalLinePrefab;

	public float trackLength = 100.0f;

	public GameObject guideArrow;

	public int guideArrowCount = 3;

	void Start()
	{
		Init();
	}

	public void InitMaps()
	{
		foreach (var map in maps)
		{
			map.ReleaseTemp();
		}
	}

	public void Init()
	{
		foreach (var map in maps)
		{
			map.Init();
		}

		var last = maps[maps.Length - 1];
		last.goalLine = Instantiate(goalLinePrefab);
		last.goalLine.transform.position = new Vector3(0.0f, 0.0f, trackLength);
		last.goalLine.GetComponent<GoalLine>().SetMaterial(RoadManager.Instance.curRoadInfo.road1);
	}

	public void ApplyRoadMaterial()
	{
		foreach (var map in maps)
		{
			map.UpdateMaterial();
		}
	}

	/// <summary>
	/// The number of maps that start at or before z.
	/// </summary>
	public int GetTrack(float z)
	{
		int track = 0;
		foreach (var map in maps)
		{
			if (map.transform.position.z <= z)
			{
				track++;
			}
		}
		return track;
	}
}
