/*
 * Builds scene content at runtime from prefabs loaded by path. A collider prefab goes under
 * ColliderFa, and a model prefab goes under this object with lightmap data reapplied renderer by
 * renderer. Door meshes are copied from model children, and extra props spawn only on high-quality
 * devices. SerializeObjects records each child renderer's lightmap index and scale-offset into
 * modelConfigs and deletes child 0; DeserializeObjects reloads the model from Resources and
 * restores that data. Renderers are matched to entries only by their order in
 * GetComponentsInChildren, so that order must stay the same.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneProperty
{
	public GameObject scenePropertyObj;
	public Transform creatPos;
}

public class SceneModelCreat : MonoBehaviour {

	public Transform ColliderFa;
	public List<SceneProperty> scenePropertys = new List<SceneProperty>();
	public List<DoorProperty> sceneDoorProperty = new List<DoorProperty>();

	public string SceneModelConfigPath;

	public string SceneColliderPath;

	//光照贴图
	public List<LightmapData> modelConfigs;

	/// <summary>
	/// Selects the alternate Resources folder in DeserializeObjects.
	/// </summary>
	public bool isNeedDownLoad=false;

	//资源到位创建场景物件以及碰撞，光照
	void Start () {
		GameObject colliderPrefab = ResourceConfigScript.Instance().GetSceneMode(SceneColliderPath);						
		// A missing collider prefab is skipped without error.
		if(colliderPrefab!=null)
		{
			GameObject colliderObj = GameObject.Instantiate(colliderPrefab);
			colliderObj.transform.SetParent(ColliderFa);
			colliderObj.transform.localPosition = Vector3.zero;
			colliderObj.transform.localRotation = Quaternion.identity;
			colliderObj.transform.localScale = Vector3.one;
		}
		GameObject modelPrefab = ResourceConfigScript.Instance ().GetSceneMode (SceneModelConfigPath);
		if (modelPrefab != null) {
			GameObject modelObj = GameObject.Instantiate (modelPrefab,Vector3.zero,Quaternion.identity);
			modelObj.transform.SetParent (transform);
			modelObj.transform.localPosition = Vector3.zero;
			modelObj.transform.localRotation = Quaternion.identity;
			modelObj.isStatic = true;
			Renderer[] renders = modelObj.GetComponentsInChildren<Renderer> ();
			for (int i = 0; i < renders.Length;i++) {
				// Renderers past the end of modelConfigs keep their own settings; for example, 10
				// renderers and 8 entries leave the last 2 untouched.
				if (modelConfigs.Count > i) {
					renders [i].gameObject.isStatic = true;
					renders [i].lightmapIndex = modelConfigs [i].lightmapIndex;
					renders [i].lightmapScaleOffset = modelConfigs [i].lightmapTilingOffset;
				}
			}
			for (int j = 0; j < sceneDoorProperty.Count; j++) {
				// sceneModelChild indexes a direct child of the model root, whose mesh and
				// materials are copied onto the door object.
				Transform tran = modelObj.transform.GetChild (sceneDoorProperty[j].sceneModelChild);
				Mesh meshs = tran.GetComponent<MeshFilter> ().mesh;
				sceneDoorProperty [j].doorMesh.GetComponent<MeshFilter> ().mesh = meshs;
				sceneDoorProperty [j].doorMesh.GetComponent<MeshRenderer> ().materials = tran.GetComponent<MeshRenderer> ().materials;
			}
		}
		// Extra scene props spawn only at QualityLevel.High.
		if (GameManager.instance.DeviceLevel == QualityLevel.High) {
			for (int i = 0; i < scenePropertys.Count; i++) {
				ResourcePool.Instance.Spawn (scenePropertys [i].scenePropertyObj, scenePropertys [i].creatPos.position, scenePropertys [i].creatPos.rotation);
			}
		}
	}

	//将Scene序列化
	public void SerializeObjects()
	{
		Renderer[] rends = transform.GetComponentsInChildren<Renderer> (); 
		modelConfigs = new List<LightmapData>();
		if (rends != null && rends.Length > 0) {
			for (int i = 0; i < rends.Length; i++) {
				LightmapData lightMapData = new LightmapData ();
				lightMapData.lightmapIndex = rends [i].lightmapIndex;
				lightMapData.lightmapTilingOffset = rends [i].lightmapScaleOffset;
				modelConfigs.Add (lightMapData);
			}
		}
		// Child 0 is removed immediately, while the recorded data stays in modelConfigs.
		DestroyImmediate (transform.GetChild (0).gameObject);
	}

	[ContextMenu("DeserializeObjects")]
	public void DeserializeObjects()
	{
		// Does nothing unless SerializeObjects has recorded data.
		if (modelConfigs == null || modelConfigs.Count <= 0) {
			return;
		}
		string path = "SceneModel/" + SceneModelConfigPath;
		if (isNeedDownLoad) {
			path = "SceneModel/打包需要删除/" + SceneModelConfigPath;
		}
		GameObject obj = GameObject.Instantiate (Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.SetParent (transform);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		Renderer[] rends = obj.GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < rends.Length; i++) {
			if (modelConfigs.Count > i) {
				rends [i].lightmapIndex = modelConfigs [i].lightmapIndex;
				rends [i].lightmapScaleOffset = modelConfigs [i].lightmapTilingOffset;
			}
		}

		// After clearing, a second call does nothing until the data is recorded again.
		modelConfigs.Clear ();
	}
}
