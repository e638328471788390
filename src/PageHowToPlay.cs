/*
 * One how-to-play page: UpdatePage copies an entry's title and message into the text fields, and
 * SetActive shows or hides the whole page object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageHowToPlay : MonoBehaviour {
    [SerializeField]
    Text title;
    [SerializeField]
    Text message;

    public void UpdatePage(HowToPlayManager.HTPData data) {
        title.text = data.title;
        message.text = data.msg;
    }

    public void SetActive(bool isActive) {
        gameObject.SetActive(isActive);
    }
}
