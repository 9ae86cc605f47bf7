/*
 * Holds idle copies of one prefab in a list. Initialize pre-builds poolCount copies; PopFromPool
 * hands out the oldest idle copy, or builds one when none are left; PushToPool deactivates an item
 * and puts it back at the end.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class ObjectPool : MonoBehaviour 
{
    #region Editor
    public GameObject prefab;
    public int poolCount;
    #endregion

    List<GameObject> poolList = new List<GameObject>();

    GameController controller;

    public string poolItemName = string.Empty;


	bool usePreShow;

    public void Initialize(Transform parent = null)
    {
        for (int i = 0; i < poolCount; ++i)
            poolList.Add(CreateItem(parent));

		if (ObjectManager.usePreShow) 
		{
			var seq = DG.Tweening.DOTween.Sequence ();
			// Hides every pre-built item 0.1 s later, and only while ObjectManager.usePreShow is
			// set.
			seq.AppendInterval (0.1f).AppendCallback (() => {
				int count = poolList.Count;
				for (int j = 0; j < count; ++j) {
					poolList [j].SetActive (false);
				}
			});
		}

    }

    public void PushToPool(GameObject item, Transform parent = null)
    {
        if (parent != null)
        {
            item.transform.SetParent(parent);
        }
        else
        {
            item.transform.SetParent(transform);
        }
        item.SetActive(false);
        poolList.Add(item);
    }

    /// <summary>
    /// The item comes back as stored, so activating and placing it is the caller's job; parent is
    /// used only when a new item must be built.
    /// </summary>
    public GameObject PopFromPool(Transform parent = null)
    {
        if (poolList.Count == 0)
        {
            poolList.Add(CreateItem(parent));
        }
		var go = poolList[0];
        poolList.RemoveAt(0);
        return go;
    }

    GameObject CreateItem(Transform parent = null)
    {
        GameObject pooledItem = GameObject.Instantiate(prefab);
        pooledItem.name = poolItemName;
        pooledItem.transform.SetParent(parent);
		pooledItem.transform.localPosition = new Vector3 (-1000f, 0f, 0f);
        return pooledItem;
    }
    /// <summary>
    /// Touches idle items only, since items currently handed out are not in the list.
    /// </summary>
    public void HideAll()
    {
        int poolCount = poolList.Count;
        for(int i=0;i<poolCount;++i)
        {
            poolList[i].SetActive(false);
        }
    }
}
