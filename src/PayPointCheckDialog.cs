/*
 * A confirmation dialog. Initialize fills its two texts with the user's paid and free-paid point
 * counts, then sets a fixed title and message.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.UI;


//有償Point支払い確認ワンクッションダイアログ
//----------------------------------------------------------------
//【依存】DialogBase
//----------------------------------------------------------------
public class PayPointCheckDialog : DialogBase
{
    private const string TITLE_TEXT = "魔法石確認";
    private const string MESSAGE_TEXT = "魔法石は有償分から消費されます";
    private const string PAY_TEXT = "有償分：{0}個";
    private const string FREE_PAY_TEXT = "無料分：{0}個";



    [SerializeField]
    private Text payPointText;
    [SerializeField]
    private Text freePayPointText;


    public void Initialize()
    {
        // Each format string puts the count at {0}, so 5 paid points fills the paid line with 5.
        payPointText.text = string.Format(PAY_TEXT, Core.I.App.user.PointData.payPoint);
        freePayPointText.text = string.Format(FREE_PAY_TEXT, Core.I.App.user.PointData.freePayPoint);

        SetTitleText(TITLE_TEXT);
        SetMessageText(MESSAGE_TEXT);
    }
}
