/*
 * Controls one installation slot of the main scene and keeps it in step with its saved
 * InstallationData. Initialize binds the slot to the user's data for an area and index and
 * rebuilds its visuals. Placing an item stamps the times and draws a character, which appears once
 * its wait has passed; its gauge then fills over the event wait until the slot can run its event.
 * Update drives this flow every frame and alternates the speech balloon with the gauge. A tap
 * passes a free slot to the placement handler, or opens either the event scene or the character
 * detail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class InstallationCtrl : MonoBehaviour {
    /// <summary>
    /// Seconds between placing an item and its character appearing, unless the debug override is
    /// on.
    /// </summary>
    private const float APPEAR_TIME = 3f;

    /// <summary>
    /// A balloon stays up 10 s. The gap before the next one is 30 s plus a random whole 0 to 4 s.
    /// </summary>
    const float BALLOON_ACTIVE_INTERVAL = 10f;
    const float BALLOON_WAIT_INTERVAL = 30f;

	// Id.
	[SerializeField]
	int idx;

	public System.Action<int> OnClickAction{ get; private set; }
	/// <summary>
	/// True once the event wait has run out; the gauge is then hidden and a tap on the character
	/// runs the event.
	/// </summary>
	public bool canEvent{ get; private set; }
	public User.InstallationData instData{ get; private set; }
	public System.Action<int> SetGaugeMaxAction {
		set{ gaugeCtrl.SetGaugeMaxAction (value); }
	}

    [SerializeField]
    BalloonCtrl balloon;
    [SerializeField]
    GaugeCtrl gaugeCtrl;
    [SerializeField]
    GameObject miniCharaParent;
    [SerializeField]
    RawImage itemObj;
    [SerializeField]
    GameObject setArea;

    MiniCharaCtrl miniChara;

    ItemData itemData;

    /// <summary>
    /// Seconds left in the current balloon phase, counted down in Update.
    /// </summary>
    float balloonInterval;
    /// <summary>
    /// Update does nothing until Initialize has bound instData.
    /// </summary>
    bool isInitialized = false;
    bool isGaugeMaxProc = false;
    AppDefine.GameMode nowMode;
    [SerializeField]
    GameObject icon;

    private void Awake() {
        canEvent = false;
        isInitialized = false;
        instData = null;
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // In placement mode the slots are only shown; characters, gauges and balloons stay still.
        if (!isInitialized || nowMode == AppDefine.GameMode.Installation)
        {
            return;
        }

        if (instData.item.itemId != -1 && instData.chara.charaId == -1 && SingletonMonoBehaviour<Core>.I.App.user.IsTutorialComp) {
            System.TimeSpan span1 = DateTime.Now.Subtract(instData.item.instDate);
            if (instData.chara.appearWaitingTime <= span1.TotalSeconds) {
                MiniChara(instData.chara.charaId);
            }
        }

        if (instData.chara.charaId != -1) {
            if (instData.chara.isAppear) {
                // UpdateGauge returns true only on the frame the wait runs out, and that frame
                // closes any open balloon.
                if (UpdateGauge()) {
                    balloon.Close();
                } else {
                    // The balloon cycle: a balloon that is up closes after its 10 s and the gauge
                    // returns for 30 to 34 s. Then a random line for the current time of day is
                    // shown and the gauge hides.
                    if (balloon.IsActive) {
                        if (balloonInterval >= 0) {
                            balloonInterval -= Time.deltaTime;
                            if (balloonInterval <= 0) {
                                balloon.Close();
                                balloonInterval = BALLOON_WAIT_INTERVAL + UnityEngine.Random.Range(0, 5);
                                gaugeCtrl.SetGaugeActive(true);
                            }
                        }
                    } else {
                        if (balloonInterval >= 0) {
                            balloonInterval -= Time.deltaTime;
                            if (balloonInterval <= 0) {
                                WordMessageData word = WordMessageData.GetSelectCharaRandamMessage(SingletonMonoBehaviour<Core>.I.App.nowDate, instData.chara.charaId);
                                // A character with no line for this time of day shows no balloon.
                                if (word != null) {
                                    balloon.SetActive(true);
                                    balloon.Enter(word.message);
                                    balloonInterval = BALLOON_ACTIVE_INTERVAL;
                                    gaugeCtrl.SetGaugeActive(false);
                                }
                            }
                        }
                    }
                }
            } else {
                // Until the character appears, each frame checks whether its wait has passed;
                // during the tutorial this check does not run.
                if (SingletonMonoBehaviour<Core>.I.App.user.IsTutorialComp) {
                    AppearChara();
                }
            }
        }
    }

    public void SetAction(System.Action<int> action) {
        OnClickAction = action;
    }

    /// <summary>初期化</summary>
    public void Initialize(int idx,AppDefine.AreaPos area, AppDefine.GameMode mode = AppDefine.GameMode.None) {
        canEvent = false;
        nowMode = mode;
        this.idx = idx;

        // Every later step reads and writes this saved entry for the area and index.
        instData = SingletonMonoBehaviour<Core>.I.App.user.AreaDataList[(int)area].installationData[idx];

        // Every visual is reset first, so a re-initialized slot shows nothing left over from
        // before.
        icon.SetActive(false);
        gaugeCtrl.SetGaugeActive(false);
        gaugeCtrl.Initialize(idx,instData);
        miniCharaParent.gameObject.SetActive(false);
        balloon.SetActive(false);
        itemObj.gameObject.SetActive(false);
        // The drop area shows only in placement mode.
        setArea.SetActive(mode == AppDefine.GameMode.Installation);

		if (instData.item.itemId != -1) {
			itemData = new ItemData(instData.item.itemId);
			itemObj.texture = Resources.Load<Texture>(
				"Image/Item/" + itemData.thumbnailName
			);
			itemObj.gameObject.SetActive(true);
		}

        // In normal mode an appeared character is spawned with a new balloon timer, and a waiting
        // one gets an appear check. A slot holding only an item runs SetItem again, which restamps
        // its times to now and draws a character.
        if (nowMode != AppDefine.GameMode.Installation) {
			if (instData.chara.charaId > -1) {
				if (instData.chara.isAppear) {
					MiniChara (instData.chara.charaId);
					BalloonInit ();
				} else {
					AppearChara ();
				}
				UpdateGauge ();
			} else if (instData.item.itemId != -1) {
				SetItem (instData.item.itemId);

				if(instData.chara.charaId > -1){
					UpdateGauge();
				}
			} 
        } else {
			// In placement mode the item is tinted gray when a character already holds the slot
			// and white when the slot is free.
			itemObj.color = instData.chara.charaId < 0 ? Color.white : Color.gray;
        }

        isInitialized = true;
    }

    /// <summary>
    /// Chooses the event from the character, area, current date and the character's favorability,
    /// and stores its id and its wait in seconds. The debug wait replaces the event's own wait when
    /// it is enabled.
    /// </summary>
    public void LotEvent() {
        var e_data = EventData.GetEventData(
            instData.chara.charaId,
            SingletonMonoBehaviour<Core>.I.App.user.nowArea,
            SingletonMonoBehaviour<Core>.I.App.nowDate,
            SingletonMonoBehaviour<Core>.I.App.user.GetCharaData(instData.chara.charaId).favorability);
        instData.chara.evenetId = e_data.id;
        instData.chara.eventWaitingTime = DebugManager.DebugWaitTime.IsDebugTime ? DebugManager.DebugWaitTime.DebugTime : e_data.wait;
    }

	/// <summary>
	/// Runs once the appear wait has passed since instTime. appearTime is set to instTime plus that
	/// wait rather than to now, so a check made an hour late starts the gauge an hour in. The gauge
	/// is then reset, an event drawn and the slot saved as appeared.
	/// </summary>
	public void AppearChara() {
        System.TimeSpan span1 = DateTime.Now.Subtract(instData.chara.instTime);
        if (instData.chara.appearWaitingTime <= (float)span1.TotalSeconds) {
            MiniChara(instData.chara.charaId);
			instData.chara.appearTime = instData.chara.instTime.AddSeconds ((double)instData.chara.appearWaitingTime);
            gaugeCtrl.Initialize(idx,instData);
            LotEvent();

            instData.chara.isAppear = true;
            canEvent = false;
            BalloonInit();
            SingletonMonoBehaviour<Core>.I.App.user.Save();
        }
    }

    /// <summary>
    /// itemData is set first because Lottary reads it. A character already in the slot is kept;
    /// otherwise one is drawn, and the draw may give -1.
    /// </summary>
    public void SetItem(int itemId) {
        itemData = new ItemData(itemId);

        instData.item.itemId = itemId;
        instData.item.instDate = DateTime.Now;

        instData.chara.instTime = DateTime.Now;
        instData.chara.charaId = instData.chara.charaId > -1 ? instData.chara.charaId : Lottary();

        instData.chara.appearWaitingTime = DebugManager.DebugAppearTime.IsDebugTime ? DebugManager.DebugAppearTime.DebugTime : APPEAR_TIME;
    }

    /// <summary>
    /// Sums the weights for each character from the item's and the area's incidence, so item {5:
    /// 10} with area {5: 2, 7: 3} gives {5: 12, 7: 3}. Characters already appearing and weights of
    /// zero or less are dropped, and an empty table gives -1.
    /// </summary>
    public int Lottary() {
        if (itemData == null) {
            return -1;
        }
        int result = -1;

        // テーブルを作る
        Dictionary<int, int> table = new Dictionary<int, int>();
        foreach (var item in itemData.incidence) {
            if (!table.ContainsKey(item.Key)) {
                table.Add(item.Key, item.Value);
            } else {
                table[item.Key] += item.Value;
            }
        }

        AreaData areaData = AreaData.GetSelectDateAreaData(SingletonMonoBehaviour<Core>.I.App.nowDate)[(int)SingletonMonoBehaviour<Core>.I.App.user.nowArea];
        foreach (var item in areaData.incidence) {
            if (!table.ContainsKey(item.Key)) {
                table.Add(item.Key, item.Value);
            } else {
                table[item.Key] += item.Value;
            }
        }

		// The keys are copied first because removing entries while enumerating the dictionary
		// itself would throw.
		List<int> keyList = new List<int>(table.Keys);
		foreach (int key in keyList)
		{
			if (SingletonMonoBehaviour<Core> .I.App.user.GetAppearCharaList().Contains(key))
			{
				table.Remove(key);
			} else {
				if (table[key] <= 0)
				{
					table.Remove(key);
				}
			}
		}

        if (table.Count <= 0)
        {
            return -1;
        }

        // Draws again until the result is negative or is a character not already appearing.
        while (true) {
            // 抽選
            result = SingletonMonoBehaviour<Core>.I.App.GetLottaryResult<int>(table);

            // スペシャル抽選をすると-1が帰ってくる
            if (result < 0) {
                return result;

            // まだ出会っていないキャラクター
            } else {
                if (!SingletonMonoBehaviour<Core>.I.App.user.GetAppearCharaList().Contains(result)) {
                    return result;
                }
            }
        }
	}

	/// <summary>
	/// Spawns the character's prefab from Resources under the parent, starts its blink timer and
	/// hides the item image; an id of -1 does nothing.
	/// </summary>
	public void MiniChara(int chara_id) {
        if (chara_id != -1) {
            CharacterData chara_data = new CharacterData(chara_id);
            var prefab = Resources.Load("Image/MiniChara/mini_" + chara_data.filename);
            GameObject mini_chara = Instantiate(prefab, miniCharaParent.transform,false) as GameObject;
            miniChara = mini_chara.GetComponent<MiniCharaCtrl>();
            miniChara.Initialize();
            miniCharaParent.SetActive(true);
            itemObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// BalloonInit hides the balloon at once, while BalloonExit plays its close. Both set the next
    /// balloon 30 to 34 s away.
    /// </summary>
    public void BalloonInit() {
        balloon.SetActive(false);
        balloonInterval = BALLOON_WAIT_INTERVAL + UnityEngine.Random.Range(0, 5);
    }
    public void BalloonExit() {
        balloon.Close();
        balloonInterval = BALLOON_WAIT_INTERVAL + UnityEngine.Random.Range(0, 5);
    }

    /// <summary>
    /// Returns true only when the wait runs out during this call. Once canEvent is set, it hides
    /// the balloon and gauge and returns false.
    /// </summary>
    public bool UpdateGauge() {
        if (canEvent) {
            balloon.gameObject.SetActive(false);
            gaugeCtrl.SetGaugeActive(false);
            return false;
        } else {
            if (instData.chara.isAppear) {
                // An appear time in the future, as after the clock moves back, is pulled to now,
                // so the elapsed time never goes negative.
                if (System.DateTime.Now < instData.chara.appearTime) {
                    instData.chara.appearTime = System.DateTime.Now;
                }
                System.TimeSpan span1 = DateTime.Now.Subtract(instData.chara.appearTime);
                if (instData.chara.eventWaitingTime > (float)span1.TotalSeconds)
                {
                    if (!balloon.IsActive)
                    {
                        gaugeCtrl.SetGaugeActive(true);
                    }

                    if (SingletonMonoBehaviour<Core>.I.App.user.IsTutorialComp)
                    {
                        // The fill is elapsed time over the wait: 150 s of a 600 s wait gives
                        // 0.25.
                        float value = Mathf.Clamp01((float)span1.TotalSeconds / (float)instData.chara.eventWaitingTime);
                        gaugeCtrl.SetValue(value);
                    }
                    return false;
                } else {
                    canEvent = true;
                    icon.SetActive(true);
                    gaugeCtrl.SetGaugeActive(false);
                    // Saved at the moment the slot becomes ready for its event.
                    SingletonMonoBehaviour<Core>.I.App.user.Save();
                    return true;
                }
            } else {
                gaugeCtrl.SetGaugeActive(false);
                return false;
            }
        }

    }

    /// <summary>
    /// Sets the bar directly. A value of 1 or more marks the slot ready as the timed path does, but
    /// without saving.
    /// </summary>
    public bool UpdateGauge(float value) {
        gaugeCtrl.SetValue(value);
        if (value >= 1) {
            canEvent = true;
            icon.SetActive(true);
            gaugeCtrl.SetGaugeActive(false);
            return true;
        } else {
            return false;
        }
    }

    public void OnClick() {
        if (OnClickAction != null) {
			// Only a slot with no character passes its index on to the click handler.
			if (instData.chara.charaId < 0) {
				OnClickAction.Invoke (idx);
			}
        }
    }

    public void OnCharaTap() {
        if (nowMode == AppDefine.GameMode.Installation) return;

        if (canEvent) {
            if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {

                var data = new EventData(instData.chara.evenetId);

                data.PrintDebug("結果 : " + instData.chara.evenetId);
                // An album unlocked at the current favorability comes first: its id is added to
                // memories and it goes to the adventure scene. Otherwise the event goes there and
                // is recorded as the character's last one.
                AlbumData album = AlbumData.FindCheckAlbum(instData.chara.charaId, SingletonMonoBehaviour<Core>.I.App.user.GetCharaData(instData.chara.charaId).favorability);
                if (album != null) {
                    album.PrintDebug("結果");
                    SingletonMonoBehaviour<Core>.I.App.user.GetCharaData(album.chara_id).memories.Add(album.id);
                    AdventurManager.SetAlbumData(album);
                } else {
                    SingletonMonoBehaviour<Core>.I.App.user.GetCharaData(data.chara_id).lastEventId = data.id;
                    AdventurManager.SetEventData(data);
                }

                // The slot is cleared before saving, so it is stored empty when the adventure
                // scene loads.
                instData.ReleaseChara();
                instData.ReleaseItem();
                SingletonMonoBehaviour<Core>.I.App.user.Save();
                SingletonMonoBehaviour<Core>.I.ChangeScene("SceneAdventur",true);
            }
        } else {
			if (instData.chara.charaId != -1) {
				// The character id is stored even when the scene change is refused.
				CharacterDetailManager.SetCharaId (instData.chara.charaId);

				if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
					SingletonMonoBehaviour<Core>.I.ChangeScene ("SceneCharacterDetail");
				}
			}
        }
    }

    /// <summary>
    /// A zero wait means the next UpdateGauge finds the time passed and marks the slot ready.
    /// </summary>
    public void GaugeMax() {
        instData.chara.eventWaitingTime = 0;
    }
}
