using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cymemex.Library;

/// <summary>
/// Base of the game's dialogs: a title and a message, opened by Enter and closed by Exit with their
/// tweens. The opened and closed actions are read when their moment comes, so a caller may set them
/// right after Enter or Exit.
/// </summary>
public class DialogBase : MonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text messageText;

    [Tooltip("開始アニメーション。")]
    public DoTweenControllerSetting openTween;

    [Tooltip("終了アニメーション。")]
    public DoTweenControllerSetting closeTween;

    private Action openedAction;
    private Action closedAction;
    private DoTweenControllerEx tween;

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void SetTitleText(string text)
    {
        titleText.text = text;
    }

    public void SetMessageText(string text)
    {
        messageText.text = text;
    }

    public void SetOpenedAction(Action action)
    {
        openedAction = action;
    }

    public void SetClosedAction(Action action)
    {
        closedAction = action;
    }

    public void SetEvent(Action opened, Action closed)
    {
        openedAction = opened;
        closedAction = closed;
    }

    /// <summary>
    /// Shows the dialog and plays the open tween; the opened action runs when it ends, a frame later
    /// at the earliest.
    /// </summary>
    public void Enter()
    {
        SetActive(true);
        StartCoroutine(PlayTween(openTween, () =>
        {
            if (openedAction != null) openedAction();
        }));
    }

    /// <summary>
    /// Plays the close tween, hides the dialog, then runs the closed action.
    /// </summary>
    public void Exit()
    {
        Action closed = () =>
        {
            SetActive(false);
            if (closedAction != null) closedAction();
        };
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(PlayTween(closeTween, closed));
        }
        else
        {
            closed();
        }
    }

    private IEnumerator PlayTween(DoTweenControllerSetting setting, Action onEnd)
    {
        bool isEnd = setting == null;
        if (!isEnd)
        {
            if (tween == null)
            {
                tween = gameObject.AddComponent<DoTweenControllerEx>();
            }
            tween.baseTarget = gameObject;
            tween.onComplete = new UnityEvent();
            tween.onComplete.AddListener(() => isEnd = true);
            tween.Initialize(setting);
            tween.Play();
        }
        yield return null;
        while (!isEnd)
        {
            yield return null;
        }
        onEnd();
    }
}
