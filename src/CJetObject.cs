/*
 * Spawns short-lived copies of random prefabs at this object's position and moves them itself.
 * Each Update moves every copy by translate per second, rotates it by rotation degrees per second,
 * and destroys it when its own copy of duration runs out. Copies still alive when this object is
 * destroyed are destroyed with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CJetObject : MonoBehaviour
{
    public GameObject[] objects;
    public Vector3 translate;
    public Vector3 rotation;
    public float duration;

    List<CJetSubObject> _objList;

    /// <summary>
    /// Pairs a spawned object with the time it has left.
    /// </summary>
    class CJetSubObject
    {
        public GameObject obj;
        public float duration;
    }

    void Awake()
    {
        _objList = new List<CJetSubObject>();   
    }

	// Use this for initialization
	void Start () {
	
	}
	
    public void CreateObject()
    {
        // Nothing is spawned while this object is inactive.
        if (gameObject.activeSelf)
        {
            GameObject obj = Instantiate(objects[Random.Range(0, objects.Length)]) as GameObject;
            obj.SetActive(true);
            obj.transform.position = transform.position;
            CJetSubObject subObj = new CJetSubObject();
            subObj.obj = obj;
            subObj.duration = duration;
            _objList.Add(subObj);
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < _objList.Count; i++)
        {
            Destroy(_objList[i].obj);
        }
    }
	// Update is called once per frame
	void Update () 
    {
        // Iterates backwards so expired entries can be removed in place.
        for (int i = _objList.Count - 1; i >= 0; i--)
        {
            Transform trans = _objList[i].obj.transform;

            trans.localPosition += translate * Time.deltaTime;
            trans.Rotate(rotation * Time.deltaTime);
            _objList[i].duration -= Time.deltaTime;

            if (_objList[i].duration <= 0)
            {
                Destroy(_objList[i].obj);
                _objList.RemoveAt(i);
            }
        }
	}
}
