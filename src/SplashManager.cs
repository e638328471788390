/*
 * Fades each child logo image in and out in turn with DOTween, starting 0.1 seconds after the
 * scene starts. Awake first makes every logo transparent. After the last logo fades out, the scene
 * changes to the adventure scene with event data 0 if FirstActive is false. Otherwise it changes
 * to the main game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework;
using System.Collections;

public class SplashManager : MonoBehaviour
{
    [SerializeField]
    GameObject logoParent;

    /// <summary>
    /// Filled in Awake; GetComponentsInChildren also includes an Image on the parent object itself.
    /// </summary>
    private Image[] logoList;

    private int currentIdx = 0;


    [SerializeField]
    float duration = 1f;
    [SerializeField]
    float dispTime = 1f;




    void Awake()
    {
        logoList = logoParent.GetComponentsInChildren<Image>();
        foreach (var logo in logoList)
        {
            var col = logo.color;
            col.a = 0;
            logo.color = col;
        }
    }

	// Use this for initialization
	IEnumerator Start ()
    {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha();
        yield break;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


    /// <summary>
    /// 終了時
    /// </summary>
    public void OnFinish()
    {
        currentIdx++;

        // 最後まで行ったら
        if (currentIdx > logoList.Length - 1)
        {
            if (!Core.I.App.user.FirstActive)
            {
                //新しい牧場を開く（アドベンチャー直行）
                AdventurManager.SetEventData(new EventData(0));
                SingletonMonoBehaviour<Core>.Instance.ChangeScene("SceneAdventur", true);
            }
            else
            {
                Core.I.ChangeScene("SceneGameMain", true);
            }
            return;
        }

        //次のロゴを表示
        TweenAlpha();
	}

    public void TweenAlpha()
    {
        var seqAnimation = DOTween.Sequence();
        // The logo fades to full alpha over duration, waits dispTime, then fades out. OnFinish
        // then advances currentIdx and starts the next sequence.
        seqAnimation.Append(DOTween.ToAlpha(
            () => logoList[currentIdx].color,
            color => logoList[currentIdx].color = color,
            1.0f,
            duration
        ));
        seqAnimation.Append(DOTween.ToAlpha(
            () => logoList[currentIdx].color,
            color => logoList[currentIdx].color = color,
            0.0f,
            duration
        ).SetDelay(dispTime).OnComplete(OnFinish));

        seqAnimation.PlayForward();
    }
}
