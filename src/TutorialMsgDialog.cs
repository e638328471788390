/*
 * A dialog whose only button handler closes it through Exit.
 */
using Cymemex.Framework;
using Cymemex.UI;

//チュートリアルメッセージダイアログ
//----------------------------------------------------------------
//【依存】DialogBase
//----------------------------------------------------------------
public class TutorialMsgDialog : DialogBase
{
    public void OnPressBtn()
    {
        Exit();
    }
}
