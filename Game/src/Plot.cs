/*
 * Runs one step of a scripted level sequence that PlotManager starts in turn. After StartGamePlot
 * sets isStart, Update polls CheckIsDoPlot each frame. That method waits for the start condition
 * in plotActionType (none, player trigger, task, or both) and then lets DoPlot run the action in
 * plotType. Several action paths end in SetFinish, either directly or from a tween's OnComplete,
 * and SetFinish fires the finish-time NPC events and asks PlotManager.self for the next plot.
 * taskIsFinish and isTrigger are shared by the checks and are cleared after each DoPlot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Plot : MonoBehaviour {

	public int plotId;
	/// <summary>
	/// Set by StartGamePlot and never cleared here; it gates Update polling and OnTriggerEnter.
	/// </summary>
	private bool isStart;
	public bool isFinish;
	/// <summary>
	/// Set when a camera show begins; it stops MoveCamera from repeating, keeps isTrigger set on
	/// trigger exit and suppresses the open-door button event.
	/// </summary>
	public bool isState;

	public PlotType plotType;

	//是否需要路标
	public bool isHasRoadSign;
	public Transform roadSignPos;

	#region 触发器触发判断
	private bool isTrigger;//触发器是否触发
	/// <summary>
	/// Chooses the start condition tested in CheckIsDoPlot; OnTriggerEnter records the player only
	/// for the two trigger-based values.
	/// </summary>
	public PlotActionType plotActionType;
	#endregion

	#region 角色对话
	public List<RoleTalk> roleTalkList;
	#endregion

	#region 角色动画
	public List<PlayAnimationEvent> playerAnimS;
	#endregion

	#region 摄像机秀
	public Transform camera;//摄像机模型
	public Transform lookAtTran;//面向的地方
	public CameraAction cameraAction;//摄像机动作
	#endregion

	#region 关门操作
	public DoorManager openDoor;//打开的门
	public DoorManager clossDoor;//关闭的门
	#endregion

	#region 事件任务
	public ActionTaskEvent actionTaskEvent;
	public List<CreatPropEvent>creatProp;
	public bool isShowDistance;
	/// <summary>
	/// Countdown seeded from waitTime in Start and only ever decreased, by ChackWaitTime.
	/// </summary>
	private float curLife;
	#endregion

	public bool isPauseGame;
	public bool isStop;
	public Transform movieTran;

	//是否需要开启怪物生成点
	public GameObject gameSManager;

	public List<NpcEventProperty> npcEventPropertys;//npc事件

	public bool taskIsFinish;

	public Transform road;
	private bool isCreatRoad;

	void Start () {
		isTrigger = false;
		// Example: with waitTime 3 the task needs just over 3 seconds of counted time, since it
		// finishes only when curLife drops below 0.
		curLife = actionTaskEvent.waitTime;
		isCreatRoad = true;
		isFinish = false;
	}

	//设置剧情开始
	public void StartGamePlot()
	{
		//改变NPC状态
		SetNpcEvent(isFinish);
		// The NPC call above ran with isFinish false, so only start-time entries fired.
		isStart = true;
		if (isHasRoadSign) {//创建路标
			CreatRoadSign ();
		}
	}

	void Update () {
		if (isStart) {
			// isStart is not cleared after DoPlot; polling ends when SetFinish makes PlotManager
			// deactivate this object, which stops Update.
			CheckIsDoPlot ();
		}
	}

	//判断剧情是否开始
	public void CheckIsDoPlot()
	{
		switch (plotActionType) {
		case PlotActionType.无:
			DoPlot ();
			break;
		// isTrigger is set by OnTriggerEnter and cleared by DoPlot, or by OnTriggerExit unless
		// isState is set.
		case PlotActionType.碰撞触发:
			if (isTrigger) {
				DoPlot ();
			}
			break;
		case PlotActionType.事件触发:
			// With the combined type the task is checked before the trigger test, so its counters
			// and timer advance outside the trigger too, until the task is done.
			if (ActionTaskIsFinish ()) {
				DoPlot ();
			}
			break;
		case PlotActionType.碰撞加事件:
			// A task done outside the trigger stays done until the player walks in.
			if ((taskIsFinish || ActionTaskIsFinish ()) && isTrigger) {
				DoPlot ();
			}
			break;
		}
	}

	//判断事件是否完成
	public bool ActionTaskIsFinish()
	{

		// Each check rewrites taskIsFinish; a task type outside this switch leaves it unchanged,
		// so the last value is returned.
		switch (actionTaskEvent.actionTaskType) {
		case ActionTaskType.收集道具:
			ChackGetProp ();
			break;
		case ActionTaskType.破坏道具:
			ChackDestroyProp ();
			break;
		case ActionTaskType.击杀敌人:
			ChackKillEnemyType (actionTaskEvent.enemyType);
			break;
		case ActionTaskType.等待时间:
			ChackWaitTime ();
			break;
		}
		return taskIsFinish;
	}

	//检测是否破坏道具
	public void ChackDestroyProp()
	{
		// Reads the same counter as ChackGetProp, but against destroyPropNum; Surface raises the
		// 警报器 counter once per alarm hit, so 3 hits reach a destroyPropNum of 3.
		if (DataManager.Instance.GetPropNum (actionTaskEvent.propType) >= actionTaskEvent.destroyPropNum) {
			taskIsFinish = true;
		} else {
			taskIsFinish = false;
		}
	}

	//检查是否收集到道具
	public void ChackGetProp()
	{
		if (DataManager.Instance.GetPropNum (actionTaskEvent.propType) >= actionTaskEvent.getPropNum) {
			taskIsFinish = true;
		} else {
			taskIsFinish = false;
		}
	}

	//检测等待时间
	public void ChackWaitTime()
	{
		// Outside play neither the timer nor the flag changes; time counts only while timeScale is
		// exactly 1, so slowed or paused time freezes it.
		if (GameManager.instance.gamestate == GameState.游戏中) {
			if (Time.timeScale == 1f) {
				curLife -= Time.deltaTime;
			}
			if (curLife < 0) {
				taskIsFinish = true;
			} else {
				taskIsFinish = false;
			}
		}
	}

	//检测击杀敌人
	public void ChackKillEnemyType(EnemyType type)
	{
		if (GameManager.instance.gamestate != GameState.游戏中) {
			return;
		}
		// Recording stays on while the target is unmet; with killEnemyNum 5 the task finishes when
		// the count reaches 5, and then counts are cleared.
		DataManager.Instance.isStartSavePlotKillNum = true;
		if (DataManager.Instance.GetPlotKillNum (type) >= actionTaskEvent.killEnemyNum) {
			taskIsFinish = true;
		} else {
			taskIsFinish = false;
		}
		if (taskIsFinish) {
			DataManager.Instance.isStartSavePlotKillNum = false;
			DataManager.Instance.ClearPlotKillNum ();
		}
	}

	//开始执行剧情
	public void DoPlot()
	{
		// Outside play nothing runs and the flags are kept, so the same check can succeed on a
		// later frame.
		if (GameManager.instance.gamestate != GameState.游戏中) {
			return;
		}
		switch (plotType) {
		case PlotType.创建道具:
			CreatProp ();
			break;
		// No action is taken here for 动画, and neither this case nor 无 calls SetFinish.
		case PlotType.动画:
			break;
		case PlotType.对话:
			ShowTalk ();
			break;
		case PlotType.关门:
			ShowClossDoorBtn ();
			break;
		case PlotType.镜头移动:
			MoveCamera ();
			break;
		case PlotType.开门:
			ShowOpenDoorBtn ();
			break;
		case PlotType.开启新的产怪点:
			OpenNewCreatEnemy ();
			break;
		case PlotType.无:
			break;
		case PlotType.过场动画:
			MoviePlay ();
			break;
		}
		// Because both flags are cleared, a trigger-based plot needs the player to enter again
		// before DoPlot can fire once more.
		taskIsFinish = false;
		isTrigger = false;
	}

	//播放过场动画
	public void MoviePlay()
	{
		// Acts only while the cutscene object is inactive; the camera show's OnComplete
		// deactivates it again.
		if (movieTran.gameObject != null &&(!movieTran.gameObject.activeSelf) ) {
			movieTran.gameObject.SetActive (true);
			MoveCamera ();
		}
	}

	//开始产怪
	public void OpenNewCreatEnemy()
	{
		gameSManager.SetActive (true);
		SetFinish ();
	}

	void OnTriggerEnter(Collider other)
	{
		// Entries before StartGamePlot, or for start types that are not trigger-based, are not
		// recorded.
		if (isStart) {
			if (plotActionType == PlotActionType.碰撞触发 || plotActionType == PlotActionType.碰撞加事件) {
				if (other.CompareTag ("Player")) {
					isTrigger = true;
				}
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Not gated on isStart; each player exit for trigger types also dispatches
		// ShowOpenDoorBtnEvent with both flags false.
		if (other.CompareTag ("Player")) {
			if (plotActionType == PlotActionType.碰撞触发 || plotActionType == PlotActionType.碰撞加事件) {
				if (!isState) {
					isTrigger = false;
				}
				GameEventDispatcher.dispatcherEvent (null, new ShowOpenDoorBtnEvent (false, false, this));
			}
		}
	}

	///创建道具
	public void CreatProp()
	{
		// Passes item data only to spawned objects that carry BoxContral; SetFinish runs once
		// after the loop, at once for an empty list.
		for (int i = 0; i < creatProp.Count; i++) {
			Transform boxTran = ResourcePool.Instance.Spawn (creatProp[i].propPrefab, creatProp[i].creatPos.position, creatProp[i].creatPos.rotation);
			if (boxTran.GetComponent<BoxContral> () != null) {
				boxTran.GetComponent<BoxContral> ().SetInit (creatProp[i].itemtype, creatProp[i].cardId, creatProp[i].count, creatProp[i].isReOpen,creatProp[i].boxId);
			}
			if (isShowDistance) {
				GameEventDispatcher.dispatcherEvent (null, new ShowRoadDiatanceEvent (boxTran));
			}
		}
		SetFinish ();
	}

	//召唤npc
	public void PlayAction()
	{
		
	}

	//对话
	public void ShowTalk()
	{
		// Finishes straight after dispatching the event, without waiting for the talk to end.
		GameEventDispatcher.dispatcherEvent (null, new TalkWithNPCEvent (this));
		SetFinish ();
	}

	//关门
	public void CloseDoor()
	{
		// Tweens over 0.5 seconds toward clossDoor's target rotation or position, and finishes
		// without waiting for the tween.
		switch (clossDoor.openType) {
		case OpenDoorType.推开式:
			clossDoor.doorTran.DOLocalRotate (clossDoor.openAngle, 0.5f);
			break;
		case OpenDoorType.拉开式:
			clossDoor.doorTran.DOLocalMove (clossDoor.movePos, 0.5f);
			break;
		case OpenDoorType.抬起式:
			clossDoor.doorTran.DOLocalMove (clossDoor.movePos, 0.5f);
			break;
		}
		SetFinish ();
	}

	///开门
	public void OpenDoor()
	{
		// Same tweens as CloseDoor with openDoor's targets; the level goal at curFinishId is also
		// marked open before finishing.
		switch (openDoor.openType) {
		case OpenDoorType.推开式:
			openDoor.doorTran.DOLocalRotate (openDoor.openAngle,0.5f);
			break;
		case OpenDoorType.拉开式:
			openDoor.doorTran.DOLocalMove (openDoor.movePos, 0.5f);
			break;
		case OpenDoorType.抬起式:
			openDoor.doorTran.DOLocalMove (openDoor.movePos, 0.5f);
			break;
		}
		//保存开门
		LevelManager.instance.curLevelInfo.levelGoals [LevelManager.instance.curLevelInfo.curFinishId].isOpen = true;
		SetFinish ();
	}

	public void ShowOpenDoorBtn()
	{
		// Non-direct doors only get a button event, and only when no camera show is running; this
		// path never finishes the plot, which stays current until OpenDoor runs.
		if (openDoor.isDirectDoor) {
			OpenDoor ();
		} else if (!isState) {
			GameEventDispatcher.dispatcherEvent (null, new ShowOpenDoorBtnEvent (true, false, this));
		}
	}

	public void ShowClossDoorBtn()
	{
		if (clossDoor.isDirectDoor) {
			CloseDoor ();
		} else {
			GameEventDispatcher.dispatcherEvent (null, new ShowOpenDoorBtnEvent (false, true, this));
		}
	}

	//移动摄像机
	public void MoveCamera()
	{
		// isState lets the show run once, even though DoPlot may call this every frame and
		// MoviePlay calls it too.
		if (isState) {
			return;
		}
		isState = true;
		if (cameraAction.isStarNeedBlack) {
			SetSenceBlaskEvent blask = new SetSenceBlaskEvent (true,camera);
			blask.isBlack = true;
			blask.tran = camera;
			GameEventDispatcher.dispatcherEvent (null, blask);
		} else {
			camera.gameObject.SetActive (true);
		}
		// Pause and state are set before the tween starts; each tween below uses SetUpdate(true),
		// so it keeps running while time is paused.
		if (isPauseGame) {
			TimeScale.SetPause (true);
		} else {
			TimeScale.SetPause (false);
		}
		if (isStop) {
			GameManager.instance.gamestate = GameState.暂停;
		} else {
			GameManager.instance.gamestate = GameState.游戏中;
		}
		switch (cameraAction.cameraActType) {
		case CameraActionType.移动:
			camera.position = cameraAction.startMovePos.position;
			camera.LookAt (lookAtTran);
			// The camera faces lookAtTran only at the start. Each OnComplete unpauses, restores
			// play, finishes, hides the cutscene and may fade back.
			camera.DOMove (cameraAction.endMovePos.position, cameraAction.actionTime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(()=>{
				if (isPauseGame) {
					TimeScale.SetPause (false);
				}
				GameManager.instance.gamestate = GameState.游戏中;
				SetFinish();
				if(movieTran != null && movieTran.gameObject.activeSelf)
				{
					movieTran.gameObject.SetActive(false);
				}
				if (cameraAction.isOverNeedBlack) {
					SetSenceBlaskEvent blask = new SetSenceBlaskEvent (false, camera);
					blask.isBlack = false;
					blask.tran = camera;
					GameEventDispatcher.dispatcherEvent (null, blask);
				}
			});
			break;
		case CameraActionType.旋转:
			camera.position = cameraAction.startMovePos.position;
			if (cameraAction.isRotateOther) {
				float actionTime = cameraAction.actionTime;
				// actionTime is tweened down to 0 as a clock and holds 0 afterwards; a rotateSpeed
				// of 2 at 60 updates per second over 3 seconds turns about 360 degrees.
				var w = DOTween.To (()=>cameraAction.actionTime
				                    ,x=>cameraAction.actionTime = x,0,actionTime).SetUpdate(true).SetEase(Ease.Linear);
				w.OnUpdate(()=>{
					camera.RotateAround(cameraAction.otherPoint.position,Vector3.up,cameraAction.rotateSpeed);
				});
				w.OnComplete(()=>{
					if (isPauseGame) {
						TimeScale.SetPause (false);
					}
					GameManager.instance.gamestate = GameState.游戏中;
					SetFinish();
					if(movieTran != null && movieTran.gameObject.activeSelf)
					{
						movieTran.gameObject.SetActive(false);
					}
					if (cameraAction.isOverNeedBlack) {
						SetSenceBlaskEvent blask = new SetSenceBlaskEvent (false, camera);
						blask.isBlack = false;
						blask.tran = camera;
						GameEventDispatcher.dispatcherEvent (null, blask);
					}
				});
			} else {
				camera.DORotate (cameraAction.roteValue, cameraAction.actionTime).SetEase(Ease.Linear).SetUpdate(true).OnComplete(()=>{
					if (isPauseGame) {
						TimeScale.SetPause (false);
					}
					GameManager.instance.gamestate = GameState.游戏中;
					SetFinish();
					if(movieTran != null && movieTran.gameObject.activeSelf)
					{
						movieTran.gameObject.SetActive(false);
					}
					if (cameraAction.isOverNeedBlack) {
						SetSenceBlaskEvent blask = new SetSenceBlaskEvent (false, camera);
						blask.isBlack = false;
						blask.tran = camera;
						GameEventDispatcher.dispatcherEvent (null, blask);
					}
				});
			}
			break;
		case CameraActionType.震动:
			camera.DOShakePosition (0.5f, cameraAction.shakeValue, 10, 90,false).SetUpdate(true).OnComplete(()=>{
				if (isPauseGame) {
					TimeScale.SetPause (false);
				}
				GameManager.instance.gamestate = GameState.游戏中;
				SetFinish();
				if(movieTran != null && movieTran.gameObject.activeSelf)
				{
					movieTran.gameObject.SetActive(false);
				}
				if (cameraAction.isOverNeedBlack) {
					SetSenceBlaskEvent blask = new SetSenceBlaskEvent (false, camera);
					blask.isBlack = false;
					blask.tran = camera;
					GameEventDispatcher.dispatcherEvent (null, blask);
				}
			});
			break;
		}
	}

	//创建路标
	public void CreatRoadSign()
	{
		if (isCreatRoad) {
			isCreatRoad = false;
			// Spawned under roadSignPos, at its position.
			road = ResourcePool.Instance.Spawn (PlotManager.self.roadPerfab, roadSignPos.position,Quaternion.identity,roadSignPos);
			road.localScale = new Vector3 (1, 1, 1);
			GameEventDispatcher.dispatcherEvent (null, new ShowRoadDiatanceEvent (road));
		}
	}
		
	//当前剧情结束
	public void SetFinish()
	{
		if (isHasRoadSign) {
			// road is assigned only by CreatRoadSign, which StartGamePlot calls when isHasRoadSign
			// is set.
			road.gameObject.SetActive (false);
		}
		isFinish = true;
		SetNpcEvent (isFinish);
		PlotManager.self.SetNextGamePlot ();
	}

	//设置NPC事件
	public void SetNpcEvent(bool isFinish)
	{
		// Each entry goes to the first current NPC of its type, only when isFinishDoNpcEvents
		// equals isFinish; isAlreadDoNpcEvent limits each entry to one run.
		if (npcEventPropertys != null && npcEventPropertys.Count > 0) {
			for (int i = 0; i < npcEventPropertys.Count; i++) {
				for (int j = 0; j < GameManager.instance.curNpc.Count; j++) {
					if (npcEventPropertys [i].curNpcType == GameManager.instance.curNpc [j].curNpcType && isFinish == npcEventPropertys [i].isFinishDoNpcEvents && !npcEventPropertys [i].isAlreadDoNpcEvent) {
						GameManager.instance.curNpc [j].SetNpcEvent (npcEventPropertys [i].npcEvents);
						npcEventPropertys [i].isAlreadDoNpcEvent = true;
						break;
					}
				}
			}
		}
	}
}
