using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharaMoveProcess : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {
	
	[SerializeField]
	private int charamovespeed;
	
	[SerializeField]
	private float widthlimit;

	public RawImage character;
	
	public void OnBeginDrag(PointerEventData eventData)
	{
	}
	
	/// <summary>
	/// Moves the character only sideways and only in move mode. At or outside ±widthlimit, only
	/// drags heading back toward the centre are applied.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		//構図移動モード
		if (CharaMoveMode.charactermovemode) {
			if(eventData.delta.x < 0 && character.rectTransform.localPosition.x >= widthlimit){
				Swipe(eventData);
			}else if(eventData.delta.x > 0 && character.rectTransform.localPosition.x <= -widthlimit){
				Swipe(eventData);
			}else if(character.rectTransform.localPosition.x > -widthlimit){
				if(character.rectTransform.localPosition.x < widthlimit){
					Swipe(eventData);
				}
			}
		}
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
	}

	public void Swipe(PointerEventData eventData)
	{	
		// The delta is divided by charamovespeed, so a larger value moves the character more
		// slowly.
		character.rectTransform.position = character.rectTransform.position + new Vector3 (eventData.delta.x / charamovespeed, 0, 0);
	}
}
