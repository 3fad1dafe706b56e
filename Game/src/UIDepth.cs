/*
 * At Start, gives each panel in panelRTFs a Canvas sort order of 2i and every Renderer under it,
 * inactive ones included, an order of 2i+1. This draws a panel's renderers above that panel and
 * below the next one. self exposes the last instance to wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDepth : MonoBehaviour {
	public static UIDepth self;
	public RectTransform[] panelRTFs;
	public Dictionary<RectTransform, int> panelRenderOrderDic = new Dictionary<RectTransform, int>();
	void Awake () {
		self = this;
	}
	void Start () {
		for(int i=0; i<panelRTFs.Length; i++){
			Canvas panelCanvas = panelRTFs[i].GetComponent<Canvas>();
			if(panelRTFs[i].GetComponent<UnityEngine.UI.GraphicRaycaster>() == null){
				panelRTFs[i].gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
			}
			panelCanvas.overrideSorting = true;
			panelCanvas.sortingOrder = 2 * i ;
			Renderer[] renders = panelRTFs[i].GetComponentsInChildren<Renderer>(true);
			int renderOrder = 2 * i + 1;
			for(int j=0; j<renders.Length; j++){
				renders[j].sortingOrder = renderOrder;
			}
			// A panel listed twice makes this Add throw. SetChangeRendersDepth also throws for a
			// panel not in the list.
			panelRenderOrderDic.Add(panelRTFs[i], renderOrder);
		}
	}

	/// <summary>
	/// Applies a panel's recorded renderer order to renderers created after Start, so they layer
	/// like the originals.
	/// </summary>
	public void SetChangeRendersDepth(RectTransform panelRTF, Renderer[] renders){
		int order = panelRenderOrderDic[panelRTF];
		for (int i=0; i<renders.Length; i++) {
			renders [i].sortingOrder = order;
		}
	}

}
