/*
 * Drives the stage-selection screens automatically while ApplicationManager.IsAgingMode is set.
 * Start looks up five area buttons, the stage select controller and its canvas raycaster by scene
 * path. Then each frame Update reads the TransitionMap state and invokes the click of a random
 * area button or a random visible stage entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class AgingAreaMapController : MonoBehaviour
{	
	StageSelectController stageSelectController;
	
	UnityEngine.UI.GraphicRaycaster stageSelectGraphicRaycaster;
	
	CustomButton[] areaButton = new CustomButton[5];
	
	List<Transform> contentList = new List<Transform>();
	
	// Use this for initialization
	void Start ()
	{
		for(int i =0; i < areaButton.Length; ++i)
		{
			// Paths run Button_1 to Button_5, one per slot of the five-element array.
			areaButton[i] = GameObject.Find("AreaSelectCanvas/Button_" + (i + 1) + "/Button").GetComponent<CustomButton>();
		}
		
		stageSelectController = GameObject.Find("StageSelectWindow").GetComponent<StageSelectController>();
		
		stageSelectGraphicRaycaster = GameObject.Find("StageSelectWindow/Canvas").GetComponent<UnityEngine.UI.GraphicRaycaster>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!ApplicationManager.IsAgingMode)
		{
			return;
		}
		
		switch(SingletonMonoBehaviour<TransitionManager>.Instance.TransitionMap.State)
		{
		case TransitionMap.Status.AreaSelect:
			areaButton[Random.Range(0, areaButton.Length)].onClick.Invoke();
			break;
		case TransitionMap.Status.StageSelect:
			// Stage entries are only clicked while the stage window's raycaster is enabled, so
			// nothing is pressed while the window is not taking input.
			if(stageSelectGraphicRaycaster.enabled)
			{
				List<Transform> list = stageSelectController.ContentList;
				// The list is rebuilt each frame, so a random pick only lands on entries whose
				// GameObject is active.
				contentList.Clear();
				for(int i =0; i < list.Count; ++i)
				{
					if(list[i].gameObject.activeSelf)
					{
						contentList.Add(list[i]);
					}
				}
				int id = Random.Range(0, contentList.Count);
				contentList[id].FindChild("Root/Base").GetComponent<CustomButton>().onClick.Invoke();
			}
			break;
		}
	}
}
