/*
 * A UI image wrapper that positions and sizes its rect and runs a click action once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskButton : MonoBehaviour
{
    [SerializeField]
    private Image image;

    private System.Action clickAction;


    public void SetPos(Vector3 pos)
    {
        image.rectTransform.localPosition = pos;
    }

    public void SetSize(Vector3 size)
    {
        image.rectTransform.sizeDelta = size;
    }

    public void SetActive( bool isActive )
    {
        gameObject.SetActive( isActive );
    }

    public void SetClickAction( System.Action clickAction )
    {
        this.clickAction = clickAction;
    }

    public void OnClick()
    {
        // The action is cleared after it runs, so each action that is set fires at most once.
        if ( clickAction != null )
        {
            clickAction();
            clickAction = null;
        }
    }
}
