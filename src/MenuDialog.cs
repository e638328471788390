using Cymemex.Framework;

/// <summary>
/// The header's menu; its shop button leaves for the shop.
/// </summary>
public class MenuDialog : DialogBase
{
    private const string TITLE_TEXT = "メニュー";

    public void Initialize()
    {
        SetTitleText(TITLE_TEXT);
    }

    public void OnPushShop()
    {
        if (Core.I.CanChangeScene)
        {
            SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);
            Exit();
            Core.I.ChangeScene("SceneShop", false);
        }
    }
}
