// Scene builders for the story scene: SceneAdventur's objects from blanks, and the character prefabs
// its scripts load by path.
using UnityEngine;

public static class AdventureScenes
{
    /// <summary>
    /// SceneAdventur: the AdventurManager with its background, TextController, character slot, dialog
    /// backdrop and AdvRewardDialog (with its reward and error dialogs), all blanks. The photo dialog
    /// opens after the reward dialog has hidden itself, so it sits beside it, not inside it.
    /// </summary>
    public static void SceneAdventur()
    {
        Host.Blank<AdventurManager>(adv => adv.transform.Find("advRewarddialog/openPhotoDialog").SetParent(adv.transform, false));
    }

    /// <summary>Hands in the prefab Image/Chara/&lt;file&gt; (CharaImageCtrl) with the pose textures given.</summary>
    public static CharaImageCtrl Chara(string file, Texture[] poseA, Texture[] poseB = null, Texture[] poseC = null, Texture[] poseD = null)
    {
        return Host.Prefab<CharaImageCtrl>("Image/Chara/" + file, c =>
        {
            c.poseList.pose_a = poseA;
            c.poseList.pose_b = poseB ?? new Texture[0];
            c.poseList.pose_c = poseC ?? new Texture[0];
            c.poseList.pose_d = poseD ?? new Texture[0];
        });
    }
}
